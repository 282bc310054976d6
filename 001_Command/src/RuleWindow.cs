/*
 * Shows a rules window with a title and body that are either localised by rule type or supplied by
 * the caller. When the openContentTooLong option is on, OpenWindow splits the localised body into
 * pages of wordnum characters, with the page size taken from RefGeneral. The left and right
 * buttons move cur_page one page at a time and hide themselves at the first or last page. Substr
 * takes the slice of fullText for a page and writes it into the rule label.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 规则窗口
/// </summary>
public class RuleWindow : BaseWindowWrapper<RuleWindow>
{
    #region member
    
    private UILabelEx lblTitle;
    private UILabelEx lblRule;
   
    //新加
    private UIPanel txtPanel;
    private UIScrollViewEx scrollView;
    /// <summary>
    /// Characters per page. OpenWindow overwrites it from RefGeneral when paging is on.
    /// </summary>
    private int wordnum = 1500;

    //总页数 
    private int page_count;
    //当前页
    private int cur_page;
    //规则所有文字
    private string fullText;
    //颜色
    private string textColor;
    //规则分段文字
    private string textGet;

    //滑动区域容器对象 
    private UIPanel thisPanel;

    //滑动区域容器对象初始Y轴位置 
    private float thisPanelY;


    //查看是否有上/下页 
    private bool view;

    //上一页按钮 
    private UIButton btn_L;

    //下一页按钮 
    private UIButton btn_R;
    
    #endregion

    #region system function
    
    public RuleWindow()
    {

    }
    
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        //关闭按钮
        UIButton btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Out");
        EventDelegate.Set(btnClose.onClick, Close);

        //获取规则标题文本以及规则内容
        lblTitle = uiPrefab.GetChildControl<UILabelEx>("Container_Bg/Lbl_RuleTitle");
        lblRule = uiPrefab.GetChildControl<UILabelEx>("UISv_RankList/Panel/Lbl_Rule");

#region  String Too Long
        // The paging controls are looked up and bound only when the option is on. With it off,
        // btn_L, btn_R and thisPanel stay unassigned, and the paging blocks in OpenWindow and
        // OpenAndShowRule are skipped.
        if (VersionMgr.Instance.openContentTooLong)//开关打开
        {
            txtPanel = uiPrefab.GetChildControl<UIPanel>("UISv_RankListPanel");  
            scrollView = uiPrefab.GetChildControl<UIScrollViewEx>("UISv_RankList/Panel");

            //上一页按钮 
            btn_L = uiPrefab.GetChildControl<UIButtonEx>("Btn_Left");
            btn_L = uiPrefab.GetChildControl<UIButtonEx>("Btn_Left");
            //上一页按钮响应事件 
            EventDelegate.Set(btn_L.onClick, OnLeftBtn);
            //下一页按钮 
            btn_R = uiPrefab.GetChildControl<UIButtonEx>("Btn_Right");
            //下一页按钮响应事件 
            EventDelegate.Set(btn_R.onClick, OnRightBtn);

            //滑动区域容器对象 
            thisPanel = uiPrefab.GetChildControl<UIPanel>("UISv_RankList/Panel");
            //滑动区域容器对象Y轴原始位置 
            thisPanelY = thisPanel.transform.localPosition.y;

                       //上一页按钮 
            btn_L = uiPrefab.GetChildControl<UIButtonEx>("Btn_Left");
            //上一页按钮响应事件 
            EventDelegate.Set(btn_L.onClick, OnLeftBtn);
            //下一页按钮 
            btn_R = uiPrefab.GetChildControl<UIButtonEx>("Btn_Right");
            //下一页按钮响应事件 
            EventDelegate.Set(btn_R.onClick, OnRightBtn);

            //滑动区域容器对象 
            thisPanel = uiPrefab.GetChildControl<UIPanel>("UISv_RankList/Panel");
            //滑动区域容器对象Y轴原始位置 
            thisPanelY = thisPanel.transform.localPosition.y;

            // The text panel is added to the window's sub-panels only in paging mode.
            subUIPanels.Add(txtPanel);
        }
#endregion  
    }
    
    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        //添加按键监控:手机返回键按下事件
        EventDelegate.Add(Launch.OnClickReturn, DoClose);
    }
    
    protected override void OnPreClose()
    {
        base.OnPreClose();

        //移除监控：手机返回键监控事件
        EventDelegate.Remove(Launch.OnClickReturn, DoClose);
    }
    
    protected override void OnOpen()
    {
        base.OnOpen();
    }

#endregion

    #region custom function

    /// <summary>
    /// 根据类型打开窗口
    /// </summary>
    /// <param name="_type"></param>
    public void OpenWindow(RuleType _type)
    {
        // Both keys are built from the rule type's name, as Rule_<name>_Title and
        // Rule_<name>_Content.
        string title = string.Format("Rule_{0}_Title", _type);
        lblTitle.text = GameMessage.GetLang(title);

        string content = string.Format("Rule_{0}_Content", _type);

        lblRule.text = GameMessage.GetLang(content);
        #region  57版本字数太多崩溃，裁切 2018/11/17 11:22:34
        if (VersionMgr.Instance.openContentTooLong)
        {
            wordnum = RefGeneral.GetIntValue("RuleContentLimit", 0);
            fullText = GameMessage.GetLang(content);
            textColor = fullText.Substring(0, 8);
            //计算总页数 
            page_count = fullText.Length / wordnum + 1;

            // cur_page is not reset here, so reopening resumes at the page left last time, capped
            // at the last page.
            if (cur_page > page_count - 1)
            {
                cur_page = page_count - 1;
            }
            // The page count is the length divided by wordnum, plus one. For example, 3200
            // characters at 1500 per page gives 3 pages, of 1500, 1500 and 200 characters.
            Substr(cur_page);
            // The right button is shown at first, and the left one only when the resumed page is
            // past the first.
            btn_R.gameObject.SetActive(true);
            btn_L.gameObject.SetActive(cur_page > 0);
        }
#endregion  

        DoOpen();
    }

    /// <summary>
    /// 打开和显示窗口
    /// </summary>
    /// <param name="_title">标题</param>
    /// <param name="_content">内容</param>
    public void OpenAndShowRule(string _title, string _content)
    {
        lblTitle.text = _title;

        // Escaped backslash-n sequences in the supplied text become real line breaks.
        _content = _content.Replace("\\n", "\n");
        lblRule.text = _content;
        // Caller-supplied text is never paged, so both page buttons are hidden.
        if (VersionMgr.Instance.openContentTooLong)
        {
            btn_L.gameObject.SetActive(false);
            btn_R.gameObject.SetActive(false);
        }

        DoOpen();
    }


#region  Add 2018/11/16 11:55:22
    void OnLeftBtn()
    {
      // The scroll view is reset on every press, including at the first page, where no page change
      // follows.
      thisPanel.GetComponent<UIScrollViewEx>().ResetPosition();
        if (cur_page > 0)
        {
            thisPanel.transform.position.SetY(thisPanelY);
            if (!view)
            {
                view = true;

                btn_R.gameObject.SetActive(view);
            }
            // Leaving the last page shows the right button again, and reaching page 0 hides the
            // left one.
            cur_page--;
            Substr(cur_page);
            if (cur_page == 0)
            {
                view = false;
                btn_L.gameObject.SetActive(view);
            }
        }
    }

    void OnRightBtn()
    {
        thisPanel.GetComponent<UIScrollViewEx>().ResetPosition();
        if (cur_page < (page_count - 1))
        {
           
            thisPanel.transform.position.SetY(thisPanelY);
            if (!view)
            {
                view = true;
                btn_L.gameObject.SetActive(view);
            }
            // Mirrors OnLeftBtn: moving away from page 0 shows the left button, and reaching the
            // last page hides the right one.
            cur_page++;
            Substr(cur_page);
            if (cur_page == (page_count - 1))
            {
                view = false;

                btn_R.gameObject.SetActive(view);
            }
        }

    }

    void Substr(int cur_page)
    {
        int zdsx = wordnum;
        // Every page except the last takes wordnum characters, and the last takes the rest. With
        // 3200 characters at 1500 per page, page 2 starts at 3000 and has length 200.
        if (cur_page == (page_count - 1))
        {
            zdsx = fullText.Length - (wordnum * cur_page);
        }
        textGet = fullText.Substring(wordnum * cur_page, zdsx);

        lblRule.text = textGet;
    }

    private int GetTextNum(string[] strs, int startIdx, int count)
    {
        int num = 0;

        // Adds the lengths of count strings starting at a 1-based startIdx; startIdx 2 and count 3
        // sums strs[1] through strs[3].
        for (int i = startIdx - 1; i < startIdx + count - 1; i++)
        {
            num += strs[i].Length;
        }

        return num;
    }

#endregion  

#endregion
}
