/*
 * Registry of spawned unit views keyed by sid, plus a plain list of guardians. Units are added
 * with AddObject after Create has set their sid. Lookups by sid, type or group read the
 * dictionary, and RemoveObject or Clear drop entries without destroying the objects.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// OB管理类
/// </summary>
public class ObjectViewMgr : Singleton<ObjectViewMgr>{
    public Dictionary<int, BaseObject> objectViewList = new Dictionary<int, BaseObject>();
    public List<GuardianObject> guardianViewList = new List<GuardianObject>();

    public void Clear(){
		objectViewList.Clear ();
        guardianViewList.Clear();
    }

	/// <summary>
	/// 根据实例类添加实例ID
	/// </summary>
	/// <param name="_object">Object类型.</param>
	public void AddObject(BaseObject _object){
        BaseObject view;
        // On a duplicate sid the first registration is kept and the new object is only logged; the
        // log shows the GameObject's instance id, not the sid.
        if (objectViewList.TryGetValue(_object.sid, out view)){
			Debug.LogError("Failed to add object " + _object.name + " id = " + _object.gameObject.GetInstanceID());			
			return;
		}
		else{
			objectViewList.Add(_object.sid, _object);						
		}		
	}

    public void AddGuardianObject(GuardianObject obj)
    {
        // No duplicate check; the same guardian can be listed twice.
        guardianViewList.Add(obj);
    }

	/// <summary>
	/// 取指定组的OBj列表
	/// </summary>
	/// <returns>The group list.</returns>
	/// <param name="_groupType">Group type.</param>
	/// <typeparam name="T">需要的组里OBJ类型.</typeparam>
	public List<T> GetGroupList<T>(FightGroupType _groupType) where T : BaseObject{
		List<T> objList = new List<T>();
		// A new list is built on every call, in dictionary enumeration order.
		foreach (var tmpObj in objectViewList.Values) {
            if (tmpObj is T && tmpObj.groupType == _groupType && tmpObj != null)
            {
                objList.Add(tmpObj as T);
			}
		}
		return objList;
	}

	/// <summary>
	/// 移除OB
	/// </summary>
	/// <param name="_sid">S.</param>
	public void RemoveObject(int _sid){		
        // Removing an unknown sid is logged; subclasses can call RemoveActorNoCheck to skip that
        // log.
        if(!RemoveActorNoCheck(_sid)){
            Debug.LogError("Failed to remove object sid: " + _sid);
			return;
		}
	}

    /// <summary>
    /// noerror移除OB
    /// </summary>
    /// <param name="_sid">S.</param>
    protected bool RemoveActorNoCheck(int _sid){
        return objectViewList.Remove(_sid);
    }

	/// <summary>
	/// 根据SID取OB类型
	/// </summary>
	/// <returns>The object.</returns>
	/// <param name="_sid">S.</param>
	public BaseObject GetObject(int _sid){		
		BaseObject view;
		if(objectViewList.TryGetValue(_sid , out view)){
			return view;
		}
		return null;
	}

	/// <summary>
	/// 取指定类型的OB类型
	/// </summary>
	/// <returns>The object.</returns>
	/// <param name="_sid">S.</param>
	/// <typeparam name="T">需要返回的指定类型.</typeparam>
	public T GetObject<T>(int _sid) where T : BaseObject{
		BaseObject view;
		if(objectViewList.TryGetValue(_sid , out view)){
			// A registered object of another type returns null, just like a missing sid.
			T resview = view as T;
			if(null != resview){
				return resview;
			}
		}
		return null;
	}

	/// <summary>
	/// 取当前做List所有OB对指定类型
	/// </summary>
	/// <returns>The objects.</returns>
	/// <typeparam name="T">T.</typeparam>
	public List<T> GetObjects<T>() where T : BaseObject{
		// Returns a new list of every registered view that casts to T.
		List<T> reslist = new List<T>();
		foreach (var tmpObj in objectViewList.Values) {
			T tmpRes = tmpObj as T;
			if(tmpRes != null){
				reslist.Add(tmpRes);
			}
		}
		return reslist;
	}
}
