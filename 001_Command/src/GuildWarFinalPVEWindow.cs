/*
 * Shows the player's score, rank and buff for a guild final battlefield, and lets them start the
 * PVE fight once a wait timer runs out. OpenGuildFinalPVEWindow stores type before opening.
 * OnPreOpen then queries GuildFinalMgr for battlefield and challenge info. RefreshWnd draws from
 * GuildWarFinalWindow's battlefieldInfo, both on open and on each successful battlefield reply.
 * RefreshTime runs every frame to gate the fight button, and BeginFight sends the request with the
 * stored type.
 */
using UnityEngine;

using c2g;
using System;
using core;
using CrystalNetClient;
using ProtoEnum = core.ProtoEnum;

[CustomWindow("GuildWarFinalPVEWindow")]
public class GuildWarFinalPVEWindow : BaseWindowWrapper<GuildWarFinalPVEWindow>
{
	UIButton btnClose;
	UILabelEx score;
	UILabelEx rank;
	UILabelEx skillDesc;
	UILabelEx levelIntro;
	UILabelEx levelName;
	
	UIButton	changeTeam;
	UITeamDataGroup teamView = new UITeamDataGroup();
	UITexture	avatar;
	/// <summary>
	/// Current boss model preview; RefreshWnd replaces it and OnClose destroys it.
	/// </summary>
	ModelPreview	preview;
	UIButton	btnFight;
	UILabelEx fightContent;
	/// <summary>
	/// Set by OpenGuildFinalPVEWindow. A value of 1 picks the multi level ID and any other value
	/// the single one; it is passed unchanged to Send_BeginGuildFinalFight.
	/// </summary>
	int type;
	
	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();
		
		btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
		EventDelegate.Add(btnClose.onClick, OnReturn);
		
		score = uiPrefab.GetChildControl<UILabelEx>("Container_Info/Lbl_Score");
		rank = uiPrefab.GetChildControl<UILabelEx>("Container_Info/Lbl_Rank");
		
		skillDesc = uiPrefab.GetChildControl<UILabelEx>("Container_Info/Lbl_Buff");
		levelIntro = uiPrefab.GetChildControl<UILabelEx>("Container_Info/Lbl_Rule");
		levelName = uiPrefab.GetChildControl<UILabelEx>("Lbl_Title");
		
		teamView.InitGroup(uiPrefab.GetChildControl<Transform>("Container_Team").gameObject);
		
		changeTeam = uiPrefab.GetChildControl<UIButton>("Container_Team/Btn_Exange");
		EventDelegate.Add(changeTeam.onClick,DefaultOpen.OpenArenaTeamWindow);
		avatar = uiPrefab.GetChildControl<UITexture>("Spt_BossAvater");
		
