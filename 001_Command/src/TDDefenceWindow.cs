/*
 * Edits the four-slot card team that garrisons one tower of a guild TD mine. OpenWindow stores the
 * mine, the team data and a one-based tower number. OnPreOpen registers card and garrison protocol
 * handlers and collects the card ids used by the mine's other towers, and OnOpen fills the
 * scrolling card list and the slots. Clicking a list card toggles it into or out of a slot through
 * SetBattleView, which keeps teamData.recordBattle and the slot views in step. Closing or saving
 * checks for changes, requires slot 0 to be filled, and sends the garrison request when the user
 * confirms.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using c2g;
using core;
using CrystalNetClient;
using ProtoEnum = core.ProtoEnum;

public class TDDefenceWindow : BaseWindowWrapper<TDDefenceWindow>
{
    UIButtonEx saveTeam;
    UILabelEx lblLevelCondition;
    UILabelEx lblPointIdx, lblPointDesc;                // info
    /// <summary>
    /// One-based: OpenWindow stores the caller's index plus one, so 0 becomes 1 and is shown as
    /// TD1.
    /// </summary>
    int tower;
    TDMineInfo mineInfo;

    WrapCardListViewer<UITDTeamGroup> cardListView = new WrapCardListViewer<UITDTeamGroup>();
    /// <summary>
    /// Per-slot arrays indexed 0 to 3; a null entry in battleListView means an empty slot, and slot
    /// 0 is the one CloseHandle and ConfirmSaveTeam require.
    /// </summary>
    Transform[] battlePosition = new Transform[4];
    UITeamCardGroup[] battleListView = new UITeamCardGroup[4];
    UILabelEx[] unlockBattle = new UILabelEx[4];
    public CardTeamData teamData = new CardTeamData();
    /// <summary>
    /// Ids of cards already placed in the mine's other tower teams, rebuilt on each open and read
    /// by PredicateTeamCard.
    /// </summary>
    List<long> cards = new List<long>();

    #region 基础
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        UIButtonEx closeBtn = uiPrefab.GetChildControl<UIButtonEx>("Btn_Close");
        saveTeam = uiPrefab.GetChildControl<UIButtonEx>("Btn_SaveTeam");
        lblLevelCondition = uiPrefab.gameObject.GetChildControl<UILabelEx>("Lbl_Explain");
        lblLevelCondition.text = GameMessage.GetLang("$Win_TDTeam_Tip", PluginSingleton<GeneralDefine>.Instance.TD_MineGarrison_CardLv ); 
        lblPointIdx = uiPrefab.gameObject.GetChildControl<UILabelEx>("Spt_Point/Lbl_Num");
        lblPointDesc = uiPrefab.gameObject.GetChildControl<UILabelEx>("Spt_Point/Lbl_T");

        EventDelegate.Set(closeBtn.onClick, CloseHandle);
        EventDelegate.Set(saveTeam.onClick, OnSaveTeamBtnClick);

        // Each slot's label shows the opening level from RefTeamexp for positions 1 to 4;
        // RefreshTeam hides these labels again.
        for (int i=0; i<4; i++)
        {
            string name = string.Format("Team/TeamInfor{0}", i + 1);
            battlePosition[i] = uiPrefab.GetChildControl<Transform>(name);
            name = string.Format("Team/TeamInfor{0}/Lbl_OpenLevel", i + 1);
            unlockBattle[i] = uiPrefab.GetChildControl<UILabelEx>(name);
            unlockBattle[i].text = GameMessage.GetLang("OpenPositionLevel", RefTeamexp.GetOpenBattleLevel(i + 1));
        }

        cardListView.Init(uiPrefab.GetChildControl<UIPanel>("UISv_CardList/Panel"));
        cardListView.ItemClickEvent = AddCardToTeam;
        cardListView.ItemWrapEnterEvent = EnterListView;
        cardListView.ItemWrapOutEvent = OutListView;
        cardListView.Sort = CardInfo.CompareCard;  // 排序


        subUIPanels.Add(cardListView.cardListPanel);
        subUIPanels.Add(uiPrefab.GetChildControl<UIPanel>("TeamPanel"));
    }

    protected override void OnPreOpen()
    {
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort)CrystalNetDefine.ProtocolType.CARDS, (ushort)CardModuleCommand.S_CardInfo,
            OnGetCardInfoResult);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort)CrystalNetDefine.ProtocolType.CARDS, (ushort)CardModuleCommand.S_DelCard, OnDeleteCardResult);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort)CrystalNetDefine.ProtocolType.CARDS, (ushort)CardModuleCommand.S2C_AddCard, OnAddCard);

        EventDelegate.Add(Launch.OnClickReturn, CloseHandle);

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort)PT_Major.GUILD_TD, 
            (ushort)Guild_FightTDCommand.S_GuildTD_MineGarrsion, S1215_GuildTD_MineGarrsion);

        base.OnPreOpen();

        cards.Clear();
        if (mineInfo != null)
        {
            // tower - 1 passes back the same index that was given to OpenWindow. Without a mine,
            // this step does not set the list predicate.
            cards.AddRange(PluginSingleton<GuildTDMgr>.Instance.GetOtherTDDefenceTeam( mineInfo, tower-1));
            cardListView.Predicate = PredicateTeamCard;
        }
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort)CrystalNetDefine.ProtocolType.CARDS, (ushort)CardModuleCommand.S_CardInfo, OnGetCardInfoResult);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort)CrystalNetDefine.ProtocolType.CARDS, (ushort)CardModuleCommand.S2C_AddCard, OnAddCard);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort)CrystalNetDefine.ProtocolType.CARDS, (ushort)CardModuleCommand.S_DelCard, OnDeleteCardResult);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort)PT_Major.GUILD_TD, 
            (ushort)Guild_FightTDCommand.S_GuildTD_MineGarrsion, S1215_GuildTD_MineGarrsion);

        EventDelegate.Remove(Launch.OnClickReturn, CloseHandle);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        cardListView.RefreshListView();
        RefreshWnd();
    }

    protected override void OnClose()
    {
        base.OnClose();
    }
    #endregion

    public void OpenWindow( TDMineInfo _mineInfo, int _tower, CardTeamData _teamData)
    {
        mineInfo = _mineInfo;
        teamData = _teamData; 
        // GetOtherTDDefenceTeam receives tower - 1, while the labels and the garrison request use
        // tower itself.
        tower = _tower + 1;
        DoOpen();
    }

    #region Help Method
    void RefreshTeam()
    {
        // Redraws every slot from teamData and hides all four opening-level labels, so no slot is
        // shown as locked in this window.
        for (int i = 0; i != 4; i++)
        {
            CardInfo card = teamData.recordBattle[i];
            SetBattleView(i, card);
            unlockBattle[i].gameObject.SetActive(false);
        }
    }


    void SetBattleView(int _index, CardInfo _card, UITeamCardGroup _group = null)
    {
        // teamData is written before the view, so the saved team matches what the slots show.
        teamData.recordBattle[_index] = _card;
        UITeamCardGroup cardGroup = battleListView[_index];

        if (_card != null)
        {
            // An existing slot view is reused with new values; otherwise a card object is taken
            // from CardPoolManager for the slot's game object.
            if (cardGroup == null)
            {
                cardGroup = new UITeamCardGroup();
                cardGroup.InitGroup(Singleton<CardPoolManager>.Instance.RequireCard(battlePosition[_index].gameObject, true));
            }

            if (_group != null)
            {
                _group.SetCheckSprite("SelectIcon");
            }

            cardGroup.SetCardGroupValue(_card);
            // Clicking a filled slot empties it through the null branch of this same method.
            cardGroup.SetOnClickCall(() =>
            {
                SetBattleView(_index, null);
            
            });
        }
        else
        {
            if (cardGroup != null)
            {
                 // Emptying a slot clears the list item's check mark, returns the pooled object
                 // and drops the view, so the next card placed in this slot gets a new one.
                 cardListView.SetCheckSprite(cardGroup.card, string.Empty);
                Singleton<CardPoolManager>.Instance.Recycle(cardGroup.parent);
                cardGroup.SetCardGroupValue(null);
                cardGroup = null;
            }
        }
        
        battleListView[_index] = cardGroup;

        // 刷新队伍颜色
        CheckTeamMembers();
    }

    void CheckTeamMembers()
    {
        // Only the items the wrap grid currently holds are recoloured, from FirstItemIndex up to
        // but not including LastItemIndex.
        for (int i = cardListView.wrapGrid.FirstItemIndex; i < cardListView.wrapGrid.LastItemIndex; ++i)
        {    //寻找队伍中的卡片 查看数量是否超出
            UITDTeamGroup cardItem = cardListView.wrapCardList[i]; 
            cardListView.wrapCardList[i].SetSameCardColor(CheckSameMembers(cardItem.card));
        }
    }

    bool IsExistTeamBySid(int _sid)
    {
        return teamData.IsExistTeamBySid(_sid);
    }

    //检测是否出战
    bool CheckSameMembers(CardInfo _card)
    {
        return ((_card == null)) ? false : teamData.CheckSameMembers(_card);    
    }

    /// <summary>
    /// 检测是否有相同卡片
    /// </summary>
    bool IsExistTeamByRefID(CardInfo _card)
    {
        return _card != null && teamData.IsExistTeamByRefID( _card.cardData.ID );
    }
    #endregion

    #region Event

    void AddCardToTeam(UITDTeamGroup _cardGroup, CardInfo _card, int _index)
    {
        // A card that is already in a slot, matched by sid, is taken out instead, so a second
        // click undoes the first.
        for (int i = 0; i != PluginSingleton<PlayerInforMgr>.Instance.GetTotalBattleNumber(); i++)
        {
            if (battleListView[i] != null && battleListView[i].sid == _card.sId)
            {
                SetBattleView(i, null);
                return;
            }
        }

        // Refuses a second copy of the same card type, matched by cardData ID rather than by sid.
        if (IsExistTeamByRefID(_card))
        {
            GameMessage.ShowMessage("WaringSameCard");
            return;
        }

        // Fills the lowest free slot: with slots 0 and 2 taken, the card goes to slot 1.
        for (int i = 0; i != 4; i++)
        {
            if (battleListView[i] == null)
            {
                SetBattleView(i, _card, _cardGroup);
                return;
            }
        }

        //如果队伍满员就弹出警告
        for (int i = 0; i != 4; i++)
        {
            // All four slots are full, so each one shakes for half a second as the warning.
            iTween.ShakePosition(battlePosition[i].gameObject, iTween.Hash("amount", new Vector3(0.02f, 0.025f, 0), "time", 0.5f));
        }
    }

    void OutListView(UITDTeamGroup _group, CardInfo _card, int _index)
    {

    }

    void EnterListView(UITDTeamGroup _group, CardInfo _card, int _index)
    {
        // A list item entering view sends W2W_ShowTeamCardDetailInfo for its object, unless its
        // card is already in the team.
        if ( !teamData.IsExistTeamBySid(_card.sId))
        {
            WinMsg.SendMsg(WinMsgType.W2W_ShowTeamCardDetailInfo, _group.parent);
        }
    }
    #endregion

    #region MessageHandler
    void OnDeleteCardResult(NetworkPacket _msg)
    {
        c2g.S_DelCard.data value = _msg.GetPacketData<c2g.S_DelCard.data>();
        if (value.success)
        {
            cardListView.RefreshListView();
        }
    }

    // 队伍信息
    void S1215_GuildTD_MineGarrsion(NetworkPacket _msg)
    {
        c2g.S_GuildTD_MineGarrsion.data value = _msg.GetPacketData<c2g.S_GuildTD_MineGarrsion.data>();
        // On failure, the result enum's name is passed as the message key.
        if (value.result != ProtoEnum.GeneralErrorResult.success)
        {
            GameMessage.ShowMessage(value.result.ToString());
        }
    }

    void OnAddCard(NetworkPacket _msg)
    {
        cardListView.RefreshListView();
    }

    void OnGetCardInfoResult(NetworkPacket _msg)
    {
        // Refreshes the changed card in the list, and redraws the slots only when that card is in
        // the team.
        c2g.S_CardInfo.data value = _msg.GetPacketData<c2g.S_CardInfo.data>();
        long sid = value.card.sId;
        CardInfo updatedCard = PluginSingleton<CardListMgr>.Instance.GetPlayerCardInfo(sid);

        cardListView.RefreshCardView(updatedCard);

        if (teamData.IsExistTeamBySid(sid))
        {
            RefreshTeam();
        }
    }

    bool PredicateTeamCard( CardInfo _card )
    {
        // Returns true when the card is below TD_MineGarrison_CardLv or its id is in cards; with a
        // threshold of 30, a level 29 card returns true.
        bool condition1 = _card.level < PluginSingleton<GeneralDefine>.Instance.TD_MineGarrison_CardLv;
        bool isCardInOther = cards.Contains(_card.sId);
        return condition1 || isCardInOther;
    }
    #endregion


    /// <summary>
    /// For example, tower 3 gives "TD3".
    /// </summary>
    string GetTDTowerIdxString( int _tower ) { return string.Format("TD{0}", _tower); }

    void RefreshWnd()
    {
        lblPointIdx.text = GetTDTowerIdxString(tower);
        lblPointDesc.text = GameMessage.GetLang("$Win_TDMapView_Point", tower);

        RefreshTeam();
    }

    #region UI照应执行
    void CloseHandle()
    {
        if (teamData == null)
        {
            return;
        }

        bool isChangedItem = teamData.CheckTeamChanged();           //  有没有改动 
        
        if (isChangedItem)
        {
            // With changes but slot 0 empty, only a warning is shown and the window stays open.
            // With slot 0 filled, the prompt's right button saves and its left button discards.
            if (teamData.recordBattle[0] == null)
            {
                SystemPromptWindow.instance.OpenAndShowTooltip(GameMessage.GetLang("MustHaveTeamLeader"), null, null, false);
            }
            else
            {
                // SystemPromptWindow takes the right callback first, so confirm goes on the right
                // button and cancel on the left.
                SystemPromptWindow.instance.OpenAndShowTooltip(GameMessage.GetLang("IsSaveTeamChangeInfo"),
                ConfirmSaveTeam, CancelSaveTeam, false);
            }
        }
        else
        {
            OnReturn();
        }
    }

    void OnSaveTeamBtnClick()
    {
        if (teamData != null)
        {
            // An unchanged team closes at once; otherwise slot 0 must be filled before
            // teamData.SaveTeamMembers is given the close, confirm and cancel callbacks.
            if (!teamData.CheckTeamChanged())
            {
                OnReturn();
                return;
            }

            if (teamData.recordBattle[0] == null)
            {
                SystemPromptWindow.instance.OpenAndShowTooltip(GameMessage.GetLang("MustHaveTeamLeader"), null, null, false);
            }
            else
            {
                teamData.SaveTeamMembers(OnReturn, ConfirmSaveTeam, CancelSaveTeam);
            }
        }
        else
        {
            Debug.Log("取错TteamData...");
        }
    }

    void ConfirmSaveTeam()
    {
        // Sends the garrison request only when there is a mine, team data and a filled slot 0,
        // then closes without waiting for the S1215 reply.
        if (mineInfo == null)
            return;

        if (teamData == null)
            return; 

        if (teamData.recordBattle[0] == null)
            return; 

        PluginSingleton<GuildTDMgr>.Instance.Send_C1215_GuildTD_MineGarrsion(mineInfo.ownerInfo.cid, tower, mineInfo.mineId, teamData.GetBattle() );

        OnReturn();
    }

    void CancelSaveTeam()
    {
        // Drops the edits through ResetTeamRecord before closing.
        teamData.ResetTeamRecord();
        OnReturn();
    }
    #endregion
}
