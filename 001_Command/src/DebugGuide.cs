/*
 * Provides an on-screen panel, shown while isOpen is set, for inspecting and driving the guide
 * groups held by GameGuideMgr. IgnoreGuide keeps a flag in LocalSave; when that flag changes, the
 * setter either ends and clears the guides or initialises them again. Show_Open lists finished,
 * waiting and current groups, and its fields and buttons can force a group to begin, finish or be
 * queued, end the current guide, or reset and send empty guide data.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebugGuide : MonoBehaviour {
    public static bool isOpen = false;

    public static bool IgnoreGuide
    {
        // The setter compares with the stored value first, so GameGuideMgr is touched only on a
        // real change. This matters because the panel assigns the property on every GUI pass.
        set
        {
            if (IgnoreGuide != value)
            {
                if (value)
                {
                    Singleton<GameGuideMgr>.Instance.ForceEndGuide();
                    Singleton<GameGuideMgr>.Instance.Clear();
                }
                else
                {
                    Singleton<GameGuideMgr>.Instance.Init();
                }
            }
            LocalSave.SetBool("ToggleGuide", value);
        }
        get
        {
            // A missing key is first written as false, so by default guides are not ignored.
            if (!LocalSave.HasKey("ToggleGuide"))
                LocalSave.SetBool("ToggleGuide", false);
            return LocalSave.GetBool("ToggleGuide");
        }
    }

    void OnGUI()
    {
        if (!isOpen)
            return;
        Show_Open();
    }

    string forceBegin = string.Empty;
    string forceEnd = string.Empty;
    string addToList = string.Empty;

    /// <summary>
    /// 显示界面
    /// </summary>
    void Show_Open()
    {
        int toggle_x = Screen.width - 90 - 60;

        int toggle_y = 10;
        int toggle_width = 100;
        int toggle_height = (40 * Screen.height / 640);

        GUIStyle style = new GUIStyle();
        style.normal.textColor = Color.green;

        if (GUI.Button(new Rect(toggle_x, toggle_y, toggle_width, toggle_height), "Close"))
        {
            isOpen = false;
        }

        // Moves down two rows, which leaves a blank gap below the Close button.
        toggle_y += toggle_height * 2;

        // GUI.Toggle returns the current state on every pass, so this assignment runs on every
        // pass and depends on the setter's change check.
        IgnoreGuide = GUI.Toggle(new Rect(toggle_x - 100, toggle_y, toggle_width + 100, toggle_height), IgnoreGuide, "忽略引导");

        toggle_y += toggle_height;
        // One list is reused for both group lists and is cleared between them.
        List<string> strList = new List<string>();

        for(int i = 0; i < Singleton<GameGuideMgr>.Instance.finishList.Count; ++i)
        {
            strList.Add(Singleton<GameGuideMgr>.Instance.finishList[i].ToString());
        }
        GUI.Label(new Rect(toggle_x - 100, toggle_y, toggle_width + 100, toggle_height), "已经完成引导组：" + string.Join(";",strList.ToArray()), style);
        toggle_y += toggle_height;
        strList.Clear();
        for (int i = 0; i < Singleton<GameGuideMgr>.Instance.triggerList.Count; ++i)
        {
            strList.Add(Singleton<GameGuideMgr>.Instance.triggerList[i].ToString());
        }
        GUI.Label(new Rect(toggle_x - 100, toggle_y, toggle_width + 100, toggle_height), "等待引导组列表：" + string.Join(";", strList.ToArray()),  style);
        toggle_y += toggle_height;
        GUI.Label(new Rect(toggle_x - 100, toggle_y, toggle_width + 100, toggle_height), "当前引导组：" + Singleton<GameGuideMgr>.Instance.curGroup.ToString(),  style);
        toggle_y += toggle_height;

        GUI.Label(new Rect(toggle_x - 100, toggle_y, toggle_width , toggle_height), "输入需要强制开始的引导组：");
        forceBegin = GUI.TextField(new Rect(toggle_x, toggle_y, toggle_width, toggle_height), forceBegin);

        toggle_y += toggle_height;

        if (GUI.Button(new Rect(toggle_x, toggle_y, toggle_width, toggle_height), "开始引导"))
        {
            // int.Parse throws on empty or non-numeric text, so the field must hold a group number
            // before the button is pressed.
            int result = int.Parse(forceBegin);
            Singleton<GameGuideMgr>.Instance.ForceBeginGuide(result);
        }

        toggle_y += toggle_height;
        GUI.Label(new Rect(toggle_x - 100, toggle_y, toggle_width , toggle_height), "输入需要强制完成的引导组：");
        forceEnd = GUI.TextField(new Rect(toggle_x, toggle_y, toggle_width,toggle_height), forceEnd);
        toggle_y += toggle_height;

        if (GUI.Button(new Rect(toggle_x, toggle_y, toggle_width , toggle_height), "完成引导"))
        {
            int result = int.Parse(forceEnd);
            Singleton<GameGuideMgr>.Instance.ForceFinishGuide(result);
        }

        toggle_y += toggle_height;

        GUI.Label(new Rect(toggle_x - 100, toggle_y, toggle_width , toggle_height), "输入引导组,添加到引导列表中：");
        addToList = GUI.TextField(new Rect(toggle_x, toggle_y, toggle_width , toggle_height), addToList);

        toggle_y += toggle_height;
        if (GUI.Button(new Rect(toggle_x, toggle_y, toggle_width , toggle_height), "添加引导"))
        {
            // The input is split on semicolons, so "3;5" gives {"3","5"}; the pieces are passed on
            // as strings without parsing.
            string[] strs = addToList.Split(';');
            Singleton<GameGuideMgr>.Instance.ForceAddGuide(strs);
        }

        toggle_y += toggle_height;
        if (GUI.Button(new Rect(toggle_x , toggle_y, toggle_width , toggle_height), "解除当前引导"))
        {
            Singleton<GameGuideMgr>.Instance.ForceEndGuide();
        }
        toggle_y += toggle_height;
        if (GUI.Button(new Rect(toggle_x, toggle_y, toggle_width, toggle_height), "清空引导数据"))
        {
            // Sets the guide data to zero and empty strings, then sends it, so the saved state
            // matches the reset.
            Singleton<GameGuideMgr>.Instance.SetGuideData(0, string.Empty, string.Empty);
            Singleton<GameGuideMgr>.Instance.Send_SaveGuideData();

            GameObject obj = null;
            if (obj != null)
                obj.SetActive(true);
        }
    }
}
