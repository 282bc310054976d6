/*
 * Shows the top three statue entries of one statue type, together with the player's remaining
 * daily votes. Each entry has name labels, a vote count, and either a guild icon or a 3D card
 * model the player can click and drag. PreThreeRankProxy.Init builds three PreThreeRankSingle
 * views from the Top1 to Top3 children and must run before SetData. SetData fills the views, shows
 * the remaining votes and registers handlers for daily-value and vote replies; these stay
 * registered until Clear removes them and destroys the models. A vote click goes to RankDataMgr,
 * and the vote reply raises the matching view's count.
 */
using c2g;
using core;
using System.Collections.Generic;
using UnityEngine;

public class PreThreeRankProxy
{
    public GameObject gameObject;

    /// <summary>
    /// Fixed at three slots, matching the three Top children found in Init.
    /// </summary>
    PreThreeRankSingle[] proxyList = new PreThreeRankSingle[3];
    UILabel lblRemain;

    DTStatueType type;

    public PreThreeRankProxy()
    {
        
    }

    public void Init(GameObject _go)
    {
        gameObject = _go;

        proxyList[0] = new PreThreeRankSingle(this.gameObject.GetChildControl<Transform>("Panel/Top1").gameObject);
        proxyList[1] = new PreThreeRankSingle(this.gameObject.GetChildControl<Transform>("Panel/Top2").gameObject);
        proxyList[2] = new PreThreeRankSingle(this.gameObject.GetChildControl<Transform>("Panel/Top3").gameObject);
    
        lblRemain = this.gameObject.GetChildControl<UILabel>("Lbl_Remain");
    }

    public void SetData(List<DTStatueInfo.data> _list, DTStatueType _type)
    {
        type = _type;

        // Fills one slot per entry, up to three.
        for (int i = 0; i < Mathf.Min(_list.Count, proxyList.Length); i++)
        {
            if (i > _list.Count - 1)
            {
                proxyList[i].SetData(null, type);
            }
            else
            {
                proxyList[i].SetData(_list[i], type);
            }
        }

        // Slots with no entry get null, which hides them; two entries hide only the third slot.
        for (int i = _list.Count; i < proxyList.Length; i++)
        {
            proxyList[i].SetData(null, type);
        }

        // Remaining votes are the VIP maximum minus the votes used today; a maximum of 5 with 2
        // used shows "3/5" after the localized title.
        lblRemain.text = RefLanguage.GetLang("$Win_GuildGuildWoshipInfo_TimesTitle") + (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.vipLevel.StatueVoteMaxCount - PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.DRV_STATUE_VOTE_COUNT)) + "/" + PluginSingleton<PlayerInforMgr>.Instance.playerInfo.vipLevel.StatueVoteMaxCount;

        RefreshButtonState();

