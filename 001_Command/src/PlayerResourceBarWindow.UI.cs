/*
 * Binds the resource bar's widgets from the window prefab by child path. It builds two parallel
 * stamina, gold and crystal groups, one under the main-city container and one under the back
 * container, and both sets share the same add handlers. InitResource is the common step that turns
 * a prefab child into a ResourceUIButton with its add button wired.
 */
using UnityEngine;

public partial class PlayerResourceBarWindow : BaseWindowWrapper<PlayerResourceBarWindow>
{
    /// <summary>
    /// Binds the bar's widgets: the main-city set (stamina, gold, crystal, exp, player, vip, mail,
    /// chat, buffs) under Container_Main and the set shown with the back button under
    /// Container_Back. Pressing stamina shows its recovery tip until release; the add buttons buy
    /// stamina, gold and crystal.
    /// </summary>
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        containerMain = uiPrefab.GetChildControl<Transform>("Container_Main").gameObject;
        mainStrength = InitResource("Container_Main/Group_Strength", OnAddStrengthEvent);
        mainGold = InitResource("Container_Main/Group_Gold", OpenGoldTreeWindow);
        mainCystal = InitResource("Container_Main/Group_Crystal", OnAddCystalEvent);
        exp = uiPrefab.GetChildControl<UIProgressBarEx>("Container_Main/Pgb_Exp");
        percent = uiPrefab.GetChildControl<UILabelEx>("Container_Main/Pgb_Exp/Lbl_Percent");
        playerGroup.InitGroup(uiPrefab.GetChildControl<Transform>("Container_Main/Group_Player").gameObject);
        // portraitEvent is the player group's own button, so anything bound to portraitEvent acts
        // on that same UIButton.
        portraitEvent = playerGroup.groupButton;
        // The VIP group is looked up under Group_Player, so it sits inside the player group's
        // hierarchy.
        vipGroup.InitGroup(uiPrefab.GetChildControl<Transform>("Container_Main/Group_Player/Lbl_Vip").gameObject);
        mail = uiPrefab.GetChildControl<UIButton>("Container_Main/Btn_Mail");
        EventDelegate.Set(mail.onClick, DefaultOpen.OpenMailWindow);
        mailTag = uiPrefab.GetChildControl<UILabelEx>("Container_Main/Btn_Mail/Lbl_Tag");
        chat = uiPrefab.GetChildControl<UIButton>("Container_Main/Btn_Chat");
        EventDelegate.Set(chat.onClick, DefaultOpen.OpenChatWindow);
        chatButtonRedLabel = uiPrefab.GetChildControl<UILabel>("Container_Main/Btn_Chat/Lbl_Tag");
        buffTable = uiPrefab.GetChildControl<UITable>("Container_Main/Table_Buff");
        buffPrefab = uiPrefab.GetChildControl<Transform>("Container_Main/Table_Buff/Group_Buff").gameObject;
        // The prefab's own Group_Buff is held in buffPrefab and hidden here, so it does not show
        // in Table_Buff as it stands.
        buffPrefab.SetActive(false);

        containerBack = uiPrefab.GetChildControl<Transform>("Container_Back").gameObject;
        otherStrength = InitResource("Container_Back/Group_Strength", OnAddStrengthEvent);
        otherGold = InitResource("Container_Back/Group_Gold", OpenGoldTreeWindow);
        otherCystal = InitResource("Container_Back/Group_Crystal", OnAddCystalEvent);
        levelBack = uiPrefab.GetChildControl<UIButtonEx>("Container_Back/Btn_Back");
        scenTitle = uiPrefab.GetChildControl<UILabelEx>("Container_Back/Lbl_Title");
        // Only the main-city stamina group gets the press and release tip handlers; otherStrength
        // gets just the add handler from InitResource.
        EventDelegate.Set(mainStrength.groupButton.onPress, OpenStrengthTips);
        EventDelegate.Set(mainStrength.groupButton.onRelease, CloseStrengthTips);
    }

    ResourceUIButton InitResource(string _path, EventDelegate.Callback _onAdd)
    {
        ResourceUIButton group = new ResourceUIButton();
        group.InitGroup(uiPrefab.GetChildControl<Transform>(_path).gameObject);
        // EventDelegate.Set replaces the add button's onClick list rather than appending to it, so
        // binding twice leaves one handler.
        EventDelegate.Set(group.add.onClick, _onAdd);
        return group;
    }
}
