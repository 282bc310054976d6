/*
 * Tracks the next online-time reward and a local countdown. OnOnlineAwardSync copies the server's
 * next reward ID and remaining seconds, and UpdateInSecond counts down once per
 * Launch.TimerInSecond tick. SendFetchOnlineRwd asks for the current reward, using the daily
 * message for rewards whose config is cyclic.
 */
using c2g;
using core;
using CrystalNetClient;

public class OnlineRewardMgr : Singleton<OnlineRewardMgr>
{
	private int curNextRwdId;

	private int remainTime;

	public int GetNextRwdId()
	{
		return curNextRwdId;
	}

	public int GetRemainSeconds()
	{
		return remainTime;
	}

	public void Init()
	{
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 1, OnFetchOnlineReward, true);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 2, OnOnlineAwardSync, true);
		Launch.TimerInSecond += UpdateInSecond;
	}

	public void Clear()
	{
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 1, OnFetchOnlineReward);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 2, OnOnlineAwardSync);
		Launch.TimerInSecond -= UpdateInSecond;
	}

	public void SendFetchOnlineRwd()
	{
		// Reward IDs of 0 or below send nothing.
		if (curNextRwdId > 0)
		{
			RefOnlineAward refData = RefOnlineAward.GetRef(curNextRwdId);
			// Rewards whose config has IsCycle set are fetched with the daily message; all others
			// use the plain fetch message.
			if (refData.IsCycle)
			{
				Launch.session.Send(make_C0c03_FetchDailyOnlineAward.Make(curNextRwdId));
			}
			else
			{
				Launch.session.Send(make_C0c01_FetchOnlineAward.Make(curNextRwdId));
			}
		}
	}

	public void SendRefreshOnlineAwardInfo()
	{
		Launch.session.Send(make_C0c02_RefreshOnlineAwardInfo.Make());
	}

	private void OnOnlineAwardSync(NetworkPacket _msg)
	{
		S_RefreshOnlineAwardInfo.data packetData = _msg.GetPacketData<S_RefreshOnlineAwardInfo.data>();
		curNextRwdId = packetData.nextAwardID;
		remainTime = packetData.remainTime;
	}

	private void OnFetchOnlineReward(NetworkPacket _msg)
	{
	}

	private void UpdateInSecond()
	{
		// The countdown stops at 0 and never goes negative; only the next sync packet resets it.
		if (remainTime > 0)
		{
			remainTime--;
		}
	}
}
