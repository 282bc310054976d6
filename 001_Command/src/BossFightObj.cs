/*
 * Makes a mob fighter into a boss: it uses a boss AI and scales its card stats by the combat
 * manager's boss level. InitPassiveSkill runs the base setup first, adds per-level growth to base
 * HP, attack and defence, then rebuilds max HP with the maxHpPer bonus and refills current HP.
 * AddBossGrow separately adds level-scaled combat rates from a boss-level record.
 */
using UnityEngine;

public class BossFightObj : MobFightObj
{
	public override void Init(int _sid, int _cardId)
	{
		base.Init(_sid, _cardId);
	}

	protected override void InitAI()
	{
		ai = new BossAI(this);
	}

	protected override void InitPassiveSkill()
	{
		base.InitPassiveSkill();
		RefCard cardData = RefCard.GetCardData(cardId);
		if (cardData == null)
		{
			return;
		}
		// Growth is linear in bossLevel: GrowMaxHp 50 at boss level 4 adds 200 to baseMaxHP before
		// maxHP is recomputed.
		baseMaxHP += cardData.GrowMaxHp * Singleton<CombatMgr>.Instance.bossLevel;
		maxHP = baseMaxHP * (1f + maxHpPer);
		curHP = maxHP;
		baseAtk += cardData.GrowAttack * Singleton<CombatMgr>.Instance.bossLevel;
		baseDef += cardData.GrowDefense * Singleton<CombatMgr>.Instance.bossLevel;
		finalDamage = cardData.GetFinalDamage(level);
		finalDefense = cardData.GetFinalDefense(level);
		warningRange = (float)cardData.WatchRange / 100f * PluginSingleton<GeneralDefine>.Instance.FixWarningFactor;
	}

	public void AddBossGrow(RefBossLevel refBossLevel)
	{
		// Growth values are in ten-thousandths: GrowDodge 25 at boss level 4 adds 25*4/10000 =
		// 0.01.
		doDge += (float)refBossLevel.GrowDodge * (float)Singleton<CombatMgr>.Instance.bossLevel / 10000f;
		percision += (float)refBossLevel.GrowPercision * (float)Singleton<CombatMgr>.Instance.bossLevel / 10000f;
		parry += (float)refBossLevel.GrowParry * (float)Singleton<CombatMgr>.Instance.bossLevel / 10000f;
		breakParry += (float)refBossLevel.GrowBreakParry * (float)Singleton<CombatMgr>.Instance.bossLevel / 10000f;
		critResistRate += (float)refBossLevel.GrowCritResistRate * (float)Singleton<CombatMgr>.Instance.bossLevel / 10000f;
		critRate += (float)refBossLevel.GrowCritRate * (float)Singleton<CombatMgr>.Instance.bossLevel / 10000f;
	}
}
