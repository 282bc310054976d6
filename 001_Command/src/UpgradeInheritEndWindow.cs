/*
 * Shows the result of a card inherit on a results window. OnInitUIControlLogic runs first and
 * binds the sprites, stat labels, break-attribute scroll view and four reward slots from the
 * prefab. OpenInheritResult then looks up the receiving card by the response's toCardSid and
 * writes its icon, stats and skill levels. It also fills the break rows and the reward slots from
 * the response prize, then calls DoOpen. OnOpen lays out the break table again.
 */
using UnityEngine;

public class UpgradeInheritEndWindow : BaseWindowWrapper<UpgradeInheritEndWindow>
{
    private UISprite cardIcon;
    private UISprite qualityIcon;
    private UILabelEx cardName;

    private UILabelEx starLevel;
    private UILabelEx cardLevel;
    private UILabelEx quality;
    private UILabelEx activeSkillLv;
    private UILabelEx leaderSkillLv;
    private UILabelEx skillLevel1;
    private UILabelEx skillLevel2;
    private UILabelEx skillLevel3;
    private UILabelEx skillLevel4;
    private UITable breakTable;
    private UIPanel breakPanel;
    private UIScrollView breakSv;
    private GameObject breakAttrTmp;
    private GameObject noneBreak;
    /// <summary>
    /// Pool of break-attribute rows, grown on demand by OpenInheritResult and reused across calls;
    /// rows are never removed from it.
    /// </summary>
    private System.Collections.Generic.List<UIBreakAttrGroup> breakAttrGroupList = new System.Collections.Generic.List<UIBreakAttrGroup>();
    private GameObject noneItem;
    /// <summary>
    /// Fixed four reward slots, bound to Prefab_Reward1 to Prefab_Reward4; rewards beyond the
    /// fourth are not shown.
    /// </summary>
    private ItemGroup[] itemList = new ItemGroup[4];

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        cardIcon = uiPrefab.GetChildControl<UISprite>("Container_Role/Spt_Icon");
        qualityIcon = uiPrefab.GetChildControl<UISprite>("Container_Role/Spt_Quality");
        cardName = uiPrefab.GetChildControl<UILabelEx>("Container_Role/Lbl_Name");

        starLevel = uiPrefab.GetChildControl<UILabelEx>("Attribute/Lbl_Star/Lbl_Star");
        cardLevel = uiPrefab.GetChildControl<UILabelEx>("Attribute/Lbl_Lv/Lbl_Lv");
        quality = uiPrefab.GetChildControl<UILabelEx>("Attribute/Lbl_Quality/Lbl_Quality");
        activeSkillLv = uiPrefab.GetChildControl<UILabelEx>("Attribute/Lbl_KillSkill/Lbl_KillSkill");
        leaderSkillLv = uiPrefab.GetChildControl<UILabelEx>("Attribute/Lbl_CaptainSkill/Lbl_CaptainSkill");
        skillLevel1 = uiPrefab.GetChildControl<UILabelEx>("Attribute/Lbl_Skill1/Lbl_Skill1");
        skillLevel2 = uiPrefab.GetChildControl<UILabelEx>("Attribute/Lbl_Skill2/Lbl_Skill2");
        skillLevel3 = uiPrefab.GetChildControl<UILabelEx>("Attribute/Lbl_Skill3/Lbl_Skill3");
        skillLevel4 = uiPrefab.GetChildControl<UILabelEx>("Attribute/Lbl_Skill4/Lbl_Skill4");
        breakTable = uiPrefab.GetChildControl<UITable>("UISv_Breakthrough/Panel/UIGrid");
        // The pool starts empty at init, so rows are only cloned from the template later.
        breakAttrGroupList.Clear();
        breakPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Breakthrough/Panel");
        breakSv = uiPrefab.GetChildControl<UIScrollView>("UISv_Breakthrough/Panel");
        breakAttrTmp = uiPrefab.GetChildControl<Transform>("UISv_Breakthrough/Prefab_Ability").gameObject;
        // The template row itself stays hidden; only its clones under the table are filled.
        breakAttrTmp.SetActive(false);
        noneBreak = uiPrefab.GetChildControl<Transform>("UISv_Breakthrough/Texture_Not").gameObject;
        noneItem = uiPrefab.GetChildControl<Transform>("Spt_Reward").gameObject;

        for (int i = 0; i < itemList.Length; ++i)
        {
            itemList[i] = new ItemGroup();
            itemList[i].InitGroup(uiPrefab.GetChildControl<Transform>("Spt_Reward/Prefab_Reward" + (i + 1)).gameObject);
        }

