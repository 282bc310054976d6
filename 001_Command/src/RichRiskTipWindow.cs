/*
 * Shows a popup describing a rich-risk map node, with separate sections for reward, end-of-map
 * reward, arena opponent, random-event buffs, lucky dice, teleport and shop nodes. All sections
 * are bound and hidden in OnInitUIControlLogic. Each Open…Tip method fills and activates one
 * section and then calls DoOpen. OnClose hides every section again, so the next opening shows only
 * the section it turns on. The end-reward and event sections keep pools of rows cloned from hidden
 * templates and reuse them across openings.
 */
using core;
using System.Collections.Generic;

using UnityEngine;

public class RichRiskTipWindow : BaseWindowWrapper<RichRiskTipWindow>
{
    // reward node
    GameObject rewardGo;
    UILabelEx rewardName;
    UILabelEx rewardDesc;
    UISprite rewardBuild;
    UISprite rewardIcon;

    // end map reward node
    GameObject endGo;
    UIPanel endPanel;
    UIScrollView endScroll;
    UIGrid endGrid;
    GameObject endPrefab;
    /// <summary>
    /// Pool of end-reward item rows cloned from endPrefab, which only grows.
    /// </summary>
    List<ItemGroup> endList = new List<ItemGroup>();

    // arena node
    GameObject heroGo;
    UILabelEx winReward;

    /// <summary>
    /// The team view is bound to the whole Team section, and the player view to its
    /// Container_PlayerInfo child.
    /// </summary>
    UITeamViewGroup teamView = new UITeamViewGroup();
    UIPlayerGroup playerView = new UIPlayerGroup();

    // random event node
    GameObject eventGo;
    UISprite eventBg;
    UIGrid eventGrid;
    GameObject eventPrefab;
    /// <summary>
    /// Pool of buff rows cloned from eventPrefab, which only grows.
    /// </summary>
    List<EventGroup> eventList = new List<EventGroup>();

    // dice node
    GameObject luckyDice;

    // teleport node
    GameObject teleportGo;

    // shop node
    GameObject shopGo;
    UILabelEx ShopName;
    UILabelEx ShopDesc;
    UISprite ShopBuild;
    UISprite ShopIcon;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        rewardGo = uiPrefab.GetChildControl<Transform>("Reward").gameObject;
        rewardGo.SetActive(false);
        rewardName = uiPrefab.GetChildControl<UILabelEx>("Reward/Lbl_Name");
        rewardDesc = uiPrefab.GetChildControl<UILabelEx>("Reward/Lbl_Desc");
        rewardIcon = uiPrefab.GetChildControl<UISprite>("Reward/Prefab_Reward/Spt_Icon");
        rewardBuild = uiPrefab.GetChildControl<UISprite>("Reward/Prefab_Reward/Spt_Build");

        endGo = uiPrefab.GetChildControl<Transform>("EndReward").gameObject;
        endGo.SetActive(false);
        endPanel = uiPrefab.GetChildControl<UIPanel>("EndReward/UISv_Reward/Panel");
        endScroll = uiPrefab.GetChildControl<UIScrollView>("EndReward/UISv_Reward/Panel");
        endGrid = uiPrefab.GetChildControl<UIGrid>("EndReward/UISv_Reward/Panel/UIGrid");
        endList.Clear();
        endPrefab = uiPrefab.GetChildControl<Transform>("EndReward/UISv_Reward/Prefab_Reward").gameObject;
        // The template is hidden, so only its clones under the grid ever appear.
        endPrefab.SetActive(false);

        heroGo = uiPrefab.GetChildControl<Transform>("Team").gameObject;
        heroGo.SetActive(false);
        winReward = uiPrefab.GetChildControl<UILabelEx>("Team/Lbl_Reward");
        teamView.InitGroup(heroGo);
        playerView.InitGroup(uiPrefab.GetChildControl<Transform>("Team/Container_PlayerInfo").gameObject);

        eventGo = uiPrefab.GetChildControl<Transform>("Things").gameObject;
        eventGo.SetActive(false);
        eventBg = uiPrefab.GetChildControl<UISprite>("Things/Container_Bg/Spt_LeftBg");
        eventGrid = uiPrefab.GetChildControl<UIGrid>("Things/Table");
        eventPrefab = uiPrefab.GetChildControl<Transform>("Things/Prefab_Reward").gameObject;
        eventPrefab.SetActive(false);
        eventList.Clear();

        luckyDice = uiPrefab.GetChildControl<Transform>("LuckyDice").gameObject;
        luckyDice.SetActive(false);

        teleportGo = uiPrefab.GetChildControl<Transform>("Transfer").gameObject;
        teleportGo.SetActive(false);

