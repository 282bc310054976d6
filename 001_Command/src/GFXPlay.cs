/*
 * Plays particle effects loaded by name on or at game objects, records each one in a dictionary
 * under a text key, and later looks them up to read a record value, show them again or stop them.
 * Every Play variant loads the effect, scales it by the caller's scale times the global model
 * scale, places it, and stores it under the target's instance ID followed by the effect name and
 * an optional extra name. An effect with a dead time is hidden by a coroutine after that many
 * seconds. Stopping only deactivates and detaches an effect; except Stop(string), nothing here
 * destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GFXPlay : Singleton<GFXPlay>
{
    /// <summary>
    /// Keys are the target's GetInstanceID() in decimal followed by the effect name and the extra
    /// name, for example ID -1234, "fire" and "" give "-1234fire". Writing a key again replaces the
    /// stored object without stopping the old one.
    /// </summary>
    private Dictionary<string, GameObject> gfxList = new Dictionary<string, GameObject>();

    /// <summary>
    /// If the asset fails to load, an empty unnamed GameObject is returned, so callers never get
    /// null and simply show nothing.
    /// </summary>
    private GameObject CreateEffectObject(string _name)
    {
        GameObject gfxOb = PluginSingleton<LocalAssetMgr>.Instance.Load_Effect(_name);
		if( gfxOb == null)
			return new GameObject();

		gfxOb.name = _name;

		return gfxOb;
    }

    /// <summary>
    /// Returns null when effects are switched off locally; otherwise it does exactly what
    /// PlayIgnoreClose does.
    /// </summary>
    public GameObject Play(GameObject _obj, string _gfxName, string _extraRecordName = "", float _deadTime = -1, float _heightOffset = 0, float _scale = 1)
    {
        if (PluginSingleton<VersionMgr>.Instance.localCloseEffect)
            return null;

        return PlayIgnoreClose(_obj, _gfxName, _extraRecordName, _deadTime, _heightOffset, _scale);
    }

    /// <summary>
    /// Also returns null under DebugScene.StopEffect or an empty name; a null name passes this
    /// check, and _obj must not be null.
    /// </summary>
    public GameObject PlayIgnoreClose(GameObject _obj, string _gfxName, string _extraRecordName = "", float _deadTime = -1, float _heightOffset = 0, float _scale = 1)
    {
        if (DebugScene.StopEffect)
            return null;

        if (string.Empty == _gfxName)
            return null;

        GameObject gfx = CreateEffectObject(_gfxName);
        // The effect is parented to the target so it moves with it; the height offset is applied
        // as a local position below.
        gfx.transform.parent = _obj.transform;
        gfx.transform.rotation = _obj.transform.rotation;

        // The two scales multiply, for example a scale of 2 with a ModelScale of 0.5 gives 1.
        _scale *= PluginSingleton<GeneralDefine>.Instance.ModelScale;

        ScaleEffect(gfx, _scale);

        gfx.transform.localPosition = new Vector3(0, _heightOffset, 0);

        // A negative dead time, the default, means the effect stays until it is stopped.
        if (_deadTime >= 0)
            Launch.Coroutine(HideEffect(gfx, _deadTime));

        // GetEffectRecord and both Stop overloads that take an object look up only ID plus name,
        // so they find this entry only when the extra name is empty.
        gfxList[_obj.GetInstanceID() + _gfxName + _extraRecordName] = gfx;

        // Effects on a BaseObject are handed to its time-scale behaviour.
        BaseObject baseObj = _obj.GetComponent<BaseObject>();
        if (baseObj != null)
        {
            baseObj.timeScaleBehaviour.AddEffect(gfx);
        }

        return gfx;
    }

    /// <summary>
    /// Runs on scaled game time; the dictionary entry is left in place after hiding.
    /// </summary>
    IEnumerator HideEffect(GameObject _effect, float _waitTime)
    {
        yield return new WaitForSeconds(_waitTime);

        if (_effect != null)
        {
            _effect.SetActive(false);
            _effect.transform.parent = null;
            StopGfx(_effect);
        }
    }

    /// <summary>
    /// Particle sizes and speeds are set from the base values stored in ParticleSystemList, not
    /// multiplied in place, so scaling an effect again does not compound; the scale and speed lists
    /// must be at least as long as the system list.
    /// </summary>
    private void ScaleEffect(GameObject gfx, float _scale)
    {
        gfx.transform.localScale = new Vector3(_scale, _scale, _scale);

        ParticleSystemList psl = gfx.GetComponent<ParticleSystemList>();
        if (psl != null)
        {
            int size = psl.particleSystemList.Count;
            for (int i = 0; i < size; ++i)
            {
                ParticleSystem ps = psl.particleSystemList[i];
                if (ps == null)
                    continue;

                // Index i of each list belongs to the same system, e.g. a base size of 0.4 at a
                // scale of 1.5 gives a start size of 0.6.
                float size0 = psl.particleSystemScaleList[i];
                float speed0 = psl.particleSystemSpeedList[i];

                ps.startSize = size0 * _scale;
                ps.startSpeed = speed0 * _scale;
            }
        }
    }

    /// <summary>
    /// Like PlayIgnoreClose but the effect is not parented: it is placed once at the target's world
    /// position raised by the height offset and then stays there.
    /// </summary>
    public void PlayInPos(GameObject _obj, string _gfxName, string _extraRecordName = "", float _deadTime = -1, float _heightOffset = 0, float _scale = 1)
    {
        if (PluginSingleton<VersionMgr>.Instance.localCloseEffect)
            return;

        if (DebugScene.StopEffect)
            return;

        if (string.Empty == _gfxName)
            return;

        GameObject gfx = CreateEffectObject(_gfxName);
        gfx.transform.rotation = _obj.transform.rotation;

        _scale *= PluginSingleton<GeneralDefine>.Instance.ModelScale;
        ScaleEffect(gfx, _scale);
        gfx.transform.position = _obj.transform.position + new Vector3(0, _heightOffset);

        if (_deadTime >= 0)
            Launch.Coroutine(HideEffect(gfx, _deadTime));

        gfxList[_obj.GetInstanceID() + _gfxName + _extraRecordName] = gfx;

        BaseObject baseObj = _obj.GetComponent<BaseObject>();
        if (baseObj != null)
        {
            baseObj.timeScaleBehaviour.AddEffect(gfx);
        }
    }

    /// <summary>
    /// Places the effect at a given world position and records it under ID plus name only; it has
    /// no DebugScene check, no dead time and no time-scale registration.
    /// </summary>
    public void Play(GameObject _obj, Vector3 _pos, string _gfxName, float _scale = 1)
    {
        if (PluginSingleton<VersionMgr>.Instance.localCloseEffect)
            return;

        if (string.Empty == _gfxName)
            return;

        GameObject gfx = CreateEffectObject(_gfxName);
        gfx.transform.rotation = _obj.transform.rotation;

        _scale *= PluginSingleton<GeneralDefine>.Instance.ModelScale;
        ScaleEffect(gfx, _scale);

        gfx.transform.position = _pos;

        gfxList[_obj.GetInstanceID() + _gfxName] = gfx;
    }

    public bool IsShow(string buffKey)
    {
        return gfxList.ContainsKey(buffKey);
    }

    /// <summary>
    /// Throws KeyNotFoundException when the key is absent, so IsShow is checked first; the effect
    /// is re-parented to followGo and its local X set from offsetValue.
    /// </summary>
    public void ShowEffect(string buffKey, bool isShow, GameObject followGo, float offsetValue)
    {
        gfxList[buffKey].SetActive(isShow);
        gfxList[buffKey].transform.parent = followGo.transform;
        gfxList[buffKey].transform.localPosition = gfxList[buffKey].transform.localPosition.SetX(offsetValue);
    }

    /// <summary>
    /// Returns 0 when there is no entry, the entry was destroyed, or there is no
    /// ParticleSystemList.
    /// </summary>
    public float GetEffectRecord(GameObject _obj, string _gfxName)
    {
        if (!gfxList.ContainsKey(_obj.GetInstanceID() + _gfxName))
            return 0;

        GameObject gfx = gfxList[_obj.GetInstanceID() + _gfxName];
        if (gfx == null)
            return 0;

        ParticleSystemList psl = gfx.GetComponent<ParticleSystemList>();
        // An effect without a ParticleSystemList has no record.
        if (psl == null)
            return 0;
        return psl.record;
    }

    public void Stop(GameObject _obj, string _gfxName)
    {
        if (!gfxList.ContainsKey(_obj.GetInstanceID() + _gfxName))
            return;

        GameObject gfx = gfxList[_obj.GetInstanceID() + _gfxName];
        if (gfx == null)
            return;

        StopGfx(gfx);
        // The removal key is the same composite key used for the lookup above.
        gfxList.Remove(_obj.GetInstanceID() + _gfxName);
    }

    public void Stop(GameObject _obj)
    {
        // Matching is by keys that begin with this instance ID and are not followed by a further
        // digit, so IDs of other objects are not mistaken for this one.
        string objID = _obj.GetInstanceID().ToString();
        // Matching entries are stopped but stay in the dictionary, so IsShow still reports them.
        foreach (KeyValuePair<string, GameObject> playItem in gfxList)
        {
            if (playItem.Value == null || !playItem.Key.StartsWith(objID, System.StringComparison.Ordinal)
                || (playItem.Key.Length > objID.Length && char.IsDigit(playItem.Key[objID.Length])))
                continue;

            StopGfx(playItem.Value);
        }
    }

    /// <summary>
    /// Stopping with children and clearing removes live particles at once, and turning emission off
    /// keeps them from restarting if the object is enabled again.
    /// </summary>
    void StopGfx(GameObject gfx)
    {
        if (gfx == null)
            return;

        ParticleSystemList psl = gfx.GetComponent<ParticleSystemList>();
        if (psl != null)
        {
            foreach (ParticleSystem ps in psl.particleSystemList)
            {
                if (ps != null)
                {
                    ps.Stop(true);
                    ps.Clear(true);
                    ps.enableEmission = false;
                }
            }
        }
        else
        {
            // Without a ParticleSystemList, every system in the hierarchy, inactive ones included,
            // is stopped.
            ParticleSystem[] systems = gfx.GetComponentsInChildren<ParticleSystem>(true);
            foreach (ParticleSystem system in systems)
            {
                if (system != null)
                {
                    system.Stop(true);
                    system.Clear(true);
                    system.enableEmission = false;
                }
            }
        }

        // The object is kept, only deactivated and detached, so a stored reference still points at
        // it.
        gfx.SetActive(false);
        gfx.transform.parent = null;
    }

    /// <summary>
    /// GameObject.Find sees only active objects with this exact name; each one with a
    /// ParticleSystem in its hierarchy is destroyed and the search repeats, while the first match
    /// without one gets its legacy emitters turned on and ends the loop.
    /// </summary>
    public void Stop(string _gfxName)
    {
        for (GameObject obj = GameObject.Find(_gfxName); obj != null; obj = GameObject.Find(_gfxName))
        {
            bool _find = false;

            ParticleSystem[] systems = obj.GetComponentsInChildren<ParticleSystem>(true);
            if (systems.Length > 0)
            {
                obj.Destroy();
                _find = true;
            }

            if (!_find)
            {
                ParticleEmitter[] emits = obj.GetComponentsInChildren<ParticleEmitter>(true);
                foreach (ParticleEmitter emit in emits)
                {
                    emit.emit = true;
                }
            }

            if (!_find)
                break;
        }
    }

}