        subUIPanels.Add(breakPanel);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // Rows are added and renamed before DoOpen, so the table is laid out and the scroll view
        // reset to its start here.
        breakTable.Reposition();
        breakSv.ResetPosition();
    }

    public void OpenInheritResult(c2g.S_CardInherit.data _data)
    {
        CardInfo targetInfo = PluginSingleton<CardListMgr>.Instance.GetPlayerCardInfo(_data.toCardSid);

        RefIcon.SetSprite(cardIcon, RefModel.GetModel(targetInfo.cardData.ModelID).IconID);
        // Awakened cards use the fixed FightAwakeIcon frame instead of the quality-based icon.
        RefIcon.SetSprite(qualityIcon, targetInfo.cardData.IsAwaken ? "FightAwakeIcon" : PluginSingleton<GeneralDefine>.Instance.GetCardQualityIcon(targetInfo.quality));
        cardName.text = targetInfo.cardData.GetName();

        starLevel.text = GameMessage.GetLang("Recyle_Star", targetInfo.starLevel); //星级
        cardLevel.text = targetInfo.level.ToString(); //等级
        quality.text = GeneralDefine.GetQualityString(targetInfo.quality); //突破
        activeSkillLv.text = targetInfo.activeSkillLv.ToString(); //主动技
        leaderSkillLv.text = targetInfo.leaderSkillLv.ToString(); //队长技
        int passiveCount = targetInfo.GetPassiveSkillCount();
        // Slot n shows the real level of passive n-1 only when the card has more than n-1
        // passives, else the locked text; with passiveCount 2, slots 1 and 2 show levels and slots
        // 3 and 4 read locked.
        skillLevel1.text = passiveCount > 0 ? targetInfo.GetSkillRealLevel(0).ToString() : PluginSingleton<GeneralDefine>.Instance.SkillLocked;
        skillLevel2.text = passiveCount > 1 ? targetInfo.GetSkillRealLevel(1).ToString() : PluginSingleton<GeneralDefine>.Instance.SkillLocked;
        skillLevel3.text = passiveCount > 2 ? targetInfo.GetSkillRealLevel(2).ToString() : PluginSingleton<GeneralDefine>.Instance.SkillLocked;
        skillLevel4.text = passiveCount > 3 ? targetInfo.GetSkillRealLevel(3).ToString() : PluginSingleton<GeneralDefine>.Instance.SkillLocked;

        // Break entries are copied out of the dictionary and sorted with CardBreakInfo.Sort,
        // because dictionary order is not defined.
        System.Collections.Generic.List<CardBreakInfo> infos = new System.Collections.Generic.List<CardBreakInfo>(targetInfo.cardBreakInfos.Values);
        infos.Sort(CardBreakInfo.Sort);
        for (int i = 0; i < infos.Count; ++i)
        {
            // A row is cloned from the template only when the pool is shorter than the list, so a
            // later call with fewer entries creates none.
            if (i >= breakAttrGroupList.Count)
            {
                UIBreakAttrGroup group = new UIBreakAttrGroup();
                group.InitGroup(NGUITools.AddChild(breakTable.gameObject, breakAttrTmp));
                breakAttrGroupList.Add(group);
            }
            breakAttrGroupList[i].SetGroup(infos[i]);
            // Zero-padded names keep string order equal to index order: row 2 becomes 00000002 and
            // sorts before row 10, 00000010.
            breakAttrGroupList[i].parent.name = i.ToString("D8");
        }
        // Rows left over from an earlier, longer result stay in the pool and are handed null.
        for (int i = infos.Count; i < breakAttrGroupList.Count; ++i)
        {
            breakAttrGroupList[i].SetGroup(null);
        }
        // The empty-break picture shows only when the card has no break entries.
        noneBreak.SetActive(infos.Count <= 0);

        var sptItem = RefReward.GetRewardList(_data.prize);
        // Caps at the slot count: six rewards fill all four slots, while two rewards fill slots 1
        // and 2 and hide 3 and 4.
        int count = Mathf.Min(sptItem.Count, itemList.Length);
        for (int i = 0; i < count; ++i)
        {
            itemList[i].SetGroupValue(sptItem[i], false);
        }
        for (int i = count; i < itemList.Length; ++i)
        {
            itemList[i].Show(false);
        }
        // The Spt_Reward container holding the slots is shown only when at least one reward
        // exists.
        noneItem.SetActive(count > 0);

        // Opens only after every control has been filled.
        DoOpen();
    }
}
