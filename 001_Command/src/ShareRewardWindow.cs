/*
 * Offers a share reward. On open, RefreshUI scans the reward table, fills the reward slots and
 * picks the reward id and share prefix. The share button passes that prefix plus a picture path to
 * the platform SDK. A GetfacebookShareReward message then sends a claim with faceBookRewardID, and
 * a successful reply opens the reward window with the same reward and closes this one.
 */
using UnityEngine;
using System.Collections.Generic;
using core;
using core.ProtoEnum;
using c2g;
using CrystalNetClient;

public class ShareRewardWindow : BaseWindowWrapper<ShareRewardWindow>
{
    UILabel noRwdLabel;
    public bool isFaceBookShare = false;

    UIButton shareButton;
    GameObject itemTemplate;
    UITable table;
    int shareReward;
    List<BagItemGroup> rwdGroupList = new List<BagItemGroup>();
    public int faceBookRewardID = 0;
    private string facebooksharetype = "";
    public bool isLevelUp = false;
    UIScrollViewEx scroll;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        // Slots are built on demand by RefreshRewardList and reused across refreshes.
        rwdGroupList.Clear();

        noRwdLabel = uiPrefab.GetChildControl<UILabel>("Lbl_Tip");

        shareButton = uiPrefab.GetChildControl<UIButton>("Btn_Share");
        EventDelegate.Set(shareButton.onClick, () => { GotoFaceBookShare(); });

        table = uiPrefab.GetChildControl<UITable>("UISv_Reward/Panel/UIGrid");

        itemTemplate = PluginSingleton<LocalAssetMgr>.Instance.Load_UI("Prefab_Reward", false, true);
        // The template stays inactive; each slot copied from it is activated on its own.
        itemTemplate.SetActive(false);

        isFaceBookShare = false;
        scroll = uiPrefab.GetChildControl<UIScrollViewEx>("UISv_Reward/Panel");
        UIPanel panel = uiPrefab.GetChildControl<UIPanel>("UISv_Reward/Panel");
        subUIPanels.Add(panel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(19, 4, OnFacebookShareReward, true);
        // The message handler is registered only when enFaceBook is set, matching the same check
        // in OnPreClose.
        if (PluginSingleton<VersionMgr>.Instance.enFaceBook)
        {
            WinMsg.RegisterMsg(WinMsgType.GetfacebookShareReward, OnSendFaceBookShare);
        }
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        RefreshUI();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(19, 4, OnFacebookShareReward);
        if (PluginSingleton<VersionMgr>.Instance.enFaceBook)
        {
            WinMsg.UnregisterMsg(WinMsgType.GetfacebookShareReward, OnSendFaceBookShare);
        }

        rwdGroupList.ForEach((obj) => { obj.Show(false); });
    }

    protected override void OnClose()
    {
        base.OnClose();

        // isLevelUp resets on close, so the level reward is considered only if a caller sets it
        // again before the next open.
        isLevelUp = false;
    }

    public void RefreshUI()
    {
        isFaceBookShare = false;
        S_TeamLevelChange.data levelUpData = PluginSingleton<PlayerInforMgr>.Instance.upgradeData;

        noRwdLabel.gameObject.SetActive(true);

        // Ids run from 1 to Count inclusive. A card_share_reward row does not stop the loop, so a
        // later match replaces it. A level_share_reward row counts only when isLevelUp is set and
        // the level matches, and it ends the loop.
        for (int i = 1; i < RefFaceBookReward.faceBookReward.Count + 1; i++)
        {
            RefFaceBookReward refReward = RefFaceBookReward.GetRef(i);
            if (refReward.Type.Equals("card_share_reward"))//filp card produced a goldCard,then share for reward.
            {
                shareReward = refReward.Reward;
                RefreshRewardList(refReward.Reward);
                isFaceBookShare = true;
                faceBookRewardID = i;
                facebooksharetype = "15_7_2_";
            }

            if (refReward.Type.Equals("level_share_reward") && isLevelUp)
            {
                if (levelUpData.lvl == refReward.Level)
                {
                    RefreshRewardList(refReward.Reward);
                    shareReward = refReward.Reward;
                    isFaceBookShare = true;
                    faceBookRewardID = i;
                    facebooksharetype = "15_7_1_";
                    break;
                }
            }
        }

        // The no-reward tip shows only when no row matched.
        noRwdLabel.gameObject.SetActive(!isFaceBookShare);
    }

    void OnFacebookShareReward(NetworkPacket _msg)
    {
        S_FacebookShareReward.data msg = _msg.GetPacketData<S_FacebookShareReward.data>();

        GeneralErrorResult ret = msg.result;
        switch (ret)
        {
            case GeneralErrorResult.ENUM_GE_SUCCESS:
                {
                    BaseWindowWrapper<GetRewardWindow>.Open();
                    BaseWindowWrapper<GetRewardWindow>.instance.SetData(RefReward.GetRewardList(shareReward, null));

                    BaseWindowWrapper<ShareRewardWindow>.Close();
                }
                break;
            // Any result other than success is ignored, and the window stays open.
            default:
                break;
        }
    }

    /// <summary>
    /// 奖励物品列表
    /// </summary>
	void RefreshRewardList(int id_reward)
    {
        List<RewardStruct> rwdList = RefReward.GetRewardList(id_reward, null);

        // Example: 3 rewards with 5 slots fill slots 0 to 2 and hide slots 3 and 4, while 6
        // rewards with 5 slots add one new slot.
        for (int i = 0, iMax = rwdList.Count; i < iMax; i++)
        {
            if (i >= rwdGroupList.Count)
            {
                BagItemGroup newItemGroup = new BagItemGroup();

                GameObject whdParent = NGUITools.AddChild(table.gameObject, itemTemplate);
                newItemGroup.InitGroup(whdParent);

                rwdGroupList.Add(newItemGroup);
            }

            rwdGroupList[i].parent.SetActive(true);
            rwdGroupList[i].SetData(rwdList[i], false);
            rwdGroupList[i].UseItemTips(UIWidget.Pivot.Right);
            // Names are zero-padded to 8 digits, such as 00000002, so name order matches list
            // order.
            rwdGroupList[i].parent.name = i.ToString("D8");
        }

        //Hide the rest
        for (int i = rwdList.Count, iMax = rwdGroupList.Count; i < iMax; i++)
        {
            rwdGroupList[i].parent.SetActive(false);
        }

        // Asks the table to lay out its children again after the slots change.
        table.repositionNow = true;
    }

    public void OnSendFaceBookShare(object[] _objs)
    {
        // A claim is sent only when RefreshUI found a matching reward.
        if (isFaceBookShare)
        {
            Launch.session.Send( make_C1304_FacebookShareReward.Make(faceBookRewardID));
        }
    }

    void GotoFaceBookShare()
    {
        // The SDK string is the prefix chosen in RefreshUI followed by a picture path under
        // persistentDataPath; when nothing matched, the prefix is empty.
        PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig(facebooksharetype + Application.persistentDataPath + "/picture0001.png");
    }
}
