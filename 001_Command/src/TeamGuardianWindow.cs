/*
 * Shows the battle guardian's team buff for each of the four battle and three reserve cards.
 * OnShowGuardianTeambuff stores the team and opens the window only when GuardianMgr has a battle
 * guardian with data. OnOpen then fills each slot's TeamBuffGroup, or clears it when that card is
 * null.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamGuardianWindow : BaseWindowWrapper<TeamGuardianWindow> {

    #region Component
    UIButton btnClose;
    #endregion

    /// <summary>
    /// Set by OnShowGuardianTeambuff before opening; OnOpen reads recordBattle[0–3] and
    /// recordReserve[0–2].
    /// </summary>
    public CardTeamData teamData;
    private List<TeamBuffGroup> battleCardList = new List<TeamBuffGroup>();
    private List<TeamBuffGroup> reserveCardList = new List<TeamBuffGroup>();

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        EventDelegate.Set(btnClose.onClick, DoClose);
        for (int i = 0; i < 4; i++)
        {
            GameObject parent = uiPrefab.GetChildControl<Transform>("Teaminfor/TeamInfor" + (i + 1)).gameObject;
            TeamBuffGroup group = new TeamBuffGroup();
            group.OnInit(parent);
            battleCardList.Add(group);
        }
        for (int i = 0; i < 3; i++)
        {
            GameObject parent = uiPrefab.GetChildControl<Transform>("BenchTeamInfor/BenchTeamInfor" + (i + 1)).gameObject;
            TeamBuffGroup group = new TeamBuffGroup();
            group.OnInit(parent);
            reserveCardList.Add(group);
        }
    }

    /// <summary>
    /// The team is stored even when the guardian check fails and the window stays closed.
    /// </summary>
    public void OnShowGuardianTeambuff(CardTeamData _teamData)
    {
        teamData = _teamData;
        if (PluginSingleton<GuardianMgr>.Instance.battleGuardianInfo == null ||
            PluginSingleton<GuardianMgr>.Instance.battleGuardianInfo.data == null)
        {
            return;
        }
        DoOpen();
    }
    protected override void OnOpen()
    {
        base.OnOpen();
        for (int i = 0; i < battleCardList.Count; i++)
        {
            if (teamData.recordBattle[i] != null && PluginSingleton<GuardianMgr>.Instance.battleGuardianInfo != null
                && PluginSingleton<GuardianMgr>.Instance.battleGuardianInfo.data != null)
            {
                battleCardList[i].OnSetValue(teamData.recordBattle[i], i);
            }
            else
            {
                battleCardList[i].OnClearValue();
            }
        }

        for (int i = 0; i < reserveCardList.Count; i++)
        {
            if (teamData.recordReserve[i] != null && PluginSingleton<GuardianMgr>.Instance.battleGuardianInfo != null
                && PluginSingleton<GuardianMgr>.Instance.battleGuardianInfo.data != null)
            {
                // Reserve slots use buff indices 4–6, after the battle slots at 0–3, so indices
                // run 0–6 across the guardian's per-slot arrays.
                reserveCardList[i].OnSetValue(teamData.recordReserve[i], i + 4);
            }
            else
            {
                reserveCardList[i].OnClearValue();
            }
        }
    }

    /// <summary>
    /// Widgets for one slot: card icon, frame, buff text and card name; each slot starts with the
    /// lock text.
    /// </summary>
    class TeamBuffGroup
    {
        UISprite icon;
        UISprite quality;
        UILabelEx effect;
        UILabelEx name;
        public void OnInit(GameObject parent)
        {
            icon = parent.GetChildControl<UISprite>("Spt_Icon");
            quality = parent.GetChildControl<UISprite>("Spt_Frame");
            effect = parent.GetChildControl<UILabelEx>("Lbl_Effect");
            name = parent.GetChildControl<UILabelEx>("Lbl_Name");
            effect.text = GameMessage.GetLang("guardianbuffIsLock");
            name.text = string.Empty;
        }
        public void OnSetValue(CardInfo _cardInfo , int _index)
        {
            icon.SetSprite(_cardInfo.cardData.ID);
            // The name comes from the player's card list entry found by sId, while the icon comes
            // from the passed card's data.
            string N = PluginSingleton<CardListMgr>.Instance.GetPlayerCardInfo(_cardInfo.sId).cardData.Name;
            name.text = GameMessage.GetLang(N);
            RefGuardian data = PluginSingleton<GuardianMgr>.Instance.battleGuardianInfo.guardian;
            int tamelevel = PluginSingleton<GuardianMgr>.Instance.battleGuardianInfo.data.tameLevel;
            // Example: base 500, growth 100 and tame level 5 give 1000. The label then shows 1000
            // / 10000 = 0.1 in P2 format, i.e. 10.00 with a percent sign in the current culture's
            // style.
            int value = data.TeamBaseValue[_index]+ data.TeamGrowthValue[_index]* tamelevel;

            // Below the unlock grade the label shows its lock text; the name and icon are still
            // updated.
            if (tamelevel >= data.TeamBuffUnlockGrade[_index])
            {
                effect.text = GeneralDefine.GetPropName(data.TeamValueType[_index]) + ":" + (value / 10000f).ToString("P2");
            }
            else
            {
                effect.text = GameMessage.GetLang("guardianbuffIsLock");
            }
        }
        public void OnClearValue()
        {
            // Blanks the icon and frame and restores the lock text.
            icon.SetSprite(string.Empty);
            quality.SetSprite(string.Empty);
            effect.text = GameMessage.GetLang("guardianbuffIsLock");
            name.text = string.Empty;
        }
    }
}
