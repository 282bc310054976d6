/*
 * Edits the ladder arena teams held in LadderArenaMgr.ladderTeamList, one team at a time, chosen
 * by teamIndex. Each team has up to four battle slots and three reserve slots, drawn as pooled
 * card views. Clicking a card in the scrolling list adds it to the team, or removes it if it is
 * already placed; clicking a placed card removes it. Every slot change writes straight into the
 * team's recordBattle/recordReserve arrays, then redraws the fate lights and the list's grey and
 * fate marks. Closing needs a battle-slot-0 card in each of the first three teams; after that the
 * window returns, asks whether to save, or saves directly.
 */
using System;
using CrystalNetClient;
using UnityEngine;
using Object = UnityEngine.Object;

public class TeamArenaTeamWindow : BaseWindowWrapper<TeamArenaTeamWindow>
{
    private UIButton btnClose;
    private UIButton btnLeft;
    private UIButton btnRight;
    private UIButton saveTeam;

    private UILabelEx lblIndex;
    private UILabelEx lblExplain;

    private CardTeamData teamData;
    private int teamIndex;

    /// <summary>
    /// Battle slot i uses three parallel arrays: battlePosition[i] is the parent for the card view,
    /// battleListView[i] holds the placed view, and battleFateList[i] holds its fate lights. A null
    /// battleListView entry is what AddCardToTeam treats as a free slot.
    /// </summary>
    private Transform[] battlePosition = new Transform[4];
    private UITeamCardGroup[] battleListView = new UITeamCardGroup[4];
    private UIFateLightGroup[] battleFateList = new UIFateLightGroup[4];

    /// <summary>
    /// The three reserve slots use the same parallel layout. buffListView is separate: it holds the
    /// team-wide HP, ATK and DEF bonus labels, not one label per slot.
    /// </summary>
    private Transform[] reservePosition = new Transform[3];
    private UITeamCardGroup[] reserveListView = new UITeamCardGroup[3];
    private UILabelEx[] buffListView = new UILabelEx[3];
    private UIFateLightGroup[] reserveFateList = new UIFateLightGroup[3];

    private WrapCardListViewer<UILadderCardGroup> cardListView = new WrapCardListViewer<UILadderCardGroup>(); 

    #region 重载

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        // Prefab child names are numbered from 1 (FateGroup1 to FateGroup4) while the array
        // indices start at 0, hence i + 1.
        for (int i = 0; i < 4; i++)
        {
            battleFateList[i] = new UIFateLightGroup();
            var path = string.Format("Prafab_Temp1/Container_Team/FateGroup{0}", i + 1);
            battleFateList[i].InitGroup(uiPrefab.GetChildControl<Transform>(path).gameObject);
            path = string.Format("Prafab_Temp1/Container_Team/Spt_TeamMember{0}", i + 1);
            battlePosition[i] = uiPrefab.GetChildControl<Transform>(path);
        }

        for (int i = 0; i < 3; i++)
        {
            reserveFateList[i] = new UIFateLightGroup();
            var path = string.Format("Prafab_Temp1/Container_Friend/Lbl_Buff{0}", i + 1);
            buffListView[i] = uiPrefab.GetChildControl<UILabelEx>(path);
            path = string.Format("Prafab_Temp1/Container_Friend/Spt_ReserveMember{0}", i + 1);
            reservePosition[i] = uiPrefab.GetChildControl<Transform>(path);
        }

        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        // Close uses CloseHandle's default warning, so unsaved changes bring up a save prompt. The
        // enter-fight button below passes false and saves without asking.
        EventDelegate.Set(btnClose.onClick, delegate
        {
            CloseHandle();
        });

        btnLeft = uiPrefab.GetChildControl<UIButton>("Btn_Left");
        EventDelegate.Add(btnLeft.onClick, ChangeLeft);

        btnRight = uiPrefab.GetChildControl<UIButton>("Btn_Right");
        EventDelegate.Add(btnRight.onClick, ChangeRight);

