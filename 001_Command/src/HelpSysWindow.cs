/*
 * Builds a scrollable help index from every entry in the RefHelpSystem table and opens a rule
 * window when an entry's button is clicked. During init, each table row becomes a HelpGroup cloned
 * from a template under the UITable. Rows flagged "0" get a clickable button that carries a title
 * and content key. Other rows show only a title label with the button hidden. Up and down arrows
 * move the scroll bar one page of titles at a time, and each scroll-bar change shows or hides
 * those arrows.
 */
using UnityEngine;
using System.Collections.Generic;

public class HelpSysWindow : BaseWindowWrapper<HelpSysWindow>
{
    /// <summary>
    /// Holds the controls of one cloned help row, plus the language keys that Turn later resolves.
    /// </summary>
    public class HelpGroup : UIGroup
    {
        public UILabelEx helpName;

        public UILabelEx helpNameOnOpen;

        public GameObject button;

        public string infoContent;

        public string infoTitle;

        public UIButton clickButton;

        /// <summary>
        /// Must be given a clone of the row template, since the child paths below are looked up
        /// under it; the button's click is bound to Turn.
        /// </summary>
        public void Init(GameObject _parent)
        {
            InitGroup(_parent);
            helpName = _parent.GetChildControl<UILabelEx>("Lbl_Title");
            helpNameOnOpen = _parent.GetChildControl<UILabelEx>("Btn_Temp/Lbl_Content");
            button = _parent.GetChildControl<Transform>("Btn_Temp").gameObject;
            clickButton = _parent.GetChildControl<UIButton>("Btn_Temp");
            EventDelegate.Set(clickButton.onClick, Turn);
        }

        /// <summary>
        /// Resolves both stored keys through GameMessage at click time. Rows whose button was
        /// hidden never set infoContent.
        /// </summary>
        public void Turn()
        {
            RuleWindow.instance.OpenAndShowRule(GameMessage.GetLang(infoTitle), GameMessage.GetLang(infoContent));
        }
    }

    private UIButton closeButton;

    private UILabel title;

    private UIPanel markPanel;

    /// <summary>
    /// Static, so every instance shares the template row that is cloned for each help entry.
    /// </summary>
    private static GameObject checkButton;

    private UITable markTable;

    private UIScrollBar scrollBar;

    private UIScrollView scrollView;

    private UIButton btnNext;

    private UIButton btnPre;

    private int totalTitleNum;

    /// <summary>
    /// Number of titles that fit in one visible page; it drives both arrow visibility and the
    /// paging step.
    /// </summary>
    private int onePageTitleNum = 8;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        markPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Button/Panel");
        scrollView = uiPrefab.GetChildControl<UIScrollView>("UISv_Button/Panel");
        markTable = markPanel.gameObject.GetComponentInChildrenFast<UITable>();
        subUIPanels.Add(markPanel);
        if (markTable != null)
        {
            // Resets the scroll view whenever the table finishes laying out its rows.
            markTable.onReposition = scrollView.ResetPosition;
        }
        checkButton = uiPrefab.GetChildControl<Transform>("UISv_Button/Prefab_Temp").gameObject;
        closeButton = uiPrefab.GetChildControl<UIButton>("Btn_Out");
        title = uiPrefab.GetChildControl<UILabel>("Container_Bg/Lbl_Title");
        scrollBar = uiPrefab.GetChildControl<UIScrollBar>("UISv_Button/Prefab_ScrollBar");
        btnNext = uiPrefab.GetChildControl<UIButton>("UISv_Button/Btn_Down");
        btnPre = uiPrefab.GetChildControl<UIButton>("UISv_Button/Btn_Up");
        int num = 0;
        title.text = GameMessage.GetLang("SysHelp");
        Dictionary<int, RefHelpSystem> dictionary = RefHelpSystem.helpsystem;
        foreach (RefHelpSystem valueContent in dictionary.Values)
        {
            HelpGroup helpGroup = new HelpGroup();
            helpGroup.Init(NGUITools.AddChild(markTable.gameObject, checkButton));
            // Names each clone after its zero-based position in the dictionary enumeration.
            helpGroup.parent.name = num.ToString();
            num++;
            helpGroup.infoTitle = valueContent.Title;
            // "0" marks a row with viewable content: its button label shows the title and the
            // content key is kept. Any other value shows the title on the plain label and hides
            // the button, so the row cannot be clicked.
            if (valueContent.isLable == "0")
            {
                helpGroup.helpNameOnOpen.text = GameMessage.GetLang(valueContent.Title);
                helpGroup.infoContent = valueContent.Content;
            }
            else
            {
                helpGroup.helpName.text = GameMessage.GetLang(valueContent.Title);
                helpGroup.button.SetActive(false);
            }
        }
        EventDelegate.Set(closeButton.onClick, Close);
        EventDelegate.Set(scrollBar.onChange, OnScorllBarChange);
        EventDelegate.Set(btnNext.onClick, OnNextClick);
        EventDelegate.Set(btnPre.onClick, OnPreClick);
        markTable.repositionNow = true;
    }

    protected override void OnOpen()
    {
        base.OnOpen();
    }

    private void OnScorllBarChange()
    {
        RefreshArrowState();
    }

    /// <summary>
    /// With at most a page of titles, both arrows stay hidden. Otherwise "previous" shows unless
    /// the bar is at 0 and "next" shows unless it is at 1.
    /// </summary>
    private void RefreshArrowState()
    {
        totalTitleNum = markTable.children.Count;
        if (totalTitleNum <= onePageTitleNum)
        {
            btnPre.gameObject.SetActive(false);
            btnNext.gameObject.SetActive(false);
        }
        else
        {
            btnPre.gameObject.SetActive(scrollBar.value != 0f);
            btnNext.gameObject.SetActive(scrollBar.value != 1f);
        }
    }

    /// <summary>
    /// Steps by one page as a fraction of the scrollable overflow, clamped at 1. With 24 titles and
    /// 8 per page the step is 8/16 = 0.5, so 0 goes to 0.5 and then to 1. With 12 titles the step
    /// is 2, so one click reaches the end.
    /// </summary>
    private void OnNextClick()
    {
        float num = (float)onePageTitleNum / (float)(totalTitleNum - onePageTitleNum);
        float value = Mathf.Min(num + scrollBar.value, 1f);
        scrollBar.value = value;
    }

    /// <summary>
    /// Mirror of OnNextClick: subtracts the same page fraction and clamps at 0.
    /// </summary>
    private void OnPreClick()
    {
        float num = (float)onePageTitleNum / (float)(totalTitleNum - onePageTitleNum);
        float value = Mathf.Max(scrollBar.value - num, 0f);
        scrollBar.value = value;
    }
}
