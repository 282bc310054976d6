/*
 * Shows the star reward attached to a scene as a rewards popup and lets the player claim it.
 * OpenRewardView looks up the reward, sends gold and diamond amounts to two labels, builds one
 * item cell per other entry, and sets the claim button from a state code before opening. The
 * protocol handler is registered with the pair 5, 17 only between OnOpen and OnClose. A successful
 * reply opens GetRewardWindow with the same reward, so starReward must still hold the value
 * OpenRewardView stored.
 */
using UnityEngine;
using NetworkClient = CrystalNetClient.NetworkClient;
using NetworkPacket = CrystalNetClient.NetworkPacket;
using System.Collections.Generic;

public class StarRewardViewWindow : BaseWindowWrapper<StarRewardViewWindow>
{
    public const int REWARD_NUM = 5;
    UILabelEx gold;
    UILabelEx crystal;
    UIButton receive;
    UILabelEx receiveLabel;
    public UIGrid uiGrid_Item;
    RefReward starReward;
    /// <summary>
    /// Item cells built by AddItem; OnResetEvent destroys their GameObjects and empties the list.
    /// </summary>
    public List<ItemGroup> itemList = new List<ItemGroup>();

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        receive = uiPrefab.GetChildControl<UIButton>("Btn_Receive");
        receiveLabel = uiPrefab.GetChildControl<UILabelEx>("Btn_Receive/Lbl_Content");
        gold = uiPrefab.gameObject.GetChildControl<UILabelEx>("Gold");
        crystal = uiPrefab.gameObject.GetChildControl<UILabelEx>("Crystal");
        uiGrid_Item = uiPrefab.GetChildControl<UIGrid>("Spt_RewardBg");
        // Runs the reset once at setup so the list starts empty. OnClose calls it again, so each
        // opening starts with no cells from the previous one.
        OnResetEvent();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // The handler is registered here and removed in OnClose, so server replies only reach this
        // window while it is open.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 17, OnResceiveStarReward);
    }

    protected override void OnClose()
    {

        base.OnClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 17, OnResceiveStarReward);
        OnResetEvent();
    }

    protected override void OnResetEvent()
    {
        base.OnResetEvent();

        for (int i = 0; i < itemList.Count; i++)
        {
            Object.Destroy(itemList[i].parent);
        }
        itemList.Clear();
    }

    public void AddItem(PrizeType _type, int _itemID, int _count)
    {
        // Each cell is a copy of the shared item prefab, parented under the grid so the grid can
        // lay it out.
        GameObject go = NGUITools.AddChild(uiGrid_Item.gameObject, Singleton<CommonControlMgr>.Instance.PrefabItem);
        BagItemGroup itemGroup = new BagItemGroup();
        itemGroup.InitGroup(go);
        itemGroup.SetData(_type, _itemID, _count);
        itemGroup.UseItemTips(UIWidget.Pivot.Top);
        itemList.Add(itemGroup);
    }

    public void OpenRewardView(int _sceneId, int _star, int _rewardID, int _state)
    {
        // An unknown reward id returns before Open, so nothing is shown.
        starReward = RefReward.GetReward(_rewardID);
        if (starReward == null) return;

        int goldCount = 0, crystalCount = 0;
        // ItemList and ItemCountList are read in parallel by index. Zero ids and ids with no
        // RefUniformItem are skipped. Gold and diamond go to the labels and every other type gets
        // a cell.
        for (int i = 0; i != starReward.ItemList.Count; ++i)
        {
            if (starReward.ItemList[i] == 0)
                continue;

            RefUniformItem item = RefUniformItem.GetRef(starReward.ItemList[i]);
            if (item == null)
                continue;

            //其他奖励     
            if (item.ItemType == PrizeType.Gold)
                goldCount = starReward.ItemCountList[i];
            else if (item.ItemType == PrizeType.ITEM_TYPE_DIAMOND)
                crystalCount = starReward.ItemCountList[i];
            else
                AddItem(item.ItemType, item.ItemID, starReward.ItemCountList[i]);
        }

        //金币钻石
        gold.text = goldCount.ToString();
        crystal.text = crystalCount.ToString();
        // Asks the grid to lay the new cells out again.
        uiGrid_Item.repositionNow = true;

        //receive奖励状态
        receive.isEnabled = (_state == 1) ? true : false;
        // Only state 1 enables the button. States 0 and 2 clear its click list, so a handler bound
        // by an earlier opening cannot fire.
        switch (_state)
        {
            case 0:     //条件为达到
                receiveLabel.text = GameMessage.GetLang("NoFinish");
                receive.onClick.Clear();
                break;
            case 1:     //条件达到，没有领取
                receiveLabel.text = GameMessage.GetLang("GetRwd");
                // Set replaces any earlier click handler, so reopening the window still binds just
                // one send. The send carries the scene and star count passed to this call.
                EventDelegate.Set(receive.onClick, delegate
                {
                    PluginSingleton<LevelMgr>.Instance.Send_ReceiveStarReward(_sceneId, _star);
                });
                break;
            case 2:     //条件达到并已领取
                receiveLabel.text = GameMessage.GetLang("HadGetRwd");
                receive.onClick.Clear();
                break;
        }
        Open();
    }

    public void OnResceiveStarReward(NetworkPacket _packet)
    {
        var response = _packet.GetPacketData<c2g.S_ReceiveTripleStarAward.data>();
        // A failed reply is ignored and the window stays open.
        if (response.success)
        {
            GetRewardWindow.Open();
            GetRewardWindow.instance.SetData(RefReward.GetRewardList(starReward));
            StarRewardViewWindow.Close();
        }
    }

}
