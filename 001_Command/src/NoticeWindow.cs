/*
 * Shows the before-game or after-game system notice, with its content read from the VersionMgr
 * singleton. OpenWnd stores the notice type and rewinds the image index. On open, RefreshWnd picks
 * a layout by notice style. Plain text fills a UITable with collapsible AnnouncementGroup rows
 * cloned from a template; other styles show one label or one picture of a paged image list. The
 * confirm button pages through the images and closes after the last one. The go-to button, which
 * can be visible only for after-game notices, opens a related activity window and closes this one.
 */
using System;
using System.Collections.Generic;
using core;
using UnityEngine;

public class NoticeWindow : BaseWindowWrapper<NoticeWindow>
{
    #region AnnouncementGroup
    /// <summary>
    /// One collapsible row of the plain-text list, bound to a clone of the activity template. Its
    /// toggle expands or collapses the content label, and each change makes the window's table lay
    /// itself out again.
    /// </summary>
    public class AnnouncementGroup : UIGroup
    {
        public UIToggle toggle;
        public UILabelEx title;
        public UILabelEx content;
        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            toggle = _parent.GetComponent<UIToggle>();
            // The title and content labels are found by the template's child names, so the lookup
            // depends on those names staying as they are in the prefab.
            title = _parent.GetChildControl<UILabelEx>("Background1");
            content = _parent.GetChildControl<UILabelEx>("Checkmark1");
        }

        protected override void ClearGroup()
        {
            base.ClearGroup();
            title.text = string.Empty;
            content.text = string.Empty;
        }

        public void Show(bool _show)
        {
            parent.gameObject.SetActive(_show);
        }

        public void SetGroupValue(RefAnnouncement _announcement)
        {
            title.text = _announcement.Title;
            // Content uses ';' as a line separator, so "A;B" is shown as two lines. Only the
            // announcement with ID 1 starts expanded; every other row starts collapsed.
            content.text = string.Join("\r\n", _announcement.Content.Split(';'));
            bool isOn = _announcement.ID == 1;
            toggle.value = isOn;
            content.SetActive(isOn);
            // EventDelegate.Set replaces the toggle's handler list rather than adding to it, so a
            // pooled row that is filled again still has a single handler.
            EventDelegate.Set(toggle.onChange, OnToggleChanged);
        }

