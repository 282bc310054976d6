/*
 * Lists the player's cards that pass GuildMercenaryMgr.CheckCardMercenary, sorted by
 * CardInfo.CompareCard, and refreshes the list before every open. Clicking a card opens a prompt
 * to confirm sending that card as a guild garrison.
 */
using UnityEngine;
public class GuildSelectMercenaryWindow : BaseWindowWrapper<GuildSelectMercenaryWindow>
{
    WrapCardListViewer<UITeamCardGroup> cardListViewer = new WrapCardListViewer<UITeamCardGroup>();

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        cardListViewer.Init(uiPrefab.GetChildControl<UIPanel>("UISv_CardList/Panel"));
        cardListViewer.Sort = CardInfo.CompareCard;
        cardListViewer.Predicate = PluginSingleton<GuildMercenaryMgr>.Instance.CheckCardMercenary;
        cardListViewer.ItemClickEvent = ClickMercenary;
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        cardListViewer.RefreshListView();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    void ClickMercenary(UITeamCardGroup _group, CardInfo _card, int _index)
    {
        // The time shown is MinReturnTime divided by 60 using integer division, for example 7200
        // gives 120.
        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("InACamp",
            PluginSingleton<GeneralDefine>.Instance.MinReturnTime / 60),
            () =>
            {
                // This first callback is the only one that sends the garrison request; the second
                // callback does nothing.
                PluginSingleton<GuildMercenaryMgr>.Instance.Send_GuildMercenaryGarrison(_card.sId);
            },
            UnityEngineExtends.DoNothing);
        // The window closes right after the prompt opens, so the request does not depend on this
        // window.
        DoClose();
    }
}
