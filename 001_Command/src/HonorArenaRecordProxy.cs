/*
 * Each instance shows one honor arena battle record as a row: when it was fought, the score
 * change, win/lose and attack/defence icons, the opposing player group and a playback button.
 * SetGroupValue(null) hides the row, which lets the record window reuse surplus rows. The row's
 * GameObject is renamed from its save time so that an alphabetically sorted table puts newer
 * records first. Playback sends a review request whose answer is handled by
 * HonorArenaRecordWindow.
 */
using UnityEngine;
using c2g;
using core.ProtoEnum;

public class HonourRecordProxy : UIGroup
{
    #region variable

    /// <summary>
    /// Fight id of the bound record, or 0 once the row is cleared with null.
    /// </summary>
    long fightId;
    UIButton buttonView;
    UILabelEx recordTime;
    UILabelEx deltaScore;
    UISprite matchResult;
    UISprite matchType;
    UIPlayerGroup playerGroup = new UIPlayerGroup();

    ArenaRecordInfo record;

    #endregion

    #region init
    
    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);

        buttonView = _parent.GetChildControl<UIButton>("Btn_Playback");
        recordTime = _parent.GetChildControl<UILabelEx>("Lbl_WhenToFight");
        deltaScore = _parent.GetChildControl<UILabelEx>("Spt_State/Lbl_Grades");
        matchResult = _parent.GetChildControl<UISprite>("Spt_State/Spt_State");
        matchType = _parent.GetChildControl<UISprite>("Spt_Action");
        playerGroup.InitGroup(parent.GetChildControl<Transform>("Prefab_PlayerGroup").gameObject);
    }

    #endregion

    #region
    
    public void SetGroupValue(ArenaRecordInfo _record)
    {
        // sid and fightId are reset even for null, so a hidden row keeps no old ids in them.
        sid = _record == null ? 0 : _record.sideInfo.cid;
        fightId = _record == null ? 0 : _record.fightId;

        if (_record == null)
        {
            parent.SetActive(false);
            return;
        }

        record = _record;
        parent.SetActive(true);

        recordTime.text = TimeUtil.TimeStampToMaxDesc((int)_record.saveTime, PluginSingleton<VersionMgr>.Instance.Now);

        // In the final stage only active fights score, using fixed values from GeneralDefine; for
        // example, an active loss shows "+" + GloryArena_FinalLoseScore, and any defensive fight
        // shows "+0".
        if (Singleton<HonorArenaMgr>.Instance.isFinalState)
        {
            int score = 0;

            if (_record.fightType == FightType.FT_ACTIVE)
            {
                switch (_record.result)
                {
                    case FightResult.FR_WIN:
                        score = PluginSingleton<GeneralDefine>.Instance.GloryArena_FinalWinScore;
                        break;
                    case FightResult.FR_LOSE:
                        score = PluginSingleton<GeneralDefine>.Instance.GloryArena_FinalLoseScore;
                        break;
                    case FightResult.FR_DRAW:
                        score = PluginSingleton<GeneralDefine>.Instance.GloryArena_FinalDrawScore;
                        break;
                }
            }

            deltaScore.text = "+" + score;
        }
        else
        {
            // Otherwise the sign follows the result alone, with the magnitude taken from
            // Abs(scoreDelta); a win with 12 shows "+12", while a loss or a draw with -12 shows
            // "-12".
            bool top = _record.result == FightResult.FR_WIN;
            deltaScore.text = (top ? "+" : "-") + Mathf.Abs(_record.scoreDelta);
        }

        // Any result other than a win, including a draw, uses the lose icon.
        RefIcon.SetSprite(matchResult, _record.result == FightResult.FR_WIN ? "ArenaWin" : "ArenaLose");
        RefIcon.SetSprite(matchType, ((_record.fightType == FightType.FT_ACTIVE) ? "ArenaAtk" : "ArenaDef"));

        // A larger saveTime gives a smaller name; for example, saveTime 100 becomes
        // 999999999999900 and saveTime 200 becomes 999999999999800, which sorts first
        // alphabetically, putting newer records on top.
        parent.name = (1000000000000000 - _record.saveTime).ToString();

        EventDelegate.Set(buttonView.onClick, OnReviewClick);

        playerGroup.SetGroupValue(_record.sideInfo);
        // Clears the portrait click so tapping the opponent does nothing.
        playerGroup.groupButton.onClick.Clear();
    }

    void OnReviewClick()
    {
        Singleton<HonorArenaMgr>.Instance.SendReadGloryArenaFightReview(record.sideInfo.serverId, record.sideInfo.cid, fightId);
    }
    #endregion
}
