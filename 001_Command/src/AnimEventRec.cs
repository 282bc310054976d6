/*
 * Receives animation events on a child object of an Actor and forwards them to that parent Actor,
 * to the Send/Req messaging and to the shared pre-cast flash object. Cast and end events are
 * filtered by the actor's current attack name, object type and fusion state. Bullet-time start and
 * end work as a pair: start locks input and places the flash, and end hides the flash and restores
 * input.
 */
using UnityEngine;

public class AnimEventRec : MonoBehaviour
{
	private Actor actor;

	/// <summary>
	/// Lazily looked up on the parent transform and cached; Unity's overloaded null comparison
	/// means a destroyed Actor is looked up again.
	/// </summary>
	private Actor GetActor()
	{
		if (this.actor == null)
		{
			this.actor = base.gameObject.transform.parent.GetComponent<Actor>();
		}
		return this.actor;
	}

	private void OnAnimStart()
	{
		Actor actor = this.GetActor();
		if (actor != null)
		{
			actor.OnAnimStart();
			// The broadcast happens after the Actor has handled the start locally and carries only
			// its sid.
			Send.SendMsg(SendType.ANIM_START, new object[]
			{
				actor.sid
			});
		}
	}

	private void OnCast()
	{
		Actor actor = this.GetActor();
		if (actor != null)
		{
			// Skipped only when all three hold: an attack name is set, the actor is not a Player,
			// and NotInFusion is true; a Player always reaches OnCast.
			if (actor.CurAttackName != string.Empty && actor.GetObjectType() != ObjectType.Player && actor.NotInFusion())
			{
				return;
			}
			actor.OnCast();
		}
	}

	private void OnMultiCast(int _index)
	{
		Actor actor = this.GetActor();
		if (actor == null)
		{
			return;
		}
		Req.SendMsg(ReqType.MULTI_CAST, new object[]
		{
			actor.sid,
			_index
		});
	}

	private void OnAnimEnd()
	{
		Actor actor = this.GetActor();
		if (actor != null)
		{
			// A dead actor skips OnAnimEnd whenever an attack name is set and NotInFusion is true,
			// even if it is a Player; a living actor follows the same rule as OnCast.
			if (actor.isDead)
			{
				if (actor.CurAttackName != string.Empty && actor.NotInFusion())
				{
					return;
				}
			}
			else if (actor.CurAttackName != string.Empty && actor.GetObjectType() != ObjectType.Player && actor.NotInFusion())
			{
				return;
			}
			actor.OnAnimEnd();
		}
	}

	private void OnBulletTimeStart(float _timer)
	{
		Actor actor = this.GetActor();
		if (actor == null)
		{
			return;
		}
		if (!Singleton<DungeonMgr>.Instance.IsShowSkillEffect())
		{
			return;
		}
		BaseFightObj fightObj = Singleton<ObjectControlMgr>.Instance.GetObject(actor.sid);
		if (fightObj == null)
		{
			return;
		}
		if (fightObj.fightGroupType == FightGroupType.FELLOW)
		{
			return;
		}
		// Stops if the fight object is under control or its cast skill is not active, so input and
		// the flash are left untouched.
		if (fightObj.InBeControlled || !fightObj.IsActiveSkill(fightObj.skillInfoMng.castSkillId))
		{
			return;
		}
		if (Singleton<DungeonMgr>.Instance.IsCanInput())
		{
			// Input is locked only when the dungeon allows input; OnBulletTimeEnd restores it
			// under the same check.
			PlayerInputListener.canInput = false;
		}
		this.PrecastFlash();
		actor.OnBulletTimeStart(_timer);
	}

	public void OnAmlifyMotion(float time)
	{
		Actor actor = this.GetActor();
		if (actor == null)
		{
			return;
		}
		BaseFightObj fightObj = Singleton<ObjectControlMgr>.Instance.GetObject(actor.sid);
		if (fightObj == null)
		{
			return;
		}
		if (fightObj.fightGroupType == FightGroupType.FELLOW)
		{
			return;
		}
	}

	public void OnBulletTimeEnd()
	{
		Actor actor = this.GetActor();
		if (actor == null)
		{
			return;
		}
		if (!Singleton<DungeonMgr>.Instance.IsShowSkillEffect())
		{
			return;
		}
		// Hidden before the fight-object checks, so the flash is turned off even when the object
		// is missing or in the FELLOW group.
		ActorProjectorMgr.PreCastFlash.gameObject.SetActive(false);
		BaseFightObj fightObj = Singleton<ObjectControlMgr>.Instance.GetObject(actor.sid);
		if (fightObj == null)
		{
			return;
		}
		if (fightObj.fightGroupType == FightGroupType.FELLOW)
		{
			return;
		}
		if (Singleton<DungeonMgr>.Instance.IsCanInput())
		{
			PlayerInputListener.canInput = true;
		}
		actor.OnBulletTimeEnd();
	}

	private void PrecastFlash()
	{
		GameObject preCastFlash = ActorProjectorMgr.PreCastFlash;
		// Moves the flash to the parent Actor's position; the parent's world rotation is written
		// as the flash's local rotation.
		preCastFlash.transform.position = base.transform.parent.position;
		preCastFlash.transform.localRotation = base.transform.parent.rotation;
	}
}