		btnFight = uiPrefab.GetChildControl<UIButton>("Btn_Fight");
		EventDelegate.Add(btnFight.onClick, BeginFight);
		fightContent = uiPrefab.GetChildControl<UILabelEx>("Btn_Fight/Lbl_Content");
	}
	
	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 81, S0a51_BattlefieldInfo, false);
		EventDelegate.Add(WindowManager.Instance.onUpdate, RefreshTime);
		
		// Reads the match type from GuildWarFinalWindow's instance, so that window's matchTeamInfo
		// must already be set when this one opens.
		PluginSingleton<GuildFinalMgr>.Instance.Send_QueryBattlefieldInfo(BaseWindowWrapper<GuildWarFinalWindow>.instance.matchTeamInfo.matchType);
		PluginSingleton<GuildFinalMgr>.Instance.Send_QueryChallengeInfo();
		EventDelegate.Add(Launch.OnClickReturn,OnReturn);
	}
	
	protected override void OnOpen()
	{
		base.OnOpen();
		
		RefreshWnd();
	}
	
	protected override void OnPreClose()
	{
		base.OnPreClose();
		
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 81, S0a51_BattlefieldInfo);
		EventDelegate.Remove(WindowManager.Instance.onUpdate, RefreshTime);
		EventDelegate.Remove(Launch.OnClickReturn,OnReturn);
	}
	
	protected override void OnClose()
	{
		base.OnClose();
		ModelPreviewManager.Instance.DestroyModelPreview(preview,avatar.gameObject,avatar);
	}
	
	void RefreshWnd()
	{
		var battle = BaseWindowWrapper<GuildWarFinalWindow>.instance.battlefieldInfo;
		
		// Looks for the player's own entry; if none exists, the score and rank labels keep their
		// previous text.
		var rankList = battle.GetAllRank();
		for(int i = 0; i < rankList.Count; i++)
		{
			var obj = rankList[i];
			if(obj.isSelf)
			{
				score.text = obj.score.ToString();
				rank.text = obj.ranking.ToString();
				break;
			}
		}
		
		GuildBattleInfo currentGuild = null;
		if(battle.attackGuild.guildId == PluginSingleton<GuildMgr>.Instance.longGuildId)
			currentGuild = battle.attackGuild;
		else if(battle.defendGuild.guildId == PluginSingleton<GuildMgr>.Instance.longGuildId)
			currentGuild = battle.defendGuild;
		
		// A level above 0 shows the PVP skill description at that level; 0 or below shows the
		// no-skill text.
		int count = currentGuild.GetPVPCountLevel();
		skillDesc.text = count > 0 ? RefSkillInfo.GetRefSkillInfo(PluginSingleton<GeneralDefine>.Instance.GuildFinalPVPSkillID).GetSkillDesc(count) : GameMessage.GetLang("GuildFinal_NoneSkill");
		
		teamView.SetGroupValue(PluginSingleton<CardTeamMgr>.Instance.arenaTeam);
		
		int levelID = type == 1 ? PluginSingleton<GeneralDefine>.Instance.GuildFinalMultiLevelID : PluginSingleton<GeneralDefine>.Instance.GuildFinalSingleLevelID;
		RefLevel data = RefLevel.GetRefLevel(levelID);
		if(data != null)
		{
			levelIntro.text = data.GetIntro();
			levelName.text = data.GetName();
			// Only the level's first monster is shown as the boss avatar.
			if(data.Monsters.Count > 0)
			{
				RefCard card = RefCard.GetCardData(data.Monsters[0]);
				// The previous preview is destroyed first, because RefreshWnd runs again on every
				// battlefield reply and only one preview should exist.
				ModelPreviewManager.Instance.DestroyModelPreview(preview,avatar.gameObject,avatar);
				preview = null;
				preview = ModelPreviewManager.Instance.CreateModelPreview(card,avatar,null,false);
				if(preview != null)
				{
					UIEventListener.Get(avatar.gameObject).onClick = preview.ClickAvatar;
					UIEventListener.Get(avatar.gameObject).onDrag = preview.DragAvatar;
				}
			}
		}
	}
	
	/// <summary>
	/// Counts seconds left until pveExpireTime using the local clock. While the value is positive,
	/// the label shows it to two decimals (12.3456 shows as "12.35") and the button stays disabled.
	/// At zero or below, the label gets the open text key and the button is enabled.
	/// </summary>
	void RefreshTime()
	{
		double second = PluginSingleton<GuildFinalMgr>.Instance.pveExpireTime.Subtract(DateTime.Now).TotalSeconds;
		if(second <= 0)
		{
			fightContent.text = "$Win_GuildLevelPrepare_Open";
			btnFight.isEnabled = true;
		}
		else
		{
			fightContent.text = second.ToString("F2");
			btnFight.isEnabled = false;
		}
	}
	
	/// <summary>
	/// Checks the timer again itself, so the request goes out only after pveExpireTime has passed,
	/// whatever the button state.
	/// </summary>
	void BeginFight()
	{
		double second = PluginSingleton<GuildFinalMgr>.Instance.pveExpireTime.Subtract(DateTime.Now).TotalSeconds;
		if(second <= 0)
		{
			Singleton<CombatMgr>.Instance.Send_BeginGuildFinalFight(type);		
		}
	}
	
	void S0a51_BattlefieldInfo(NetworkPacket _msg)
	{
		S_GuildFinals_BattlefieldInfo.data data = _msg.GetPacketData<S_GuildFinals_BattlefieldInfo.data>();
		if (data.res == ProtoEnum.GeneralErrorResult.OK)
		{
			RefreshWnd();
		}
	}
	
	/// <summary>
	/// Stores type before opening, because RefreshWnd in OnOpen and BeginFight both read it.
	/// </summary>
	public void OpenGuildFinalPVEWindow(int _type)
	{
		type = _type;
		WindowManager.Instance.OpenAndRecordAllOpen<GuildWarFinalPVEWindow>(this);
	}
}