        saveTeam = uiPrefab.GetChildControl<UIButton>("Btn_EnterFight");
        EventDelegate.Add(saveTeam.onClick, delegate
        {
            CloseHandle(false);
        });

        lblIndex = uiPrefab.GetChildControl<UILabelEx>("Spt_Point/Lbl_T");
        lblExplain = uiPrefab.GetChildControl<UILabelEx>("Lbl_Explain");

        cardListView.Init(uiPrefab.GetChildControl<UIPanel>("UISv_CardList/Panel"));
        subUIPanels.Add(cardListView.cardListPanel);

        // The list reports clicks to AddCardToTeam and recycled items to EnterListView. Its
        // ordering and filtering are delegated to CompareCard and PredicateCard.
        cardListView.viewCardType = OwnCardType.AngelRefreshCards;
        cardListView.ItemClickEvent = AddCardToTeam;
        cardListView.ItemWrapEnterEvent = EnterListView;
        cardListView.ItemWrapOutEvent = OutListView;
        cardListView.Sort = CompareCard;
        cardListView.Predicate = PredicateCard;
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        // Every open starts on the first team.
        teamIndex = 0;
        RefreshTeamListView();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    #endregion

    /// <summary>
    /// The leader check runs before the change check, so the window stays open until each of the
    /// first three teams has a battle-slot-0 card, even if nothing was edited. After that: no
    /// change returns at once; otherwise the player is prompted, or the team list is saved directly
    /// when _warning is false.
    /// </summary>
    private void CloseHandle(bool _warning = true)
    {
        var hadChanged = false;
        for (int i = 0; i < PluginSingleton<LadderArenaMgr>.Instance.ladderTeamList.Length; i++)
        {
            if (PluginSingleton<LadderArenaMgr>.Instance.ladderTeamList[i].CheckTeamChanged())
            {
                hadChanged = true;
                break;
            }
        }

        // Indices 0 to 2 are fixed here, so this needs at least three teams in ladderTeamList.
        if (null == PluginSingleton<LadderArenaMgr>.Instance.ladderTeamList[0].recordBattle[0] ||
            null == PluginSingleton<LadderArenaMgr>.Instance.ladderTeamList[1].recordBattle[0] ||
            null == PluginSingleton<LadderArenaMgr>.Instance.ladderTeamList[2].recordBattle[0])
        {
            GameMessage.ShowSystemNotice(GameMessage.GetLang("MustHave3TeamLeader"), MessageWindowType.ErrorTip);
            return;
        }

        if (false == hadChanged)
        {
            OnReturn();
        }
        else
        {
            if (_warning)
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("IsSaveTeamChangeInfo"), ConfirmTeamMembers, CancelTeamMembers, false);
            else
                ConfirmTeamMembers();
        }
    }

    /// <summary>
    /// The save request is sent and the window returns at once, without waiting for the server's
    /// reply.
    /// </summary>
    protected virtual void ConfirmTeamMembers()
    {
        PluginSingleton<LadderArenaMgr>.Instance.Send_SaveLadderTeamList();
        OnReturn();
    }

    /// <summary>
    /// Edits go straight into the team data, so resetting every team's record is the only way to
    /// discard them.
    /// </summary>
    protected virtual void CancelTeamMembers()
    {
        for (int i = 0; i < PluginSingleton<LadderArenaMgr>.Instance.ladderTeamList.Length; i++)
        {
            PluginSingleton<LadderArenaMgr>.Instance.ladderTeamList[i].ResetTeamRecord();
        }
        OnReturn();
    }

    /// <summary>
    /// There is no bounds check here. RefreshTeamListView hides the arrow at either end, which
    /// keeps teamIndex inside the list.
    /// </summary>
    private void ChangeLeft()
    {
        teamIndex--;

        RefreshTeamListView();
    }

    private void ChangeRight()
    {
        teamIndex++;

        RefreshTeamListView();
    }

    /// <summary>
    /// Slots below GetTotalBattleNumber are filled from recordBattle. The remaining slots up to 4
    /// go through SetBattleView(i, null), which also writes null into recordBattle. Example: with a
    /// battle number of 2, slots 0 and 1 are shown, and slots 2 and 3 are emptied in the data as
    /// well. The reserve slots follow the same rule with GetTotalLittleFriend.
    /// </summary>
    private void RefreshTeamListView()
    {
        lblExplain.text = GameMessage.GetLang("$Win_TDTeam_Tip", PluginSingleton<GeneralDefine>.Instance.LadderArenaLimitLevel);
        teamData = PluginSingleton<LadderArenaMgr>.Instance.ladderTeamList[teamIndex];
        lblIndex.text = GameMessage.GetLang("TeamGroups", teamIndex + 1);

        var battleNumber = PluginSingleton<PlayerInforMgr>.Instance.GetTotalBattleNumber();
        for (int i = 0; i != battleNumber; i++)
        {
            var card = teamData.recordBattle[i];
            SetBattleView(i, card);
        }

        for (int i = battleNumber; i < 4; i++)
        {
            SetBattleView(i, null);
        }

        var lowerNumber = PluginSingleton<PlayerInforMgr>.Instance.GetTotalLittleFriend();
        for (int i = 0; i != lowerNumber; i++)
        {
            var card = teamData.recordReserve[i];
            SetReserveView(i, card);
        }

        for (int i = lowerNumber; i < 3; i++)
        {
            SetReserveView(i, null);
        }

        cardListView.RefreshListView();

        // With three teams, the left arrow is hidden at index 0 and the right arrow at index 2.
        btnLeft.gameObject.SetActive(teamIndex > 0);
        btnRight.gameObject.SetActive(teamIndex < PluginSingleton<LadderArenaMgr>.Instance.ladderTeamList.Length - 1);
    }

    /// <summary>
    /// The card is written into the team first, so FreshFateView and CheckTeamMembers see the new
    /// state. For a card, the existing view is reused or a new one is taken from CardPoolManager
    /// under the slot. The source list item gets SelectIcon, and clicking the placed view calls
    /// back here with null. For null, the list mark is cleared, the view goes back to the pool, and
    /// the slot reference is dropped.
    /// </summary>
    private void SetBattleView(int _index, CardInfo _card, UILadderCardGroup _group = null)
    {
        teamData.recordBattle[_index] = _card;
        FreshFateView(_group);
        var cardGroup = battleListView[_index];
        if (_card != null)
        {
            if (cardGroup == null)
            {
                cardGroup = new UITeamCardGroup();
                cardGroup.InitGroup(Singleton<CardPoolManager>.Instance.RequireCard(battlePosition[_index].gameObject, true));
            }
            if (null != _group)
                _group.SetCheckSprite("SelectIcon");
            cardGroup.SetCardGroupValue(_card);
            cardGroup.SetTeamType(teamData.type);
            cardGroup.SetOnClickCall(delegate
            {
                SetBattleView(_index, null);
            });
        }
        else
        {
            if (cardGroup != null)
            {
                // This must come before the recycle and the reset on the next lines, because it
                // reads cardGroup.card to find the list item.
                cardListView.SetCheckSprite(cardGroup.card, string.Empty);
                Singleton<CardPoolManager>.Instance.Recycle(cardGroup.parent);
                cardGroup.SetCardGroupValue(null);
                cardGroup = null;
            }
        }

        battleListView[_index] = cardGroup;
        CheckTeamMembers();
    }

    /// <summary>
    /// This works like SetBattleView. It also rewrites the three bonus labels from the updated
    /// team; "F0" rounds to no decimals, so an HP bonus of 152.6 shows as 153.
    /// </summary>
    private void SetReserveView(int _index, CardInfo _card, UILadderCardGroup _group = null)
    {
        teamData.recordReserve[_index] = _card;
        FreshFateView(_group);
        buffListView[0].text = GameMessage.GetLang("Life") + " " + teamData.AdditionHP().ToString("F0");
        buffListView[1].text = GameMessage.GetLang("Attack1") + " " + teamData.AdditionATK().ToString("F0");
        buffListView[2].text = GameMessage.GetLang("Defend") + " " + teamData.AdditionDEF().ToString("F0");
        var cardGroup = reserveListView[_index];
        if (_card != null)
        {
            if (cardGroup == null)
            {
                cardGroup = new UITeamCardGroup();
                cardGroup.InitGroup(Singleton<CardPoolManager>.Instance.RequireCard(reservePosition[_index].gameObject, true));
            }
            if (null != _group)
                _group.SetCheckSprite("SelectIcon");
            cardGroup.SetCardGroupValue(_card);
            cardGroup.SetTeamType(teamData.type);
            cardGroup.SetOnClickCall(delegate
            {
                SetReserveView(_index, null);
            });
        }
        else
        {
            if (cardGroup != null)
            {
                cardListView.SetCheckSprite(cardGroup.card, string.Empty);
                Singleton<CardPoolManager>.Instance.Recycle(cardGroup.parent);
                cardGroup.SetCardGroupValue();
                cardGroup = null;
            }
        }

        reserveListView[_index] = cardGroup;
        CheckTeamMembers();
    }

    /// <summary>
    /// Every one of the seven fate groups is refreshed, even slots beyond the unlocked counts. Each
    /// group gets the same _addCard.
    /// </summary>
    private void FreshFateView(UILadderCardGroup _addCard)
    {
        for (int i = 0; i != 4; i++)
        {
            CardInfo card = teamData.recordBattle[i];
            battleFateList[i].SetCardGroupValue(card, _addCard, teamData);
        }

        for (int i = 0; i != 3; i++)
        {
            CardInfo card = teamData.recordReserve[i];
            reserveFateList[i].SetCardGroupValue(card, _addCard, teamData);
        }
    }


    /// <summary>
    /// Only items currently built by the wrap grid are updated, from FirstItemIndex up to
    /// LastItemIndex exclusive. Items scrolled in later get the same marks from EnterListView.
    /// </summary>
    private void CheckTeamMembers()
    {
        for (int i = cardListView.wrapGrid.FirstItemIndex; i < cardListView.wrapGrid.LastItemIndex; i++)
        {
            var item = cardListView.wrapCardList[i];
            item.portraitSprite.color = teamData.CheckSameMembers(item.card) ? Color.gray : Color.white;
            item.toggleFate.value = teamData.CheckWillOpenFate(item.card);
        }
    }

    /// <summary>
    /// This acts as a toggle. Every team's unlocked battle slots, then reserve slots, are searched
    /// by sId. The first match removes the card and ends the method. In the current team the
    /// removal goes through the view setters; in another team the slot is nulled directly and this
    /// list item's mark is cleared. Only a card that is not placed anywhere is added. It goes to
    /// the first empty battle slot, then the first empty reserve slot; if all are full, the
    /// unlocked slots shake.
    /// </summary>
    private void AddCardToTeam(UILadderCardGroup _cardGroup, CardInfo _card, int _index)
    {
        for (int i = 0; i < PluginSingleton<LadderArenaMgr>.Instance.ladderTeamList.Length; i++)
        {
            var team = PluginSingleton<LadderArenaMgr>.Instance.ladderTeamList[i];
            for (int j = 0; j != PluginSingleton<PlayerInforMgr>.Instance.GetTotalBattleNumber(); j++)
            {
                if (null != team.recordBattle[j] && team.recordBattle[j].sId == _card.sId)
                {
                    if (teamIndex == i)
                    {
                        SetBattleView(j, null);
                    }
                    else
                    {
                        team.recordBattle[j] = null;
                        _cardGroup.SetCheckSprite();
                        CheckTeamMembers();
                    }
                    return;
                }
            }

            var sum = PluginSingleton<PlayerInforMgr>.Instance.GetTotalLittleFriend();
            for (int j = 0; j != sum; j++)
            {
                if (null != team.recordReserve[j] && team.recordReserve[j].sId == _card.sId)
                {
                    if (teamIndex == i)
                    {
                        SetReserveView(j, null);
                    }
                    else
                    {
                        team.recordReserve[j] = null;
                        _cardGroup.SetCheckSprite();
                        CheckTeamMembers();
                    }
                    return;
                }
            }
        }

        // The current team is checked by cardData.ID rather than sId. When this reports a match,
        // the card is refused with WaringSameCard.
        if (teamData.IsExistTeamByRefID(_card.cardData.ID))
        {
            GameMessage.ShowMessage("WaringSameCard");
            return;
        }

        for (int i = 0; i != PluginSingleton<PlayerInforMgr>.Instance.GetTotalBattleNumber(); i++)
        {
            if (battleListView[i] == null)
            {
                SetBattleView(i, _card, _cardGroup);
                return;
            }
        }

        for (int i = 0, sum = PluginSingleton<PlayerInforMgr>.Instance.GetTotalLittleFriend(); i != sum; i++)
        {
            if (reserveListView[i] == null)
            {
                SetReserveView(i, _card, _cardGroup);
                return;
            }
        }

        // The shake lasts 0.5 seconds, and it only moves the slots the player has unlocked.
        for (int i = 0; i != PluginSingleton<PlayerInforMgr>.Instance.GetTotalBattleNumber(); i++)
        {
            iTween.ShakePosition(battlePosition[i].gameObject, iTween.Hash("amount", new Vector3(0.02f, 0.025f, 0.0f), "time", 0.5f));
        }

        for (int i = 0, sum = PluginSingleton<PlayerInforMgr>.Instance.GetTotalLittleFriend(); i != sum; i++)
        {
            iTween.ShakePosition(reservePosition[i].gameObject, iTween.Hash("amount", new Vector3(0.02f, 0.025f, 0.0f), "time", 0.5f));
        }
    }

    private void OutListView(UILadderCardGroup _group, CardInfo _card, int _index)
    {
    }

    /// <summary>
    /// This sets the same grey and fate marks as CheckTeamMembers, for one item as it scrolls into
    /// view.
    /// </summary>
    private void EnterListView(UILadderCardGroup _group, CardInfo _card, int _index)
    {
        _group.portraitSprite.color = teamData.CheckSameMembers(_card) ? Color.gray : Color.white;
        _group.toggleFate.value = teamData.CheckWillOpenFate(_card);
    }

    /// <summary>
    /// FreeCardInfo cards come first, ordered by ascending ID. Other cards are ordered by a string
    /// key built from quality, star level, level and ID. Subtracting each from int.MaxValue
    /// reverses the order, so higher values sort first. Example: quality 5 gives 2147483642 and
    /// quality 3 gives 2147483644; "…42" is less than "…44", so the quality-5 card comes first.
    /// Both numbers have ten digits, so the segments line up when compared.
    /// </summary>
    private int CompareCard(CardInfo x, CardInfo y)
    {
        if (x is FreeCardInfo && y is FreeCardInfo)
        {
            return x.cardData.ID.CompareTo(y.cardData.ID);
        }
        else if (x is FreeCardInfo)
        {
            return -1;
        }
        else if (y is FreeCardInfo)
        {
            return 1;
        }
        else
        {
            var str1 = (int.MaxValue - x.quality).ToString("D2") + (int.MaxValue - x.starLevel).ToString("D2") + (int.MaxValue - x.level).ToString("D4") + (int.MaxValue - x.cardData.ID).ToString("D8");
            var str2 = (int.MaxValue - y.quality).ToString("D2") + (int.MaxValue - y.starLevel).ToString("D2") + (int.MaxValue - y.level).ToString("D4") + (int.MaxValue - y.cardData.ID).ToString("D8");
            return str1.CompareTo(str2);
        }
    }

    /// <summary>
    /// This is true for cards below LadderArenaLimitLevel, the same limit that is quoted in
    /// lblExplain.
    /// </summary>
    private bool PredicateCard(CardInfo obj)
    {
        return obj.level < PluginSingleton<GeneralDefine>.Instance.LadderArenaLimitLevel;
    }
    
}