        // Registered on every SetData call; Clear unregisters both.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x4, 0x2, RefreshDailyValue);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x17, 0x17, S1717_VoteStatue);

    }

    public void Clear()
    {
        for (int i = 0; i < proxyList.Length; i++)
        {
            proxyList[i].ClearModel(); 
        }

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x4, 0x2, RefreshDailyValue);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x17, 0x17, S1717_VoteStatue);
    }

    #region net
    void S1717_VoteStatue(CrystalNetClient.NetworkPacket _packet)
    {
        var _data = _packet.GetPacketData<S_VoteStatue.data>();

        if (_data.eResult == core.ProtoEnum.VoteStatueResult.VSR_OK)
        {
            // Replies for another statue type are ignored; within this type, every view whose
            // entry has the voted iSlot gets the raised count.
            if ((int)type != _data.eStatueType) return;

            for (int i = 0; i < proxyList.Length; i++)
            {
                PreThreeRankSingle _proxy = proxyList[i];

                if (_proxy.info == null) continue;

                if (_proxy.info.iSlot == _data.iSlot)
                {
                    _proxy.PraiseSuccessHandle();
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// Runs on the daily-value packet, so the counter and the buttons follow the updated count of
    /// used votes.
    /// </summary>
    void RefreshDailyValue(CrystalNetClient.NetworkPacket _packet)
    {
        lblRemain.text = RefLanguage.GetLang("$Win_GuildGuildWoshipInfo_TimesTitle") + (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.vipLevel.StatueVoteMaxCount - PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.DRV_STATUE_VOTE_COUNT)) + "/" + PluginSingleton<PlayerInforMgr>.Instance.playerInfo.vipLevel.StatueVoteMaxCount;

        RefreshButtonState();
    }

    void RefreshButtonState()
    {
        for (int i = 0; i < proxyList.Length; i++)
        {
            proxyList[i].RefreshButtonState();
        }
    }
}

/// <summary>
/// One of the three top views. It caches its child controls and the entry it shows, which the
/// button handlers use.
/// </summary>
public class PreThreeRankSingle
{
    public GameObject gameObject;

    DTStatueType type;

    UILabel lblGuildName;
    UILabel lblServerName;
    UILabel lblPlayerName;
    UILabel lblBattlePower;
    UILabel lblPraiseNum;
    UIButton btnPraise;
    UIButton btnComment;
    UISprite sptGuildBg;

    ModelPreview preview;

    UITexture avatar;

    GameObject avatarControl;

    public core.DTStatueInfo.data info;

    public PreThreeRankSingle(GameObject _go)
    {
        gameObject = _go;

        lblGuildName = _go.GetChildControl<UILabel>("Lbl_Guild");
        lblServerName = _go.GetChildControl<UILabel>("Lbl_Server");
        lblPlayerName = _go.GetChildControl<UILabel>("Lbl_Name");
        lblBattlePower = _go.GetChildControl<UILabel>("Lbl_Dps");
        lblPraiseNum = _go.GetChildControl<UILabel>("Lbl_Num");
        btnPraise = _go.GetChildControl<UIButton>("Btn_Praise");
        btnComment = _go.GetChildControl<UIButton>("Btn_Comment");
        avatar = _go.GetChildControl<UITexture>("avatar");
        avatarControl = _go.GetChildControl<Transform>("avatar").gameObject;
        sptGuildBg = _go.GetChildControl<UISprite>("Spt_GuildBg");

        EventDelegate.Set(btnPraise.onClick, OnPraiseClick);
        EventDelegate.Set(btnComment.onClick, OnCommentClick);
    }

    public void SetData(DTStatueInfo.data _info, DTStatueType _type)
    {
        // A null entry hides the view and keeps the previous info and type.
        if (_info == null)
        {
            gameObject.SetActive(false);
            return;
        }

        type = _type;
        info = _info;

        gameObject.SetActive(true);

        lblGuildName.text = info.guildName;
        // The guild label is hidden when there is no guild name.
        lblGuildName.gameObject.SetActive(!string.IsNullOrEmpty(info.guildName));
        lblServerName.text = Singleton<LoginMgr>.Instance.GetServerName(info.serverId);
        lblPraiseNum.text = RefLanguage.GetLang("VoteNum") + info.voteNum;
        // The battle power and player name labels are optional in the view layout and are set only
        // when found.
        if (lblBattlePower != null)
        {
            lblBattlePower.text = RefLanguage.GetLang("$Win_CardTips_Power") + info.fightPower;
        }

        if (lblPlayerName != null)
        {
            lblPlayerName.text = info.playerName;
        }

        // Without an avatar texture, neither the guild icon nor the model is set.
        if (avatar == null)
        {
            return;
        }

        // Guild-first statues show a guild icon, chosen by leaderCard, in the background sprite
        // instead of a model.
        if (_type == DTStatueType.DST_GUILD_FIRST)
        {
            RefIcon.SetGuildExIcon(sptGuildBg, _info.leaderCard);
        }
        else
        {
            if (_info.leaderCard == 0)
            {
                Debug.LogError("找不到队长卡，用临时卡牌展示");
            }
            // A zero leaderCard falls back to the default honor room card id, after the error log
            // above.
            int _cardId = _info.leaderCard == 0 ? PluginSingleton<GeneralDefine>.Instance.HonorRoomDefaultCardId : _info.leaderCard;
            RefCard _card = RefCard.GetCardData(_cardId);
            // An unknown card returns here, before the current preview is touched.
            if (_card == null) return;


            // The old preview is destroyed before a new one is made, so each view holds one model
            // at a time.
            ModelPreviewManager.Instance.DestroyModelPreview(preview, avatar.gameObject, avatar);
            preview = null;
            preview = ModelPreviewManager.Instance.CreateModelPreview(_card, avatar, null);
            if (preview != null)
            {
                // Clicks and drags on the avatar object are passed to the preview.
                UIEventListener.Get(avatarControl).onClick = preview.ClickAvatar;
                UIEventListener.Get(avatarControl).onDrag = preview.DragAvatar;
            }
        }
    }

    public void RefreshButtonState()
    {
        // Praise is enabled only while the remaining votes stay above zero, the same figure the
        // remaining-vote label shows.
        btnPraise.isEnabled = (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.vipLevel.StatueVoteMaxCount - PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.DRV_STATUE_VOTE_COUNT)) > 0;
    }

    public void PraiseSuccessHandle()
    {
        // Shows one more vote than the stored count; info.voteNum itself is not changed.
        lblPraiseNum.text = RefLanguage.GetLang("VoteNum")+(info.voteNum + 1);
    }

    public void ClearModel()
    {
        if (this.avatar == null) return;
        ModelPreviewManager.Instance.DestroyModelPreview(preview, avatar.gameObject, avatar);
    }

    #region button event
    void OnPraiseClick()
    {
        Singleton<RankDataMgr>.Instance.Send_VoteStatue(type, info.iSlot);
    }

    void OnCommentClick()
    {
        // Guild-first statues pass the guild name to the window; other types pass the player name.
        CommentWindow.instance.OpenWindow(type, info.iSlot, (type == DTStatueType.DST_GUILD_FIRST) ? info.guildName : info.playerName);
    }

    #endregion
}
