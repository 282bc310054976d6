using UnityEngine;

public partial class CardDetailWindow : BaseWindowWrapper<CardDetailWindow>
{
    /// <summary>
    /// Binds the window's widgets: the close and rule buttons, the card list on the left with its
    /// selection frame and card count, the tab toggles (hero, detail, skill, break) with their red
    /// flags, each tab's view, and the card preview.
    /// </summary>
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        buttonClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        EventDelegate.Set(buttonClose.onClick, OnReturn);
        btnRule = uiPrefab.GetChildControl<UIButton>("Btn_Rule");

        cardSelect = uiPrefab.GetChildControl<UISprite>("UISv_CardList/Spt_Select");
        cardAmount = uiPrefab.GetChildControl<UILabelEx>("UISv_CardList/Lbl_CardAmount");
        cardListView.Init(uiPrefab.GetChildControl<UIPanel>("UISv_CardList/Panel"));
        cardListView.Sort = CardInfo.CompareCard;
        cardListView.ItemWrapOutEvent = CardOutListView;
        cardListView.ItemWrapEnterEvent = CardEnterListView;
        cardListView.ItemClickEvent = ClickCardGroup;
        subUIPanels.Add(cardListView.cardListPanel);

        InitToggleTab();

        string[] tabNames = { "Hero", "Detail", "Skill", "Break" };
        CardDetailType[] tabTypes = { CardDetailType.Hero, CardDetailType.Detail, CardDetailType.Skill, CardDetailType.Break };
        toggleList.Clear();
        for (int i = 0; i < tabTypes.Length; i++)
        {
            DetailToggle tab = new DetailToggle();
            tab.InitGroup(uiPrefab.GetChildControl<UIToggle>("Tge_Table/Tge_" + tabNames[i]).gameObject, tabTypes[i],
                uiPrefab.GetChildControl<Transform>("Container_" + tabNames[i]).gameObject);
            toggleList[tabTypes[i]] = tab;
        }
        heroFlag = uiPrefab.GetChildControl<UISprite>("Tge_Table/Tge_Hero/Spt_Flag");
        skillFlag = uiPrefab.GetChildControl<UISprite>("Tge_Table/Tge_Skill/Spt_Flag");

        InitHeroTab(toggleList[CardDetailType.Hero].controlView);
        InitDetailTab(toggleList[CardDetailType.Detail].controlView);
        InitSkillTab(toggleList[CardDetailType.Skill].controlView);
        InitAwakeShow(toggleList[CardDetailType.Break].controlView);
    }
}
