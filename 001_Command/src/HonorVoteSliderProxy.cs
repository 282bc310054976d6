/*
 * Runs one currency row of the honor arena vote: a slider picks an amount and a button invests it
 * in a player. SetData resets the labels, slider and cost. OnSliderChange turns the slider
 * position into a cost, colours it against the player's money or crystal and enables voting only
 * for a non-zero cost. OnVoteClick checks the currency and sends the invest request. SetData must
 * run before a vote click, because OnVoteClick reads voteInfo.
 */
using UnityEngine;

public class HonorVoteSliderProxy
{
	private UILabel lblMaxCost;

	private UILabel lblCurCost;

	private UILabel lblRewardGet;

	private UIButton btnVote;

	private UISlider slider;

	private HonorArenaVoteInfo voteInfo;

	private ArenaOpponentInfo playerInfo;

	/// <summary>
	/// Last cost worked out from the slider. It is reset to 0 by SetData and spent by OnVoteClick.
	/// </summary>
	private int curCost;

	public HonorVoteSliderProxy(GameObject go)
	{
		lblMaxCost = go.GetChildControl<UILabel>("Slider_Num/Lbl_Max");
		lblCurCost = go.GetChildControl<UILabel>("Hope/Lbl_Vote");
		lblRewardGet = go.GetChildControl<UILabel>("Hope/Lbl_Hope");
		btnVote = go.GetChildControl<UIButton>("Btn_Vote");
		slider = go.GetChildControl<UISlider>("Slider_Num");
		EventDelegate.Set(slider.onChange, OnSliderChange);
		EventDelegate.Set(btnVote.onClick, OnVoteClick);
	}

	public void SetData(HonorArenaVoteInfo _voteInfo, ArenaOpponentInfo _playerInfo)
	{
		voteInfo = _voteInfo;
		playerInfo = _playerInfo;
		lblMaxCost.text = voteInfo.maxCost.ToString();
		lblCurCost.text = "0";
		lblRewardGet.text = "0 ~ " + voteInfo.rewardGetMax;
		slider.value = 0f;
		curCost = 0;
	}

	private void OnSliderChange()
	{
		if (voteInfo != null)
		{
			// Snaps to whole steps of ratio, rounding down. Example: maxCost 1000, ratio 100,
			// slider 0.37 gives 370 / 100 = 3.7, then 3 * 100 = 300.
			curCost = Mathf.RoundToInt((int)(slider.value * (float)voteInfo.maxCost / (float)voteInfo.ratio) * voteInfo.ratio);
			bool flag = true;
			// Gold votes are checked against money and other votes against crystal. The colour
			// only warns the player and does not block the vote.
			flag = (voteInfo.isGold ? (curCost <= PluginSingleton<PlayerInforMgr>.Instance.playerInfo.money) : (curCost <= PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal));
			lblCurCost.text = (flag ? PluginSingleton<GeneralDefine>.Instance.WhiteColor : PluginSingleton<GeneralDefine>.Instance.RedColor) + curCost;
			btnVote.isEnabled = curCost != 0;
		}
	}

	private void OnVoteClick()
	{
		PrizeType type = PrizeType.PRIZE_GAMEMONEY;
		type = ((!voteInfo.isGold) ? PrizeType.Crystal : PrizeType.PRIZE_GAMEMONEY);
		if (PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(type, curCost))
		{
			Singleton<HonorArenaMgr>.Instance.tryInvestPlayerInfo = playerInfo;
			// The player is stored on the manager before the request is sent, and the currency
			// decides the type code passed.
			Singleton<HonorArenaMgr>.Instance.SendGloryArenaInvest(playerInfo.serverId, playerInfo.cid, voteInfo.isGold ? 2 : 4, curCost);
		}
	}
}
