/*
 * Settings window showing one on/off row per RefNotification. Each switch is stored in PlayerPrefs
 * under NOTI_SWITCH_KEY formatted with the notification ID. Rows are cloned from a hidden template
 * and kept in notiUIGroupList for reuse on every open; rows beyond the data are hidden. A toggle
 * writes its preference as soon as it changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SettingWindow : BaseWindowWrapper<SettingWindow>
{
    /// <summary>
    /// One notification row; sid comes from UIGroup and holds the notification ID the row writes
    /// to.
    /// </summary>
    public class NotiUIGroup : UIGroup
    {
        private UILabelEx lblContent;
        private UIToggle togSwitch;

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);

            lblContent = UnityEngineExtends.GetChildControl<UILabelEx>(_parent, "Lbl_Text");
            togSwitch = UnityEngineExtends.GetChildControl<UIToggle>(_parent, "Tge_Button");
        }

        protected override void ClearGroup()
        {
            base.ClearGroup();
            lblContent.text = string.Empty;
        }

        public void SetGroupValue(RefNotification _refNoti)
        {
            // A null notification sets sid to 0 and clears the row's text.
            sid = _refNoti != null? _refNoti.ID : 0;
            if (_refNoti == null)
            {
                ClearGroup();
                return;
            }
            lblContent.text = _refNoti.GetTitle();

            string keyStr = string.Format(ConstValue.NOTI_SWITCH_KEY, sid);
            // A stored preference wins; without one the default comes from the notification's
            // State. Stored 1 means on.
            togSwitch.value = PlayerPrefs.GetInt(keyStr, _refNoti.State? 1 : 0) == 1;

            // Set replaces any handler from an earlier use of this row, so a reused row keeps one
            // handler.
            EventDelegate.Set(togSwitch.onChange, OnTogSwitchChanged);
        }

        public void Show(bool _show)
        {
            parent.gameObject.SetActive(_show);
        }

        private void OnTogSwitchChanged()
        {
            PlayerPrefs.SetInt(string.Format(ConstValue.NOTI_SWITCH_KEY, sid), togSwitch.value? 1 : 0);
        }
    }

    private UIPanel toggleGroupPanel;
    private UITable pTable = null;
    private UIScrollView noticeSv = null;
    GameObject NOTIUIGROUP_TEMPLATE = null;

    private List<NotiUIGroup> notiUIGroupList = new List<NotiUIGroup>();

    public SettingWindow()
    {
    }

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        // The list is cleared on init so the first fill creates rows from scratch.
        notiUIGroupList.Clear();

        var cacheBtn = UnityEngineExtends.GetChildControl<UIButton>(uiPrefab, "Btn_Return");
        EventDelegate.Set(cacheBtn.onClick, Close);

        NOTIUIGROUP_TEMPLATE = UnityEngineExtends.GetChildControl<Transform>(uiPrefab, "UISv_SetList/NoticeTemplate").gameObject;
        NOTIUIGROUP_TEMPLATE.SetActive(false);

        string noticePath = "UISv_SetList/Panel/UIGrid";
        toggleGroupPanel = UnityEngineExtends.GetChildControl<UIPanel>(uiPrefab, "UISv_SetList/Panel");
        noticeSv = UnityEngineExtends.GetComponentInChildrenFast<UIScrollView>(toggleGroupPanel.gameObject);
        pTable = UnityEngineExtends.GetChildControl<UITable>(uiPrefab, noticePath);
        // Rows are named with i formatted "D8", e.g. "00000003", so alphabetic order equals
        // creation order.
        pTable.sorting = UITable.Sorting.Alphabetic;
        subUIPanels.Add(toggleGroupPanel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

		EventDelegate.Add(Launch.OnClickReturn, DoClose);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

		EventDelegate.Remove(Launch.OnClickReturn, DoClose);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        FreshSettingInfo();
    }

    protected override void OnClose()
    {
        base.OnClose();
        foreach (var group in notiUIGroupList)
        {
            group.Show(false);
        }
    }

    public void FreshSettingInfo()
    {
        // Rows follow RefNotification.ComparerNotification order.
        List<RefNotification> notiData = new List<RefNotification>(RefNotification.notification.Values);
        notiData.Sort(RefNotification.ComparerNotification);

        noticeSv.Press(true);
        noticeSv.ResetPosition();

        int dataCount = notiData.Count;
        int inteCount = notiUIGroupList.Count;

        NotiUIGroup groupUI = null;

        // With more notifications than rows, existing rows are reused and the rest created.
        // Otherwise extra rows are hidden: 5 cached rows and 3 notifications fill rows 0 to 2 and
        // hide rows 3 and 4.
        if (dataCount > inteCount)
        {
            for (int i = 0; i != dataCount; i++)
            {
                RefNotification ntData = notiData[i];

                if (i < inteCount)
                {
                    groupUI = notiUIGroupList[i];
                }
                else
                {
                    GameObject newGroupObj = NGUITools.AddChild(pTable.gameObject, NOTIUIGROUP_TEMPLATE);
                    newGroupObj.SetActive(true);
                    newGroupObj.name = i.ToString("D8");

                    groupUI = new NotiUIGroup();
                    notiUIGroupList.Add(groupUI);
                    groupUI.InitGroup(newGroupObj);
                }

                groupUI.Show(true);
                groupUI.SetGroupValue(ntData);

                pTable.repositionNow = true;
            }
        }
        else
        {
            for (int i = 0; i != inteCount; i++)
            {
                groupUI = notiUIGroupList[i];

                if (i < dataCount)
                {
                    RefNotification ntData = notiData[i];
                    groupUI.Show(true);
                    groupUI.SetGroupValue(ntData);
                }
                else
                {
                    groupUI.Show(false);
                }

                pTable.repositionNow = true;
            }
        }

        // Also flags a layout when both counts are zero and neither loop runs.
        pTable.repositionNow = true;
    }
}