        shopGo = uiPrefab.GetChildControl<Transform>("Shop").gameObject;
        ShopName = uiPrefab.GetChildControl<UILabelEx>("Shop/Lbl_Name");
        ShopDesc = uiPrefab.GetChildControl<UILabelEx>("Shop/Lbl_Desc");
        // These lookups go to paths under "Shop", so the shop tip sets the sprites in its own
        // section.
        ShopIcon = uiPrefab.GetChildControl<UISprite>("Shop/Prefab_Reward/Spt_Icon");
        ShopBuild = uiPrefab.GetChildControl<UISprite>("Shop/Prefab_Reward/Spt_Build");
        shopGo.SetActive(false);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
    }

    protected override void OnClose()
    {
        base.OnClose();

        rewardGo.SetActive(false);
        endGo.SetActive(false);
        heroGo.SetActive(false);
        eventGo.SetActive(false);
        teleportGo.SetActive(false);
        shopGo.SetActive(false);
        luckyDice.SetActive(false);
    }

    public void OpenRewardTip(RefRichRiskEvent _event)
    {
        rewardName.text = GameMessage.GetLang(_event.EventName);
        rewardDesc.text = GameMessage.GetLang(_event.EventDesc);
        // Both sprites are set from icon names carried on the event record.
        RefIcon.SetSprite(rewardBuild, _event.BuildIcon);
        RefIcon.SetSprite(rewardIcon, _event.EventIcon);
        rewardGo.SetActive(true);

        DoOpen();
    }

    public void OpenEndTip(RefRichRiskReward _reward)
    {
        for (int i = 0; i < _reward.PrizeList.Count; i++)
        {
            if (i >= endList.Count)
            {
                var group = new ItemGroup();
                group.InitGroup(NGUITools.AddChild(endGrid.gameObject, endPrefab));
                endList.Add(group);
            }

            // Each slot's item is built with the maximum amount, and then its count text is
            // replaced by the range: min 2 and max 5 show "2~5", while min and max both 3 show
            // "3". PrizeMinList and PrizeMaxList are read with the same index as PrizeList.
            var reward = new RewardStruct(RefUniformItem.GetRef(_reward.PrizeList[i]), _reward.PrizeMaxList[i]);
            endList[i].SetGroupValue(reward);
            endList[i].UseItemTips(UIWidget.Pivot.Top);

            var min = _reward.PrizeMinList[i];
            var max = _reward.PrizeMaxList[i];
            endList[i].SetCount(min == max ? min.ToString() : string.Format("{0}~{1}", min, max));
        }
        // Pooled rows beyond this reward's prize count are hidden rather than destroyed.
        for (int i = _reward.PrizeList.Count; i < endList.Count; i++)
        {
            endList[i].parent.SetActive(false);
        }
        endGo.SetActive(true);
        // The grid is flagged for re-layout after its section is active and its rows are set.
        endGrid.repositionNow = true;

        DoOpen();
    }

    public void OpenHeroTip(ArenaInfo _playerInfo, CardTeamData _teamData, int _reward)
    {
        playerView.SetGroupValue(_playerInfo);
        // The score label shows the localized FightPower text immediately followed by the team's
        // power number.
        playerView.SetScore(GameMessage.GetLang("FightPower") + _teamData.GetTeamPower());
        teamView.SetGroupValue(_teamData);
        winReward.text = _reward.ToString();
        heroGo.SetActive(true);

        DoOpen();
    }

    public void OpenEventTip(RefRichRiskEvent _event)
    {
        for (int i = 0; i < _event.BuffId.Count; i++)
        {
            if (i >= eventList.Count)
            {
                var group = new EventGroup();
                group.InitGroup(NGUITools.AddChild(eventGrid.gameObject, eventPrefab));
                eventList.Add(group);
            }

            // Each buff id is resolved through RefRichRiskBuff.GetNodeBuff before it fills its
            // row.
            eventList[i].SetGroupValue(RefRichRiskBuff.GetNodeBuff(_event.BuffId[i]));
        }
        for (int i = _event.BuffId.Count; i < eventList.Count; i++)
        {
            eventList[i].parent.SetActive(false);
        }
        // Background height grows with the buff count: cell height times count times the grid's
        // vertical scale, plus 120. For example, cell height 80, 3 buffs and scale 1 give 240 +
        // 120 = 360.
        eventBg.height = (int)(eventGrid.cellHeight * _event.BuffId.Count * eventGrid.transform.localScale.y) + 120;

        eventGrid.repositionNow = true;
        eventGo.SetActive(true);

        DoOpen();
    }

    /// <summary>
    /// The teleport and lucky-dice sections set no data and are only activated.
    /// </summary>
    public void OpenTeleportTip()
    {
        teleportGo.SetActive(true);

        DoOpen();
    }

    /// <summary>
    /// RichRiskShopWindow.OpenShop calls this method when the requested shop node is not the
    /// player's current node.
    /// </summary>
    public void OpenShopTip(RefRichRiskEvent _event)
    {
        ShopName.text = GameMessage.GetLang(_event.EventName);
        ShopDesc.text = GameMessage.GetLang(_event.EventDesc);
        RefIcon.SetSprite(ShopBuild, _event.BuildIcon);
        RefIcon.SetSprite(ShopIcon, _event.EventIcon);
        shopGo.SetActive(true);

        DoOpen();
    }

    public void OpenLuckyDiceTip()
    {
        luckyDice.SetActive(true);

        DoOpen();
    }
}
