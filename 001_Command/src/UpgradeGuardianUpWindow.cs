/*
 * Shows a guardian's stats before and after a level-up, and opens the window. OnInitUIControlLogic
 * caches the labels, sprites and texture by child path, so it must run before OpenUpgradeWindow.
 * OpenUpgradeWindow builds two GuardianInfo objects from the current guardian that differ only in
 * level. It fills each old/new label pair from them and shows any newly unlocked passive skill. It
 * then sets the avatar texture, plays an effect and calls DoOpen.
 */
using core;
using UnityEngine;

/// <summary>
/// 升级窗口.
/// </summary>
public class UpgradeGuardianUpWindow : BaseWindowWrapper<UpgradeGuardianUpWindow>
{
	#region 变量
	/// <summary>
	/// Each "pre" label shows the value at the old level and its "now" partner the value at the new
	/// level.
	/// </summary>
	private UILabelEx preGrade;
	private UILabelEx nowGrade;
	private UILabelEx preHp;
	private UILabelEx nowHp;
	private UILabelEx preAtk;
	private UILabelEx nowAtk;
	private UILabelEx preDefence;
	private UILabelEx nowDefence;
	private UILabelEx preDamage;
	private UILabelEx nowDamage;
	private UILabelEx preReduce;
	private UILabelEx nowReduce;
	
	/// <summary>
	/// Skill panel root; it is toggled active only when the new level unlocks more passive skills
	/// than the old one.
	/// </summary>
	private GameObject unlockSkil;
	private UISprite skillIcon;
	private UILabelEx skillName;
	private UILabelEx skillDesc;
	
	private UITexture avatar;
	private ModelPreview preview;
	#endregion

	/// <summary>
	/// 初始化UI
	/// </summary>
	protected override void OnInitUIControlLogic ()
	{
		base.OnInitUIControlLogic ();
		preGrade = uiPrefab.GetChildControl<UILabelEx> ("Lbl_LvPast");
		nowGrade = uiPrefab.GetChildControl<UILabelEx> ("Lbl_Lv");
		preHp = uiPrefab.GetChildControl<UILabelEx> ("Lbl_Num1");
		nowHp = uiPrefab.GetChildControl<UILabelEx> ("Lbl_NextNum1");
		preAtk = uiPrefab.GetChildControl<UILabelEx> ("Lbl_Num2");
		nowAtk = uiPrefab.GetChildControl<UILabelEx> ("Lbl_NextNum2");
		preDefence = uiPrefab.GetChildControl<UILabelEx> ("Lbl_Num3");
		nowDefence = uiPrefab.GetChildControl<UILabelEx> ("Lbl_NextNum3");
		preDamage = uiPrefab.GetChildControl<UILabelEx> ("Lbl_Num4");
		nowDamage = uiPrefab.GetChildControl<UILabelEx> ("Lbl_NextNum4");
		preReduce = uiPrefab.GetChildControl<UILabelEx> ("Lbl_Num5");
		nowReduce = uiPrefab.GetChildControl<UILabelEx> ("Lbl_NextNum5");

		// Fetched as a Transform and then taken as its GameObject so the whole panel can be shown
		// or hidden with SetActive.
		unlockSkil = uiPrefab.GetChildControl<Transform> ("Skill").gameObject;
		skillIcon = uiPrefab.GetChildControl<UISprite> ("Skill/Spt_Icon");
		skillName = uiPrefab.GetChildControl<UILabelEx> ("Skill/Lbl_Name");
		skillDesc = uiPrefab.GetChildControl<UILabelEx> ("Skill/Lbl_Desc");
		avatar = uiPrefab.GetChildControl<UITexture> ("Texture_Guardian");
	}

	protected override void OnClose ()
	{
		base.OnClose ();
	}

