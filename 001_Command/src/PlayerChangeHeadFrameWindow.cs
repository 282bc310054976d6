/*
 * Lets the player pick an avatar border from two scrolling lists. One list holds the borders whose
 * id is in GameSettingMgr.borderList, and the other holds borders marked ShowInLock that are not
 * in it. Each list is a WrapBorderList over a recycling UIWrapItem, which calls back with an item
 * object and a data index, and a BorderGroup binds that object to the matching RefBorder. Clicking
 * an unlocked border sends a change request, while pressing a locked one shows its item tip. The
 * reply handler lives from OnPreOpen to OnPreClose, and a successful reply closes the window.
 */
using System.Collections.Generic;
using UnityEngine;
using CrystalNetClient;

public class PlayerChangeHeadFrameWindow : BaseWindowWrapper<PlayerChangeHeadFrameWindow>
{
    /// <summary>
    /// Keeps one BorderGroup per data row at the same index as borderDatas, while the wrap grid
    /// decides which GameObject shows which index.
    /// </summary>
    public class WrapBorderList
    {
        public UIPanel listPanel;           // 滚动面板
        public UIWrapItem wrapGrid;    // 滚动中心g

        List<RefBorder> borderDatas = new List<RefBorder>();

        List<BorderGroup> borderList = new List<BorderGroup>();

        public void Init(UIPanel _panel)
        {
            if (_panel == null)
            {
                Debug.LogError("列表panel不存在或查找层级错误");
                return;
            }

            this.listPanel = _panel;
            this.wrapGrid = _panel.gameObject.GetComponentInChildrenFast<UIWrapItem>();

            // The wrap grid calls this whenever an item object moves to a new data index.
            this.wrapGrid.updateItem = UpdateScrollView;
        }

        
        public void RefreshListView(List<RefBorder> _datas)
        {
            borderDatas = _datas;

            // borderList only grows, so after a shorter refresh the extra groups sit unused while
            // the lower indices still line up with the data.
            for (int i = 0; i < borderDatas.Count; i++)
            {
                if (i >= borderList.Count)
                {
                    var borderGroup = new BorderGroup();
                    borderList.Add(borderGroup);
                }
            }

            // The total count bounds the indices the grid will ask UpdateScrollView for.
            wrapGrid.allItemCount = borderDatas.Count;//根据数据条的总数量                                      

            wrapGrid.ResetPosition();
        }

        void UpdateScrollView(GameObject _item, int _oldIndex, int _curIndex)
        {
            // Indices past the end of the data are ignored, and that item object is left as it
            // was.
            if (_curIndex >= borderDatas.Count)
            {
                return;
            }
            BorderGroup borderGroup = borderList[_curIndex];
            RefBorder border = borderDatas[_curIndex];
            // InitGroup runs on every bind because the same group can land on a different recycled
            // object each time.
            borderGroup.InitGroup(_item);
            borderGroup.SetGroupValue(border);
        }
    }

    public class BorderGroup : UIGroup
    {
        UISprite border;
        UISprite mark;
        UILabelEx borderName;

        RefBorder borderData;

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);

            // Adds the event trigger only if the item has none, so repeated binds reuse the same
            // trigger.
            groupButton = parent.AddMissingComponent<UIEventTrigger>();

            border = parent.GetChildControl<UISprite>("Spt_Border");
            mark = parent.GetChildControl<UISprite>("Spt_Mark");
            borderName = parent.GetChildControl<UILabelEx>("Lbl_Name");
        }

        public void SetGroupValue(RefBorder _border)
        {
            // A null border gives sid 0 and hides the item, and no handlers or sprites are set for
            // it.
            this.sid = _border == null ? 0 : _border.ID;

            parent.SetActive(_border != null);

            this.borderData = _border;
            if (_border == null)
                return;
            // Set replaces earlier handlers, so rebinding a recycled item does not stack
            // callbacks; drag start and release hide any open tip.
            EventDelegate.Set(groupButton.onClick, SelectBorder);

            EventDelegate.Set(groupButton.onPress, OpenItemTip);
            EventDelegate.Set(groupButton.onDragStart, Singleton<ItemToolTips>.Instance.HideToolTips);
            EventDelegate.Set(groupButton.onRelease, Singleton<ItemToolTips>.Instance.HideToolTips);

            RefIcon.SetSprite(border, _border.IconID);
            RefIcon.SetSprite(mark, _border.MarkID);

            borderName.text = GameMessage.GetLang(_border.BorderName);
        }

        void SelectBorder()
        {
            // Only an unlocked border sends a change request; clicks on locked ones do nothing.
            if (PluginSingleton<GameSettingMgr>.Instance.borderList.Contains((int)sid))
            {
                PluginSingleton<PlayerInforMgr>.Instance.Send_ChangeIconBorder((int)sid);
            }
        }

        protected virtual void OpenItemTip()
        {
            // Tips appear only for locked borders, shown as a border reward with a count of 1.
            if (PluginSingleton<GameSettingMgr>.Instance.borderList.Contains((int)sid))
                return;
            Singleton<ItemToolTips>.Instance.ShowItemTips(parent, UIWidget.Pivot.Top,
    new RewardStruct(PrizeType.PT_PLAYER_ICON_BORDER, borderData.ID, 1));
        }
    }

    UIButton btnClose;

    WrapBorderList unlockList = new WrapBorderList();
    WrapBorderList lockList = new WrapBorderList();

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        EventDelegate.Add(btnClose.onClick, OnReturn);


        unlockList.Init(uiPrefab.GetChildControl<UIPanel>("UISv_UnlockHead/Panel"));
        lockList.Init(uiPrefab.GetChildControl<UIPanel>("UISv_LockHead/Panel"));

        subUIPanels.Add(unlockList.listPanel);
        subUIPanels.Add(lockList.listPanel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        // The reply to a border change is handled only between OnPreOpen and OnPreClose.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(11, 7, ChangePlayerIconBorder, false);
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        RefreshBorderList();
    }
    protected override void OnPreClose()
    {
        base.OnPreClose();

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(11, 7, ChangePlayerIconBorder);
    }

    void ChangePlayerIconBorder(NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<c2g.S_ChangePlayerIconBorder.data>();
        // Only a successful result closes the window and shows the saved message; any other result
        // leaves the window open with no message.
        if (data.ret == core.ProtoEnum.SettingResult.SET_SUCCESSED)
        {
            DoClose();
            GameMessage.ShowMessage("SaveSuccess");
        }
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    void RefreshBorderList()
    {
        List<RefBorder> unlockBorder = new List<RefBorder>();
        for (int i = 0; i < PluginSingleton<GameSettingMgr>.Instance.borderList.Count; i++)
        {
            // Ids with no border entry are skipped, so the unlocked list can be shorter than
            // borderList.
            RefBorder border = RefBorder.GetBorder(PluginSingleton<GameSettingMgr>.Instance.borderList[i]);
            if (border != null)
                unlockBorder.Add(border);
        }

        unlockList.RefreshListView(unlockBorder);

        List<RefBorder> lockBorder = new List<RefBorder>();
        // The locked list takes every border flagged ShowInLock that the player does not own, in
        // the order borderMap enumerates them.
        foreach (RefBorder border in RefBorder.borderMap.Values)
        {
            if (border.ShowInLock && !PluginSingleton<GameSettingMgr>.Instance.borderList.Contains(border.ID))
                lockBorder.Add(border);
        }
        lockList.RefreshListView(lockBorder);
    }
}
