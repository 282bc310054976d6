/*
 * Shows up to three sky-arena opponents and lets the player start a fight against one of them. At
 * init the window builds three ArenaOpponentGroup slots from the prefab children Spt_Opponent1 to
 * Spt_Opponent3 and hides them. While the window is open it listens for protocol (6, 113) and for
 * the return key. A successful defenders reply fills the slots from SkyArenaMgr.skyArenaDefenders,
 * and a failed reply closes the window. Pressing a slot's portrait shows that opponent's team
 * tooltip, and its challenge button sends the fight request.
 */
using core;
using UnityEngine;
using c2g;
using System.Collections.Generic;

public class SkyArenaSelectWindow : BaseWindowWrapper<SkyArenaSelectWindow>
{
    #region 界面控件对象

    /// <summary>
    /// One opponent slot. sid holds the opponent's cid, or 0 when the slot is empty, and is the id
    /// used by the challenge request and the team lookups.
    /// </summary>
    public class ArenaOpponentGroup : UIGroup
    {
        public long sid;
        public UIButton buttonChallenge;
        public UILabelEx arenaLevel;
        public UISprite sptArenaLevel;
            
        public UIPlayerGroup playerGroup = new UIPlayerGroup();

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);
            buttonChallenge = _parent.GetChildControl<UIButton>("Btn_Challenge");
            arenaLevel = _parent.GetChildControl<UILabelEx>("Lbl_Grade");
            sptArenaLevel = _parent.GetChildControl<UISprite>("Lbl_Grade/Spt_Bg");
            playerGroup.InitGroup(_parent.GetChildControl<Transform>("Prefab_PlayerGroup").gameObject);
        }

        /// <summary>
        /// A null player hides and clears the slot. Otherwise the grade text and icon are read from
        /// the ArenaMgr tables indexed by grade, and the player group shows the score. Pressing the
        /// portrait shows the team tips and releasing it hides them; the portrait's onClick list is
        /// emptied first so a click does nothing else.
        /// </summary>
        public void SetGroupValue(TJArenaDefender.data _player)
        {
            sid = _player != null ? _player.cid : 0;
            parent.SetActive(_player != null);
            if (_player == null)
            {
                ClearGroup();
                return;
            }

            ArenaInfo info = new ArenaInfo();
            info.SetData(_player);

            parent.SetActive(true);
            arenaLevel.text = ArenaMgr.ArenaGradeLabel[_player.grade];
            RefIcon.SetSprite(sptArenaLevel, ArenaMgr.ArenaGradeIcon[_player.grade]);
            EventDelegate.Add(buttonChallenge.onClick, OnChanllenge);

            playerGroup.SetGroupValue(info);
            playerGroup.SetScore(_player.score.ToString());
            playerGroup.groupButton.onClick.Clear();
            EventDelegate.Add(playerGroup.groupButton.onPress, ViewOpponentTeam);
            EventDelegate.Add(playerGroup.groupButton.onRelease, HideTeamTips);
        }

        /// <summary>
        /// A fight is refused with a modal notice only when status is 0 and no fights remain. A
        /// true result from CheckEquipLimit also stops it. Otherwise the request is sent for this
        /// slot's sid and the window closes.
        /// </summary>
        void OnChanllenge()
        {
            if (Singleton<SkyArenaMgr>.Instance.skyArenaData.status == 0 &&
                Singleton<SkyArenaMgr>.Instance.skyArenaData.remain <= 0)
            {
                GameMessage.ShowSystemNotice(GameMessage.GetLang("TodaySkyArenaFightNumUseOut"), MessageWindowType.Modal);
                return;
            }

            if (PluginSingleton<ItemMgr>.Instance.CheckEquipLimit(true)) return;

            Singleton<SkyArenaMgr>.Instance.SendBeginSkyArenaFight(sid);
            BaseWindowWrapper<SkyArenaSelectWindow>.Close();
        }

        protected override void ClearGroup()
        {
            base.ClearGroup();
        }

        void ViewOpponentTeam()
        {
            // Both the team and the arena info must already be cached for the tooltip to show at
            // once.
            CardTeamData cardTeamData = Singleton<OtherPlayerMgr>.Instance.GetCardTeamData(playerGroup.playerInfo.serverId, sid, TeamType.ArenaTeam, false);
            ArenaInfo arenaInfo = Singleton<OtherPlayerMgr>.Instance.GetArenaInfo(playerGroup.playerInfo.serverId, sid);

            if (cardTeamData != null && arenaInfo != null)
            {   
                Singleton<TeamToolTips>.Instance.ShowTeamTips(playerGroup.parent, UIWidget.Pivot.Top, cardTeamData, arenaInfo, false);
            }
            else
            {
                // When either is missing, the server is queried and this method is queued as a
                // one-shot GetPlayerInfoCall callback, so it runs again once the reply arrives.
                Singleton<OtherPlayerMgr>.Instance.Send_QueryOtherPlayerInfo(playerGroup.playerInfo.serverId, sid, TeamType.ArenaTeam);
                EventDelegate.Add(Singleton<OtherPlayerMgr>.Instance.GetPlayerInfoCall, ViewOpponentTeam, true);
            }
        }

        void HideTeamTips()
        {
            Singleton<TeamToolTips>.Instance.HideToolTips();
            // Removing the pending callback on release means a reply that arrives after the press
            // has ended does not pop up the tips.
            EventDelegate.Remove(Singleton<OtherPlayerMgr>.Instance.GetPlayerInfoCall, ViewOpponentTeam);
        }
    }

    #endregion

    #region 数据定义

    /// <summary>
    /// The list starts with three null entries, so the init loop, which runs to Count, creates
    /// exactly three slots.
    /// </summary>
    List<ArenaOpponentGroup> opponentList = new List<ArenaOpponentGroup>(new ArenaOpponentGroup[3]);

    #endregion

    #region 界面操作

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        for (int j = 0; j != opponentList.Count; ++j)
        {
            // For j from 0 to 2 this gives Spt_Opponent1, Spt_Opponent2 and Spt_Opponent3.
            string name = string.Format("Spt_Opponent{0}", j+1);
            Transform opponentGroup = uiPrefab.GetChildControl<Transform>(name);
            opponentList[j] = new ArenaOpponentGroup();
            opponentList[j].InitGroup(opponentGroup.gameObject);
            opponentList[j].SetGroupValue(null);
        }
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        // The handler is registered only while the window is open, and OnPreClose unregisters the
        // same handler.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(6, 113, OnGetSkyArenaDefenders, false);
        EventDelegate.Add(Launch.OnClickReturn, DoClose);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 113, OnGetSkyArenaDefenders);
        EventDelegate.Remove(Launch.OnClickReturn, DoClose);
    }

    #endregion

    #region 协议相关

    void RefreshUI()
    {
        // The loop is bounded by both counts. Slots beyond the number of defenders are not touched
        // and keep their earlier state, which is hidden after init.
        for (int i = 0; i < Singleton<SkyArenaMgr>.Instance.skyArenaDefenders.Count && i < opponentList.Count; ++i)
        {
            opponentList[i].SetGroupValue(Singleton<SkyArenaMgr>.Instance.skyArenaDefenders[i]);
        }
    }

    void OnGetSkyArenaDefenders(CrystalNetClient.NetworkPacket _msg)
    {
        S_GetTJArenaDefenders.data data = _msg.GetPacketData<S_GetTJArenaDefenders.data>();
        // Any result other than OK closes the window without refreshing it.
        if (data.ret != core.ProtoEnum.GeneralErrorResult.GenerealEr_OK)
        {
            BaseWindowWrapper<SkyArenaSelectWindow>.Close();
            return;
        }
        RefreshUI();
    }

    #endregion
}