        private void OnToggleChanged()
        {
            content.SetActive(toggle.value);
            // The row holds no reference to the table and reaches it through the window's static
            // instance. Showing or hiding content changes the row's height, so the table must
            // reposition.
            instance.table.repositionNow = true;
        }
    }
    #endregion

    private UIGrid btnGrid;
    private UIButton btnSure;
    private UIButton btnGoTo;
    private UIPanel panel;
    private UITable table;
    private UIScrollView scrollView;
    private GameObject activity_Notice_Template;
    private UILabelEx lblContent;
    private UITexture uiTexPic;
    /// <summary>
    /// Index into the current notice's image list. OpenWnd sets it to 0 and the confirm button
    /// advances it.
    /// </summary>
    private int imgIdx = 0;
    private GameObject loadingTag;

    /// <summary>
    /// Row pool kept across refreshes; rows past the current data count are hidden, not destroyed.
    /// </summary>
    List<AnnouncementGroup> activityUIList = new List<AnnouncementGroup>();
    SysNoticeType noticeType = SysNoticeType.Before_Game;

    protected override void OnInitCfg()
    {
        base.OnInitCfg();
        destroy = true;
    }
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        activityUIList.Clear();
        btnGrid = uiPrefab.GetChildControl<UIGrid>("Container_Btn");
        btnSure = uiPrefab.GetChildControl<UIButton>("Container_Btn/Btn_Sure");
        EventDelegate.Set(btnSure.onClick, new EventDelegate.Callback(OnSureBtn));
        btnGoTo = uiPrefab.GetChildControl<UIButton>("Container_Btn/Btn_Go");
        EventDelegate.Set(btnGoTo.onClick, OnGoToBtn);
        btnGoTo.gameObject.SetActive(false);

        lblContent = uiPrefab.GetChildControl<UILabelEx>("UISv_Content/Panel/Lbl_Content");
        lblContent.SetActive(false);

        uiTexPic = uiPrefab.GetChildControl<UITexture>("UISv_Content/Texture_Pic");
        uiTexPic.mainTexture = null;
        uiTexPic.material = null;
        uiTexPic.gameObject.SetActive(false);

        panel = uiPrefab.GetChildControl<UIPanel>("UISv_Content/Panel");
        table = panel.gameObject.GetComponentInChildrenFast<UITable>();
        scrollView = panel.gameObject.GetComponentInChildrenFast<UIScrollView>();

        if (table != null)
        {
            table.sorting = UITable.Sorting.Custom;
        }

        activity_Notice_Template = uiPrefab.GetChildControl<Transform>("Prefab_Activity_Template").gameObject;
        activity_Notice_Template.SetActive(false);

        subUIPanels.Add(panel);

        loadingTag = uiPrefab.GetChildControl<Transform>("UISv_Content/Loading").gameObject;
        loadingTag.SetActive(false);
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        RefreshWnd();
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        // Added here and removed in OnPreClose, so the return key closes this window only while it
        // is open.
        EventDelegate.Add(Launch.OnClickReturn, DoClose);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        EventDelegate.Remove(Launch.OnClickReturn, DoClose);
    }

    protected override void OnClose()
    {
        base.OnClose();
        // Hides the loading marker so it does not carry over into the next open if an image load
        // was still pending.
        loadingTag.SetActive(false);
    }

    public void OpenWnd(SysNoticeType _type)
    {
        // Sets the type and rewinds to the first image before DoOpen, so the refresh that follows
        // reads the chosen notice from its start.
        noticeType = _type;
        imgIdx = 0;
        DoOpen();
    }

    private void OnSureBtn()
    {
        Announcement notice = null;
        if (noticeType == SysNoticeType.Before_Game)
            notice = PluginSingleton<VersionMgr>.Instance.notice_BeforeGame;
        else notice = PluginSingleton<VersionMgr>.Instance.notice_AfterGame;
        // A missing notice or a plain-text notice closes on the first press. Otherwise the index
        // advances first: with three images, presses move it 0→1→2, and the third press reaches 3
        // and closes.
        if (notice == null || PluginSingleton<VersionMgr>.Instance.GetSysNoticeStyle(noticeType) == SysNoticeStyle.Plain_Text)
        {
            Close();
        }
        else
        {
            ++imgIdx;
            if (notice.style != SysNoticeStyle.Img || imgIdx >= notice.imgAnnList.Count)
            {
                Close();
            }
            else if (imgIdx < notice.imgAnnList.Count)
                RefreshWnd();
        }
    }

    private void OnGoToBtn()
    {
        // Always reads the after-game notice, because the go-to button can only be made visible
        // when noticeType is After_Game.
        Announcement notice = PluginSingleton<VersionMgr>.Instance.notice_AfterGame;
        if (!notice.useGoTo) return;
        if (notice.style == SysNoticeStyle.Img)
        {
            // Guards against an index that has already passed the last image.
            if (imgIdx >= notice.imgAnnList.Count) return;
            var imgAnn = notice.imgAnnList[imgIdx];
            ProcessGoTo(imgAnn.go, imgAnn.loginPrizeId);
        }
        else if (notice.style == SysNoticeStyle.Plain_Text)
        {
            ProcessGoTo(notice.txtNotice.go, notice.txtNotice.loginPrizeId);
        }
    }

    /// <summary>
    /// Three activity types have dedicated openers; any other goes to the generic activity window
    /// with the festival id, which is 0 when not passed. The notice closes after the jump in every
    /// case.
    /// </summary>
    private void ProcessGoTo(ActivityType _go, int _festivalID = 0)
    {
        if (_go == ActivityType.Divination)
        {
            DefaultOpen.OpenDivinationWindow();
        }
        else if (_go == ActivityType.Recharge)
        {
            DefaultOpen.OpenFirstBuyWindow();
        }
        else if (_go == ActivityType.Activity)
        {
            DefaultOpen.OnOpenActivities();
        }
        else
            DefaultOpen.OpenActivityWindow(_go, _festivalID);

        DoClose();
    }

    void RefreshWnd()
    {
        // Scrolls back to the top before swapping content. The table is shown only for plain text,
        // and the label and picture otherwise; ShowNotice then picks between label and picture by
        // the announcement's own style.
        scrollView.ResetPosition();
        SysNoticeStyle style = PluginSingleton<VersionMgr>.Instance.GetSysNoticeStyle(noticeType);
        table.gameObject.SetActive(style == SysNoticeStyle.Plain_Text);
        lblContent.SetActive(style != SysNoticeStyle.Plain_Text);
        uiTexPic.gameObject.SetActive(style != SysNoticeStyle.Plain_Text);
        if (style == SysNoticeStyle.Plain_Text)
        {
            ShowTitleStyleNotice();
        }
        else ShowNotice();
    }

    private void ShowTitleStyleNotice()
    {
        if (activity_Notice_Template == null)
        {
            Debug.LogError("ShowOrigNotice activity_Notice_Template == null");
            return;
        }

        TextNotice textNotice = null;
        if (noticeType == SysNoticeType.Before_Game)
            textNotice = PluginSingleton<VersionMgr>.Instance.notice_BeforeGame.txtNotice;
        else
            textNotice = PluginSingleton<VersionMgr>.Instance.notice_AfterGame.txtNotice;

        // The go-to button needs an after-game notice, a passing ActivityWindow check for the
        // target, and a passing CheckGoToBtn. With &&, evaluation stops at the first false.
        bool goto_show = noticeType == SysNoticeType.After_Game && ActivityWindow.instance.CheckActivityIconSilence(textNotice.go, textNotice.loginPrizeId) && CheckGoToBtn();
        btnGoTo.gameObject.SetActive(goto_show);
        // The grid repositions because a button's visibility may have changed.
        btnGrid.repositionNow = true;

        // Copies the announcements, sorts them with the shared comparer, then drops untitled ones.
        // The index is decremented after RemoveAt so the element that shifted into slot i is
        // checked as well.
        List<RefAnnouncement> dataSource = new List<RefAnnouncement>(textNotice.refAnns.Values);
        dataSource.Sort(RefAnnouncement.ComparerNotice);
        for (int i = 0; i < dataSource.Count; i++)
        {
            if (string.IsNullOrEmpty(dataSource[i].Title))
            {
                dataSource.RemoveAt(i);
                i--;
            }
        }

        for (int i = 0; i < dataSource.Count; ++i)
        {
            // The template is cloned only once the list outgrows the pool: with 5 pooled rows and
            // 7 announcements, two new children are created.
            if (i >= activityUIList.Count)
            {
                AnnouncementGroup group = new AnnouncementGroup();
                GameObject child = NGUITools.AddChild(table.gameObject, activity_Notice_Template);
                group.InitGroup(child);
                activityUIList.Add(group);
            }

            activityUIList[i].parent.SetActive(true);
            // Rows are named with the zero-padded index, so row 3 becomes "00000003" and the names
            // sort in the same order as dataSource.
            activityUIList[i].parent.name = i.ToString("D8");
            activityUIList[i].SetGroupValue(dataSource[i]);
        }

        // Hides pooled rows that are left over from a longer earlier list.
        for (int i = dataSource.Count; i < activityUIList.Count; ++i)
        {
            activityUIList[i].parent.SetActive(false);
        }

        table.repositionNow = true;
    }

    private void ShowNotice()
    {
        Announcement announcement = null;
        if (noticeType == SysNoticeType.Before_Game)
            announcement = PluginSingleton<VersionMgr>.Instance.notice_BeforeGame;
        else
            announcement = PluginSingleton<VersionMgr>.Instance.notice_AfterGame;

        lblContent.SetActive(announcement.style != SysNoticeStyle.Img);
        uiTexPic.gameObject.SetActive(announcement.style == SysNoticeStyle.Img);

        if (announcement.style == SysNoticeStyle.Img)
        {
            var imgAnn = announcement.imgAnnList[imgIdx];

            bool goto_show = noticeType == SysNoticeType.After_Game && ActivityWindow.instance.CheckActivityIconSilence(imgAnn.go, imgAnn.loginPrizeId) && CheckGoToBtn();
            btnGoTo.gameObject.SetActive(goto_show);
            btnGrid.repositionNow = true;

            // A texture cached on the image entry is reused. Otherwise it is downloaded and stored
            // back into imgAnn.tex, so returning to this page later skips the download.
            Texture texture = imgAnn.tex;

            if (texture != null)
            {
                uiTexPic.mainTexture = texture;
            }
            else
            {
                if (imgIdx >= announcement.imgAnnList.Count)
                {
                    Debug.LogError("imgIdx out of range. ImgIdx:  " + imgIdx);
                    return;
                }
                // The loading marker appears only when the picture has no texture yet. When paging
                // on from an earlier image, the old picture stays visible until the new one
                // arrives.
                loadingTag.SetActive(uiTexPic.mainTexture == null);
                String url = imgAnn.url;
                // The coroutine runs on the window's GameObject. A null result leaves the picture
                // and the loading marker as they were.
                uiWindow.StartCoroutine(announcement.Co_LoadImg(url, (txt2D) =>
                {
                    if (txt2D != null)
                    {
                        uiTexPic.mainTexture = txt2D;
                        imgAnn.tex = txt2D;
                        loadingTag.SetActive(false);
                    }
                }));
            }
        }
        else
        {
            lblContent.text = announcement.text;
        }
    }

    /// <summary>
    /// Any one of three singleton checks can hide the go-to button: the Challenge_Reward function
    /// is not ready or unlocked, or the card or equipment limit check returns true.
    /// </summary>
    private bool CheckGoToBtn()
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Challenge_Reward, true))
            return false;
        if (PluginSingleton<CardListMgr>.Instance.CheckLimitCard(false))
            return false;
        if (PluginSingleton<ItemMgr>.Instance.CheckEquipLimit(false))
            return false;

        return true;
    }
}
