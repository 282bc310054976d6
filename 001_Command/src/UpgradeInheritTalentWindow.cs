/*
 * Shows a preview of what a card's attributes become once it has been used as an inheritance
 * source. Each row pairs the card's current value with a fixed baseline: its data's base star
 * level, level "1", quality 1, active and leader skill "1", and all four passive slots locked.
 * OnInitUIControlLogic binds the icon and the nine label groups to their prefab children.
 * ViewInheritChange fills every row and then opens the window itself. UpgradeInheritWindow calls
 * it with its selected source card.
 */
using c2g;
using core;
using UnityEngine;

public class UpgradeInheritTalentWindow : BaseWindowWrapper<UpgradeInheritTalentWindow>
{
    //Panel
    UISprite cardIcon;
    DescrGroup starLevel = new DescrGroup();
    DescrGroup cardLevel = new DescrGroup();
    DescrGroup cardQulity = new DescrGroup();
    DescrGroup activeSkill = new DescrGroup();
    DescrGroup leaderSkill = new DescrGroup();
    DescrGroup skillOne = new DescrGroup();
    DescrGroup skillTwo = new DescrGroup();
    DescrGroup skillThree = new DescrGroup();
    DescrGroup skillFour = new DescrGroup();

    protected override void OnInitUIControlLogic() 
    {
        base.OnInitUIControlLogic();

        //Panel
        cardIcon = uiPrefab.GetChildControl<UISprite>("Container_Role/Spt_Icon");
        // Each group is bound to its "Attribute/Lbl_*" child. The same groups are filled in
        // ViewInheritChange, so a renamed prefab child breaks both places.
        starLevel.InitGroup(uiPrefab.GetChildControl<Transform>("Attribute/Lbl_Star").gameObject);
        cardLevel.InitGroup(uiPrefab.GetChildControl<Transform>("Attribute/Lbl_Lv").gameObject);
        cardQulity.InitGroup(uiPrefab.GetChildControl<Transform>("Attribute/Lbl_Quality").gameObject);
        activeSkill.InitGroup(uiPrefab.GetChildControl<Transform>("Attribute/Lbl_KillSkill").gameObject);
        leaderSkill.InitGroup(uiPrefab.GetChildControl<Transform>("Attribute/Lbl_CaptainSkill").gameObject);
        skillOne.InitGroup(uiPrefab.GetChildControl<Transform>("Attribute/Lbl_Skill1").gameObject);
        skillTwo.InitGroup(uiPrefab.GetChildControl<Transform>("Attribute/Lbl_Skill2").gameObject);
        skillThree.InitGroup(uiPrefab.GetChildControl<Transform>("Attribute/Lbl_Skill3").gameObject);
        skillFour.InitGroup(uiPrefab.GetChildControl<Transform>("Attribute/Lbl_Skill4").gameObject);
    }

    protected override void OnOpen()
    {
        base.OnOpen();

    }

    public void ViewInheritChange(CardInfo _card)
    {
        // With no card the window is neither filled nor opened.
        if (_card == null) return;

        RefIcon.SetSprite(cardIcon, RefModel.GetModel(_card.cardData.ModelID).IconID);
        // The right-hand star text uses StarLevel[0] from the card data, not the card's current
        // star level.
        starLevel.SetGroupValue(GameMessage.GetLang("Recyle_Star", _card.starLevel), GameMessage.GetLang("Recyle_Star", _card.cardData.StarLevel[0]));
        cardLevel.SetGroupValue(_card.level.ToString(), "1");
        cardQulity.SetGroupValue(GeneralDefine.GetQualityString(_card.quality), GeneralDefine.GetQualityString(1));
        activeSkill.SetGroupValue(_card.activeSkillLv.ToString(), "1");
        leaderSkill.SetGroupValue(_card.leaderSkillLv.ToString(), "1");

        int skillCount = _card.GetPassiveSkillCount();
        // A slot shows its real level only if the card has more passive skills than the slot's
        // zero-based index. For example, a card with 2 passives shows levels in slots one and two
        // and "locked" in slots three and four. The right side is locked in every slot.
        skillOne.SetGroupValue(skillCount > 0 ? _card.GetSkillRealLevel(0).ToString() : PluginSingleton<GeneralDefine>.Instance.SkillLocked, PluginSingleton<GeneralDefine>.Instance.SkillLocked);
        skillTwo.SetGroupValue(skillCount > 1 ? _card.GetSkillRealLevel(1).ToString() : PluginSingleton<GeneralDefine>.Instance.SkillLocked, PluginSingleton<GeneralDefine>.Instance.SkillLocked);
        skillThree.SetGroupValue(skillCount > 2 ? _card.GetSkillRealLevel(2).ToString() : PluginSingleton<GeneralDefine>.Instance.SkillLocked, PluginSingleton<GeneralDefine>.Instance.SkillLocked);
        skillFour.SetGroupValue(skillCount > 3 ? _card.GetSkillRealLevel(3).ToString() : PluginSingleton<GeneralDefine>.Instance.SkillLocked, PluginSingleton<GeneralDefine>.Instance.SkillLocked);

        // DoOpen runs last, so the window appears already filled.
        DoOpen();
    }
}
