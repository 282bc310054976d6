/*
 * Lists the guild ranking held in GuildMgr.guildRankList, one row per guild. Rows are cloned from
 * a hidden template, kept in rankListView and reused on each open. Rows beyond the current list
 * length are hidden instead of destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildRankWindow : BaseWindowWrapper<GuildRankWindow>
{
	private UIButton buttonClose;

	private UITable listGrid;
	private UIPanel listPanel;

	private GameObject rankGroup;

	private List<RankGroup> rankListView = new List<RankGroup>();

	public class RankGroup : UIGroup
	{
		public long sid;
		
		private UILabelEx ranking;
		private UISprite sptRanking;
		private UISprite guildIcon;
		private UILabelEx guildName;
		private UILabelEx guildLevel;
		private UILabelEx memberCnt;

		private Guild guild;
		
		public override void InitGroup(GameObject _parent)
		{
			base.InitGroup(_parent);

			ranking = _parent.GetChildControl<UILabelEx>("Lbl_Ranking");
			sptRanking = _parent.GetChildControl<UISprite>("Lbl_Ranking/Spt_Ranking");
			guildIcon = _parent.GetChildControl<UISprite>("Spt_Icon");
			guildName = _parent.GetChildControl<UILabelEx>("Lbl_PlayerName");
			guildLevel = _parent.GetChildControl<UILabelEx>("Lbl_RankInfor");
			memberCnt = _parent.GetChildControl<UILabelEx>("Lbl_GuildMemNum");
		}

		/// <summary>
		/// Null hides and clears the row. Otherwise the row shows the guild's icon, name, level,
		/// and its score over the level's member cap.
		/// </summary>
		public void SetGroupValue(Guild _guild)
		{
           sid = _guild != null ? _guild.sid : 0;
           parent.SetActive(_guild != null);

			if (_guild == null)
			{
				ClearGroup();
				return;
			}
			guild = _guild;

			// Ranks 1 to 3 show only an icon picked from ArenaMgr.ArenaRankIcon by rank; lower
			// ranks show the rank text on the "ArenaRankBg" sprite.
			ranking.text = guild.rank <= 3 ? string.Empty : GeneralDefine.GetRankString(guild.rank);
			RefIcon.SetSprite(sptRanking, guild.rank <= 3 ? ArenaMgr.ArenaRankIcon[guild.rank] : "ArenaRankBg");
			RefIcon.SetGuildIcon((guildIcon), _guild.icon);
			guildName.text = guild.name;
			guildLevel.text = "Lv." + guild.guildLevel.Level;
			memberCnt.text = string.Format("{0}/{1}", _guild.score, guild.guildLevel.MaxMemberAmount);
		}
	}

	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();

		buttonClose = uiPrefab.GetChildControl<UIButton>("Btn_Return");

		EventDelegate.Add(buttonClose.onClick, OnReturn);

		rankListView.Clear();

		listPanel = uiPrefab.GetChildControl<UIPanel>("UISv_RankList/Panel");
		listGrid = uiPrefab.GetChildControl<UITable>("UISv_RankList/Panel/UIGrid");
		
		rankGroup = uiPrefab.GetChildControl<Transform>("Group_Rank").gameObject;

		rankGroup.SetActive(false);

		subUIPanels.Add(listPanel);
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();

	}

	protected override void OnOpen()
	{
		base.OnOpen();

		RefreshRank();
	}

	protected override void OnPreClose()
	{
		base.OnPreClose();
	}

	protected override void OnClose()
	{
		base.OnClose();
	}

	/// <summary>
	/// Grows the pool only when there are more guilds than rows, then fills row i from entry i.
	/// Example: 5 rows from an earlier open and 3 guilds now means rows 0 to 2 are refilled and
	/// rows 3 and 4 are hidden.
	/// </summary>
	private void RefreshRank()
	{
		for (int i = 0, s = PluginSingleton<GuildMgr>.Instance.guildRankList.Count; i < s; i++)
		{
			if (rankListView.Count <= i)
			{
				RankGroup group = new RankGroup();

				GameObject obj = NGUITools.AddChild(listGrid.gameObject, rankGroup);

				group.InitGroup(obj);

				rankListView.Add(group);
			}

			rankListView[i].SetGroupValue(PluginSingleton<GuildMgr>.Instance.guildRankList[i]);
		}

		for (int i = PluginSingleton<GuildMgr>.Instance.guildRankList.Count; i < rankListView.Count; i++)
		{
			// Passing null deactivates the row so it can be reused later.
			rankListView[i].SetGroupValue(null);
		}

		listGrid.Reposition();
	}
}
