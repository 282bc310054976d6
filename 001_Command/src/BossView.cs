/*
 * Boss actor view that swaps in BossAnimFsm and drives its two skill chains. PlayPreAnim starts a
 * skill's start stage and stores the alert effect settings. PlayLoopEffect later uses them to
 * change the start effect for the loop effect and show the alert. PlayAnim with SkillOne or
 * SkillTwo sets off the finishing clip.
 */
using UnityEngine;

public class BossView : ActorView {
	private string alertEffectName;
	private AlertEffectPos alertEffectPos;
	private float alertEffectScale;
	private Vector3 prePos;
	public BossView(GameObject _gameObject, BaseObject _baseObject):base(_gameObject, _baseObject) {

	}

	protected override void InitAnimFsm() {
		this.animFsm = new BossAnimFsm(this.animation);
	}

	public override void PlayAnim(StateName _state) {
		// Shared states go through the base first; only SkillOne and SkillTwo are handled here.
		base.PlayAnim(_state);
		switch (_state) {
			case StateName.SkillOne:
				(this.animFsm as BossAnimFsm).CastSkillOne();
				break;
			case StateName.SkillTwo:
				(this.animFsm as BossAnimFsm).CastSkillTwo();
				break;
		}
	}

	public void PlayPreAnim(StateName _state, string _effectName, string _alertEffectName, AlertEffectPos _alertEffectPos, float _alertEffectScale, Vector3 _prePos) {
		switch (_state) {
			case StateName.skillOnePre:
				(this.animFsm as BossAnimFsm).CastSkillOnePre(this.baseObject.gameObject, _effectName);
				break;
			case StateName.skillTwoPre:
				(this.animFsm as BossAnimFsm).CastSkillTwoPre(this.baseObject.gameObject, _effectName);
				break;
		}
		this.alertEffectName = _alertEffectName;
		this.alertEffectPos = _alertEffectPos;
		this.alertEffectScale = _alertEffectScale;
		this.prePos = _prePos;
	}

	public void PlayLoopEffect() {
		// Runs only while an effect name from PlayPreAnim is pending, and clears it, so later
		// calls do nothing until the next start.
		if((this.animFsm as BossAnimFsm).preSkillName != string.Empty){
			Singleton<GFXPlay>.Instance.Stop(this.baseObject.gameObject, (this.animFsm as BossAnimFsm).preSkillName + "_S");
			// A Center alert plays on the boss; any other position uses the point stored by
			// PlayPreAnim.
			if(this.alertEffectPos == AlertEffectPos.Center){
				Singleton<GFXPlay>.Instance.Play(this.baseObject.gameObject, this.alertEffectName, string.Empty, -1.0f, 0f, this.alertEffectScale);
			}else{
				Singleton<GFXPlay>.Instance.Play(this.baseObject.gameObject, this.prePos, this.alertEffectName, this.alertEffectScale);
			}
			Singleton<GFXPlay>.Instance.Play(this.baseObject.gameObject, (this.animFsm as BossAnimFsm).preSkillName + "_M");
			(this.animFsm as BossAnimFsm).preSkillName = string.Empty;
			this.alertEffectName = string.Empty;
			WinMsg.SendMsg(WinMsgType.CallBossSkillBoard, new object[]{0});
		}
	}
}
