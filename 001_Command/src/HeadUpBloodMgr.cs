/*
 * Static entry points turn combat events into floating numbers. Each one returns early on a null
 * actor, picks a LabelType (some by whether the actor is in the TEAM group) and starts
 * OutputDamageFromNGUI on the actor. That coroutine spaces labels per actor, loads the shared
 * prefab once, takes a HeadUpBlood from the static pool and sets it up. The same pool also handles
 * recycling, toggling display and clearing.
 */
using UnityEngine;
using System.Collections;

public class HeadUpBloodMgr : Singleton<HeadUpBloodMgr>
{
    static GameObject prefab = null;

    static WidgetPool<HeadUpBlood> bloodLabelPool = new WidgetPool<HeadUpBlood>(10);

    public static void DodgeDamage(BaseObject _actor)
    {
        if (_actor == null)
            return;
        // A dodge carries no number, so the text passed is empty; the immune variants below do the
        // same.
        _actor.StartCoroutine(OutputDamageFromNGUI(string.Empty, _actor, LabelType.DODGE));
    }

    public static void ImmuneDamage(BaseObject _actor)
    {
        if (_actor == null)
            return;

        _actor.StartCoroutine(OutputDamageFromNGUI(string.Empty, _actor, LabelType.IMMUNE));
    }

    public static void ImmuneBuff(BaseObject _actor)
    {
        if (_actor == null)
            return;

        _actor.StartCoroutine(OutputDamageFromNGUI(string.Empty, _actor, LabelType.IMMUNE_BUFF));
    }

    public static void ParryDamage(int _damage, BaseObject _actor)
    {
        if (_actor == null)
            return;

        // Team members show PARRY_DAMAGE and everyone else shows BEAR_DAMAGE. The same TEAM split
        // picks the types in Damage, RestraintDamage and RefrainedDamage.
        LabelType type = _actor.groupType == FightGroupType.TEAM ? LabelType.PARRY_DAMAGE : LabelType.BEAR_DAMAGE;
        _actor.StartCoroutine(OutputDamageFromNGUI(_damage.ToString(), _actor, type));
    }

    public static void Damage(int _damage, BaseObject _actor)
    {
        if (_actor == null)
            return;

        LabelType type = _actor.groupType == FightGroupType.TEAM ? LabelType.SELF_DAMAGE : LabelType.ENEMY_DAMAGE;
        _actor.StartCoroutine(OutputDamageFromNGUI(_damage.ToString(), _actor, type));
    }

    public static void AddBlood(int _damage, BaseObject _actor)
    {
        if (_actor == null)
            return;

        _actor.StartCoroutine(OutputDamageFromNGUI(_damage.ToString(), _actor, LabelType.ADD_BLOOD));
    }

    public static void CritDamage(int _damage, BaseObject _actor)
    {
        if (_actor == null)
            return;

        _actor.StartCoroutine(OutputDamageFromNGUI(_damage.ToString(), _actor, LabelType.CRIT_DAMAGE));
    }

    public static void RestraintDamage(int _damage, BaseObject _actor)
    {
        if (_actor == null)
            return;

        LabelType type = _actor.groupType == FightGroupType.TEAM ? LabelType.RESTRAINT_DAMAGE : LabelType.REE_REFREAINED_DAMAGE;
        _actor.StartCoroutine(OutputDamageFromNGUI(_damage.ToString(), _actor, type));
    }

    public static void RefrainedDamage(int _damage, BaseObject _actor)
    {
        if (_actor == null)
            return;

        LabelType type = _actor.groupType == FightGroupType.TEAM ? LabelType.REFRAINED_DAMAGE : LabelType.REE_RESTRAINT_DAMAGE;
        _actor.StartCoroutine(OutputDamageFromNGUI(_damage.ToString(), _actor, type));
    }

    public static void Recycle(HeadUpBlood _label)
    {
        bloodLabelPool.Recycle(_label);
    }

    public static void ToggleBloodDisplay(bool _open)
    {
        bloodLabelPool.ToggleDisplay(_open);
    }


    public static void ClearAllBloodLabel()
    {
        bloodLabelPool.Clear();
    }


    /// <summary>
    /// The coroutine runs on the actor, so it stops if the actor's object is disabled or destroyed.
    /// </summary>
    static IEnumerator OutputDamageFromNGUI(string _damage, BaseObject _actor, LabelType _type)
    {
        // bloodTime acts as a per-actor gate, so labels for one actor appear at least 0.1 s apart.
        // For three hits at t=5.0, the first shows at once and sets 5.1, the second waits until
        // 5.1 and sets 5.2, and the third shows at 5.2.
        while (Time.time < _actor.bloodTime)
        {
            yield return null;
        }
        _actor.bloodTime = Time.time + 0.1f;

        // Loaded once and kept in the static field for every later label.
        if (prefab == null)
        {
            prefab = PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<GameObject>("BloodLabel.prefab");
        }

        HeadUpBlood outLabel = UI3DWidgetManager.Require<HeadUpBlood>(bloodLabelPool, prefab);

        // Require can return null. In that case the coroutine logs an error and ends without
        // showing a label.
        if (outLabel == null)
        {
            Debug.LogError("the Component doesn't exist,doesn't create the label");
            yield break;
        }
        outLabel.ResetObject(_actor.gameObject);
        // ResetObject fixes the anchor first, then the label is offset upward by the actor's
        // height above that spot.
        outLabel.ResetBloodLabe(_damage, new Vector3(0, _actor.actorView.GetHeight(), 0), _type);
    }
}
