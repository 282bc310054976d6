/*
 * Keeps the latest reward result for five arena chests, one GuessChestData per competition mode,
 * each tagged with its reason in Init. When a guess-chest award packet arrives, GuessChestAward
 * reads its reason and overwrites the matching chest's obtained reward and its list of other
 * rewards. Other code only sees these public fields. Init must run before packets arrive, so that
 * the handler is registered and each chest carries its guessType.
 */
using c2g;
using System.Collections.Generic;

public class ArenaChestsMgr : Singleton<ArenaChestsMgr>
{
	public GuessChestData arenaChest = new GuessChestData();

	public GuessChestData skyArenaChest = new GuessChestData();

	public GuessChestData championshipChest = new GuessChestData();

	public GuessChestData honorArenaChest = new GuessChestData();

	public GuessChestData barrierArenaChest = new GuessChestData();

	public void Init()
	{
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(13, 0, GuessChestAward, true);
		// The guessType values mirror the switch cases in GuessChestAward, so each chest object is
		// labelled with the reason whose packets fill it.
		arenaChest.guessType = GuessChestReason.GCR_Arena;
		skyArenaChest.guessType = GuessChestReason.GCR_SkyArena;
		championshipChest.guessType = GuessChestReason.GCR_Championship;
		honorArenaChest.guessType = GuessChestReason.GCR_Honor;
		barrierArenaChest.guessType = GuessChestReason.GCR_Barrier;
	}

	public void Clear()
	{
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 16, GuessChestAward);
	}

	private void GuessChestAward(CrystalNetClient.NetworkPacket _msg)
	{
		S_GuessChestAward.data packetData = _msg.GetPacketData<S_GuessChestAward.data>();
		// The raw reason is cast to the enum without a range check. A value that matches none of
		// the five cases falls through the switch and leaves every chest unchanged.
		GuessChestReason reason = (GuessChestReason)packetData.reason;
		switch (reason)
		{
		case GuessChestReason.GCR_Arena:
			arenaChest.obtainReward = new RewardStruct(RefUniformItem.GetRef(packetData.obtain.itemID), packetData.obtain.count);
			// Clearing before refilling makes the list hold exactly the others from this packet,
			// so an empty others list leaves the chest with no extra rewards. The same steps
			// repeat for each mode below.
			arenaChest.otherRewards.Clear();
			for (int i = 0; i < packetData.others.Count; i++)
			{
				RewardStruct item = new RewardStruct(RefUniformItem.GetRef(packetData.others[i].itemID), packetData.others[i].count);
				arenaChest.otherRewards.Add(item);
			}
			break;
		case GuessChestReason.GCR_SkyArena:
			skyArenaChest.obtainReward = new RewardStruct(RefUniformItem.GetRef(packetData.obtain.itemID), packetData.obtain.count);
			skyArenaChest.otherRewards.Clear();
			for (int j = 0; j < packetData.others.Count; j++)
			{
				RewardStruct item2 = new RewardStruct(RefUniformItem.GetRef(packetData.others[j].itemID), packetData.others[j].count);
				skyArenaChest.otherRewards.Add(item2);
			}
			break;
		case GuessChestReason.GCR_Championship:
			championshipChest.obtainReward = new RewardStruct(RefUniformItem.GetRef(packetData.obtain.itemID), packetData.obtain.count);
			championshipChest.otherRewards.Clear();
			for (int k = 0; k < packetData.others.Count; k++)
			{
				RewardStruct item3 = new RewardStruct(RefUniformItem.GetRef(packetData.others[k].itemID), packetData.others[k].count);
				championshipChest.otherRewards.Add(item3);
			}
			break;
		case GuessChestReason.GCR_Honor:
			honorArenaChest.obtainReward = new RewardStruct(RefUniformItem.GetRef(packetData.obtain.itemID), packetData.obtain.count);
			honorArenaChest.otherRewards.Clear();
			for (int l = 0; l < packetData.others.Count; l++)
			{
				RewardStruct item4 = new RewardStruct(RefUniformItem.GetRef(packetData.others[l].itemID), packetData.others[l].count);
				honorArenaChest.otherRewards.Add(item4);
			}
			break;
		case GuessChestReason.GCR_Barrier:
			barrierArenaChest.obtainReward = new RewardStruct(RefUniformItem.GetRef(packetData.obtain.itemID), packetData.obtain.count);
			barrierArenaChest.otherRewards.Clear();
			for (int m = 0; m < packetData.others.Count; m++)
			{
				RewardStruct item5 = new RewardStruct(RefUniformItem.GetRef(packetData.others[m].itemID), packetData.others[m].count);
				barrierArenaChest.otherRewards.Add(item5);
			}
			break;
		}
	}
}

/// <summary>
/// Holds one chest result: obtainReward and otherRewards are replaced wholesale on each matching
/// packet, while guessType is set once in Init.
/// </summary>
public class GuessChestData
{
	public GuessChestReason guessType;

	public RewardStruct obtainReward;

	public List<RewardStruct> otherRewards = new List<RewardStruct>();
}
