/*
 * Shows the rewards and claim state of one score treasure box, chosen by colour and index. Callers
 * open it through OnShowReward, which stores the box's status, colour and index before DoOpen.
 * OnOpen then looks the box up, lists its reward items and shows exactly one of the claim button,
 * the not-available sprite and the claimed sprite. Pressing the button sends an open-box request
 * only for a box in OPEN status, and the window closes either way.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThreeMatchRewardWindow : BaseWindowWrapper<ThreeMatchRewardWindow>
{
    private UIButton btnClose;
    private UILabel lblCondition;
    private UIButton btnGet;
    private UISprite sptNoable;
    private UISprite sptGetDone;
    private UILabel lblTitle;

    private UIGrid grid;
    private UIPanel panel;
    private GameObject itemTemplate;

    private boxStatus status;
    private core.ProtoEnum.PuzzleColor color;
    private int index;
    private RefPuzzleBoxScore box;

    private List<BagItemGroup> rwdGroupList = new List<BagItemGroup>();

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        EventDelegate.Set(btnClose.onClick, DoClose);
        lblCondition = uiPrefab.GetChildControl<UILabel>("Lbl_Condition");
        // Hidden at init; nothing in this window shows it again.
        lblCondition.gameObject.SetActive(false);
        lblTitle = uiPrefab.GetChildControl<UILabel>("Spt_Bg/Lbl_Title");
        btnGet = uiPrefab.GetChildControl<UIButton>("Btn_Get");
        sptNoable = uiPrefab.GetChildControl<UISprite>("Spt_Noable");
        sptGetDone = uiPrefab.GetChildControl<UISprite>("Spt_GetDone");

        grid = uiPrefab.GetChildControl<UIGrid>("UISv_Reward/Panel/UIGrid");
        panel=uiPrefab.GetChildControl<UIPanel>("UISv_Reward/Panel");
        itemTemplate = PluginSingleton<LocalAssetMgr>.Instance.Load_UI("Prefab_Reward", false);
        EventDelegate.Set(btnGet.onClick,OnGetReward);

        subUIPanels.Add(panel);
    }

    public void OnShowReward(boxStatus _status,core.ProtoEnum.PuzzleColor _color,int _index)
    {
        // These fields must be set before DoOpen, since OnOpen reads them to find the box.
        status = _status;
        color = _color;
        index = _index;
        DoOpen();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // SetReward runs first because it assigns box, whose needScore SetStatus puts into the
        // title.
        SetReward();
        SetStatus();
    }
       

    void SetReward()
    {
        box = RefPuzzleBoxScore.GetPuzzleBoxScore(color, index);
        RefReward reward = RefReward.GetReward(box.rewardID);
        List<RewardStruct> rwdList = new List<RewardStruct>();
        // ItemList and ItemCountList are read as parallel lists, with item i paired with count i.
        for(int i=0;i<reward.ItemList.Count;i++)
        {
            RefUniformItem item = RefUniformItem.GetRef(reward.ItemList[i]);
            RewardStruct rwd = new RewardStruct(item, reward.ItemCountList[i]);
            rwdList.Add(rwd);
        }
        
        

        for (int i = 0; i < rwdList.Count; i++)
        {
            if (i >= rwdGroupList.Count)
            {
                BagItemGroup group = new BagItemGroup();
                GameObject obj = NGUITools.AddChild(grid.gameObject, itemTemplate);
                group.InitGroup(obj);
                rwdGroupList.Add(group);
            }
            rwdGroupList[i].parent.SetActive(true);
            rwdGroupList[i].SetData(rwdList[i]);
            rwdGroupList[i].UseItemTips(UIWidget.Pivot.Right);
            // Zero-padded to eight digits so that name order follows row index, e.g. 00000002 for
            // row 2.
            rwdGroupList[i].parent.name = i.ToString("D8");
        }

        for (int i = rwdList.Count; i < rwdGroupList.Count; i++)
        {
            rwdGroupList[i].parent.SetActive(false);
        }
        // Lays out the grid at once after rows are shown or hidden.
        grid.Reposition();
    }

    void SetStatus()
    {
        lblTitle.text = GameMessage.GetLang("$ThreeMatch_RewardTitle",box.needScore);
        // A status outside the three cases leaves the widgets as they were last set.
        switch (status)
        {
            case boxStatus.CLOSE:
                btnGet.gameObject.SetActive(false);
                sptNoable.gameObject.SetActive(true);
                sptGetDone.gameObject.SetActive(false);
                break;
            case boxStatus.OPEN:
                btnGet.gameObject.SetActive(true);
                sptNoable.gameObject.SetActive(false);
                sptGetDone.gameObject.SetActive(false);
                break;
            case boxStatus.OPENED:
                btnGet.gameObject.SetActive(false);
                sptNoable.gameObject.SetActive(false);
                sptGetDone.gameObject.SetActive(true);
                break;
        }
    }

    void OnGetReward()
    {
        // Only an OPEN box sends the request; a CLOSE or OPENED box just closes the window.
        if(status==boxStatus.OPEN)
        {
            PluginSingleton<ThreeMatchGemMgr>.Instance.Send_C1766_Puzzle_OpenTreasureBox(color, index);
        }
        DoClose();
    }
}