	/// <summary>
	/// 打开保护兽升级的窗口.
	/// </summary>
	public void OpenUpgradeWindow (int _preLevel, int _nowLevel)
	{
		// Guardian id, grow level, tame level and team level are the same for both infos, so every
		// shown difference comes from the level alone.
		GuardianInfo preInfo = new GuardianInfo ();
		GuardianInfo nowInfo = new GuardianInfo ();
		core.GuardianInfo.data prevData = new core.GuardianInfo.data ();
		prevData.guardianId = PluginSingleton<GuardianMgr>.Instance.curGuardianInfo.guardian.ID;
		prevData.level = _preLevel;
		prevData.growLevel = PluginSingleton<GuardianMgr>.Instance.curGuardianInfo.data.growLevel;
		prevData.tameLevel = PluginSingleton<GuardianMgr>.Instance.curGuardianInfo.data.tameLevel;
		preInfo.SetData (prevData, PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel);

		// The same data object is reused with only its level changed before building the new-level
		// info.
		prevData.level = _nowLevel;
		nowInfo.SetData (prevData, PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel);

		preGrade.text = preInfo.guardianLevel.GetName ();
		nowGrade.text = nowInfo.guardianLevel.GetName ();
				
		preHp.text = preInfo.GetFixedValue (BuffType.eBuffEnum_maxHP).ToString ();
		nowHp.text = nowInfo.GetFixedValue (BuffType.eBuffEnum_maxHP).ToString ();
		preAtk.text = preInfo.GetFixedValue (BuffType.eBuffEnum_Attack).ToString ();
		nowAtk.text = nowInfo.GetFixedValue (BuffType.eBuffEnum_Attack).ToString ();
		preDefence.text = preInfo.GetFixedValue (BuffType.eBuffEnum_Defence).ToString ();
		nowDefence.text = nowInfo.GetFixedValue (BuffType.eBuffEnum_Defence).ToString ();
		// Ratios are in ten-thousandths: for example 1500 / 10000f gives 0.15, which "P2" formats
		// as a percentage with two decimals (15.00 %).
		preDamage.text = (preInfo.GetRatioValue (BuffType.eBuffEnum_finalDealRatio) / 10000f).ToString ("P2");
		nowDamage.text = (nowInfo.GetRatioValue (BuffType.eBuffEnum_finalDealRatio) / 10000f).ToString ("P2");
		preReduce.text = (preInfo.GetRatioValue (BuffType.eBuffEnum_finalTakeRatio) / 10000f).ToString ("P2");
		nowReduce.text = (nowInfo.GetRatioValue (BuffType.eBuffEnum_finalTakeRatio) / 10000f).ToString ("P2");

		int preUnlockSkillCount = preInfo.guardianLevel.UnlockSkillCount;
		int nowUnlockSkillCount = nowInfo.guardianLevel.UnlockSkillCount;
		// The newest unlocked skill sits at index count - 1. For example, counts going from 2 to 3
		// show PassiveSkillIDList[2]. If several skills unlock at once, only the last one is
		// displayed.
		if (nowUnlockSkillCount > preUnlockSkillCount) {
			RefSkillInfo skillInfo = RefSkillInfo.GetRefSkillInfo (nowInfo.guardian.PassiveSkillIDList [nowUnlockSkillCount - 1]);
			RefIcon.SetSprite (skillIcon, skillInfo.IconId);
			skillName.text = skillInfo.GetSkillName ();
			skillDesc.text = skillInfo.GetSkillIntroduce (1);
			unlockSkil.SetActive (true);
		} else {
			unlockSkil.SetActive (false);
		}
		// The material is looked up by the model name plus ".mat". When it is not found, the
		// avatar keeps whatever texture it already had.
		Material mat = PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<Material> (nowInfo.guardian.Model + ".mat");
		if (mat != null) {
			avatar.mainTexture = mat.mainTexture;
		}
		UIWidgetEffect.BeginEffect (this, "UI_shouhushou", uiPrefab, false);
		DoOpen ();
	}
}
