/*
 * Shows a long notice in pages of wordnum characters, with left and right buttons that appear only
 * when there is a page in that direction. Sure stores JP_COPYRIGHT_SHOWED and closes the window.
 * Cancel closes the window and shows a prompt whose callback reopens it.
 */
using UnityEngine;

public class RightProtectWindow : BaseWindowWrapper<RightProtectWindow> {

    int wordnum = 420;
    int page_count;
    int cur_page = 0;
    string fullText;
    string textGet;
    string textColor;

    UILabel label;

    UIButtonEx btn_L;
    UIButtonEx btn_R;

    UIPanel thisPanel;
    float thisPanelY;
    bool view = false;
    /// <summary>
    /// Every page except the last takes wordnum characters starting at wordnum * cur_page, and the
    /// last page takes the remainder. Example: 1000 characters give page_count 3, and page 2 takes
    /// 1000 - 840 = 160.
    /// </summary>
    void Substr(int cur_page)
    {
        int _wordnum = wordnum;
        if (cur_page == page_count - 1)
        {
            _wordnum = fullText.Length - wordnum * cur_page;
        }
        textGet = fullText.Substring(wordnum * cur_page, _wordnum);
        label.text = textColor + textGet;
    }

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        UIButtonEx btn_Sure = uiPrefab.GetChildControl<UIButtonEx>("Btn_Sure");
        EventDelegate.Set(btn_Sure.onClick, OnSureBtn);

        UIButtonEx btn_No = uiPrefab.GetChildControl<UIButtonEx>("Btn_No");
        EventDelegate.Set(btn_No.onClick, OnCancelBtn);

        btn_L = uiPrefab.GetChildControl<UIButtonEx>("Btn_L");
        EventDelegate.Set(btn_L.onClick, OnLeftBtn);

        btn_R = uiPrefab.GetChildControl<UIButtonEx>("Btn_R");
        EventDelegate.Set(btn_R.onClick, OnRightBtn);

        label = uiPrefab.GetChildControl<UILabel>("UISv_Rule/Panel/UIGrid/Lbl_Content");
        thisPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Rule/Panel");
        thisPanelY = thisPanel.transform.localPosition.y;

        fullText = GameMessage.GetLang("$JP_COPYRIGHT_NOTICE");
        // The first 8 characters of the text are put before every page, so pages after the first
        // also start with them.
        textColor = fullText.Substring(0, 8);
        // This is integer division plus one, so a length that is an exact multiple of wordnum,
        // such as 840, gives 3 pages with an empty last page.
        page_count = fullText.Length / wordnum + 1;
        Substr(cur_page);

        // view starts false, so the left arrow is hidden on the first page.
        btn_L.gameObject.SetActive(view);
    }

    void OnSureBtn()
    {
        LocalSave.SetBool("JP_COPYRIGHT_SHOWED", true);
        DoClose();
    }

    void OnCancelBtn()
    {
        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("JP_COPYRIGHT_SORRY"), () => {
            DoOpen();
        });
        DoClose();
    }

    void OnLeftBtn()
    {
        thisPanel.GetComponent<UIScrollViewEx>().ResetPosition();
        if (cur_page > 0)
        {
            thisPanel.transform.position.SetY(thisPanelY);
            // view here tracks the arrow for the other direction: leaving an end page shows it,
            // and reaching the far end hides the arrow just used.
            if (!view)
            {
                view = true;
                btn_R.gameObject.SetActive(view);
            }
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
        if (cur_page < page_count - 1)
        {
            thisPanel.transform.position.SetY(thisPanelY);
            if (!view)
            {
                view = true;
                btn_L.gameObject.SetActive(view);
            }
            cur_page++;
            Substr(cur_page);
            if (cur_page == page_count - 1)
            {
                view = false;
                btn_R.gameObject.SetActive(view);
            }
        }
    }
}
