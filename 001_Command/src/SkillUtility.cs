/*
 * Static targeting helpers for skills: they snap points onto the nav mesh, pick one target from a
 * dictionary of fight objects, and test whether an object lies inside a circle, sector or
 * rectangle. Every selector skips null and dead objects and measures distance in the XZ plane,
 * ignoring height. The nearest and furthest selectors compare squared distances, and the other
 * selectors call `WithinTheRange`. Each selector returns null when no object qualifies. The shape
 * tests widen their reach by the target's `radius`, so an object counts as hit when its edge, not
 * only its centre, reaches the area.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SkillUtility
{
    /// <summary>
    /// Samples the nearest nav mesh point within `MaxRange` on the `"Default"` layer; if none is
    /// found, it logs and returns `_pos` unchanged. With `needCheck`, the sample is kept when it is
    /// under 3 units from the actor or under 1.5 times the actor-to-target distance. For example,
    /// with the target 4 away, a sample 5 away is kept (5 &lt; 6), but a sample 7 away goes to the
    /// raycast below.
    /// </summary>
    public static Vector3 GetNavMeshNearestPos(Vector3 actorPos, Vector3 _pos, bool needCheck = true)
    {
        Vector3 returnPos;
        NavMeshHit hit;
        if (!NavMesh.SamplePosition(_pos, out hit, PluginSingleton<GeneralDefine>.Instance.MaxRange, 1 << NavMesh.GetNavMeshLayerFromName("Default")))
        {
            Debug.LogError("SamplePosition not find navmesh pos");
            return _pos;
        }
        returnPos = hit.position;
        if (!needCheck)
        {
            return returnPos;
        }
        var samplePositionDis = Vector3.Distance(actorPos, returnPos);
        var targetDis = Vector3.Distance(actorPos, _pos);
        if (samplePositionDis < 3f || samplePositionDis < targetDis * 1.5)
        {
            return returnPos;
        }
        var rayfHit = new NavMeshHit();
        // `NavMesh.Raycast` returns true when the nav mesh edge blocks the straight path, and then
        // its hit position, the blocking point, replaces the sample. If it returns false, the path
        // is open and the sample itself is returned after logging. An area mask of -1 includes all
        // areas.
        if (!NavMesh.Raycast(actorPos, returnPos, out rayfHit, -1))
        {
            Debug.LogError("Raycast not find path");
            return returnPos;
        }
        returnPos = rayfHit.position;
        return returnPos;
    }



    /// <summary>
    /// 判断两个物体是否在同一范围内
    /// </summary>
    public static bool WithinTheRange(Vector3 _posOne, Vector3 _posTwo, float _distance)
    {
        // Heights are zeroed and squared values compared, so the test avoids a square root and
        // includes the boundary. For example, (0,0,0) and (3,9,4) are 5 apart in XZ, which passes
        // for `_distance` 5.
        _posOne = _posOne.SetY(0);
        _posTwo = _posTwo.SetY(0);
        float sqrDis = (_posOne - _posTwo).sqrMagnitude;
        if (sqrDis <= _distance * _distance)
        {
            return true;
        }
        return false;
    }

    public static BaseFightObj GetNearestObj(BaseFightObj _obj, Dictionary<int, BaseFightObj> _enemyList, float _distance)
    {
        return GetNearestObj(_obj.position, _enemyList, _distance);
    }

    /// <summary>
    /// Returns whichever value the dictionary enumerates first, without any death or range check,
    /// or null when the list is empty.
    /// </summary>
    public static BaseFightObj GetNextEnemy()
    {

        foreach (var obj in Singleton<ObjectControlMgr>.Instance.defendObjList.Values)
        {
            return obj;
        }

        return null;
    }

    public static BaseFightObj GetNearestObj(Vector3 _position, Dictionary<int, BaseFightObj> _enemyList, float _distance)
    {
        // Copies the dictionary values into a list so the list overload can do the search.
        return GetNearestObj(_position, new List<BaseFightObj>(_enemyList.Values), _distance);
    }

    public static BaseFightObj GetNearestObj(Vector3 _position, List<BaseFightObj> _enemyList, float _distance)
    {
        BaseFightObj nearestObj = null;
        // `sqrDis` starts as the squared limit and shrinks to each accepted object's squared
        // distance. Because the test is `<=`, ties go to the later object. For example, with limit
        // 10 (100), objects at 6 (36) and then 8 (64) leave the one at 6.
        float sqrDis = _distance * _distance;
        for (var i = 0; i < _enemyList.Count; i++)
        {
            var obj = _enemyList[i];
            if (obj == null)
            {
                continue;
            }
            if (obj.IsDeath())
            {
                continue;
            }

            float tmpSqrDis = (_position.SetY(0) - obj.position.SetY(0)).sqrMagnitude;
            if (tmpSqrDis <= sqrDis)
            {
                nearestObj = obj;
                sqrDis = tmpSqrDis;
            }
        }


        return nearestObj;
    }

    public static BaseFightObj GetNearestObj(Vector3 _position, Dictionary<int, BaseFightObj> _enemyList, float _distance, List<int> _exceptList)
    {
        BaseFightObj nearestObj = null;
        float sqrDis = _distance * _distance;

        foreach (var obj in _enemyList.Values)
        {
            if (obj == null)
            {
                continue;
            }
            if (obj.IsDeath())
            {
                continue;
            }
            var flag = false;
            // Each candidate's `sid` is checked against `_exceptList` with a linear scan, and any
            // match is skipped.
            foreach (var exceptSid in _exceptList)
            {
                if (exceptSid == obj.sid)
                {
                    flag = true;
                    break;
                }
            }

            if (flag)
            {
                continue;
            }

            float tmpSqrDis = (_position.SetY(0) - obj.position.SetY(0)).sqrMagnitude;
            if (tmpSqrDis <= sqrDis)
            {
                nearestObj = obj;
                sqrDis = tmpSqrDis;
            }
        }


        return nearestObj;
    }


    public static BaseFightObj GetFurthestObj(BaseFightObj _obj, Dictionary<int, BaseFightObj> _enemyList, float _distance)
    {
        return GetFurthestObj(_obj.position, _enemyList, _distance);
    }

    public static BaseFightObj GetFurthestObj(Vector3 _position, Dictionary<int, BaseFightObj> _enemyList, float _distance)
    {
        BaseFightObj furthestObj = null;
        float sqrDis = _distance * _distance;
        // Keeps the largest squared distance seen that is still within the squared limit, starting
        // from 0. Ties go to the later object, and an object exactly at the position can still be
        // chosen when nothing else is in range.
        float furthestDis = 0;

        foreach (var obj in _enemyList.Values)
        {
            if (obj == null)
            {
                continue;
            }
            if (obj.IsDeath())
            {
                continue;
            }

            float tmpSqrDis = (_position.SetY(0) - obj.position.SetY(0)).sqrMagnitude;
            if (tmpSqrDis >= furthestDis && tmpSqrDis <= sqrDis)
            {
                furthestObj = obj;
                furthestDis = tmpSqrDis;
            }
        }

        return furthestObj;
    }

    public static BaseFightObj GetAttributeMinObj(Vector3 _position, AttributeType _type, Dictionary<int, BaseFightObj> _objList, float _distance)
    {
        BaseFightObj returnObj = null;
        float minValue = 0f;
        foreach (var obj in _objList.Values)
        {
            if (obj == null)
            {
                continue;
            }
            if (obj.IsDeath())
            {
                continue;
            }

            if (WithinTheRange(_position, obj.position, _distance))
            {
                float curValue = obj.GetAttributeValue(_type);
                // A `minValue` of 0 stands for "nothing chosen yet", so the first object in range
                // sets it. For example, in-range values 5, 3 and 4 select the object with 3.
                if (minValue == 0f)
                {
                    returnObj = obj;
                    minValue = curValue;
                }
                if (curValue < minValue)
                {
                    returnObj = obj;
                    minValue = curValue;
                }
            }
        }

        return returnObj;
    }

    public static BaseFightObj GetAttributeMaxObj(Vector3 _position, AttributeType _type, Dictionary<int, BaseFightObj> _objList, float _distance)
    {
        BaseFightObj returnObj = null;
        // `maxValue` starts at 0, so only objects whose attribute is above 0 can be chosen; if
        // every in-range value is 0 or less, the result is null.
        float maxValue = 0f;
        foreach (var obj in _objList.Values)
        {
            if (obj == null)
            {
                continue;
            }
            if (obj.IsDeath())
            {
                continue;
            }

            if (WithinTheRange(_position, obj.position, _distance))
            {
                float curValue = obj.GetAttributeValue(_type);
                if (curValue > maxValue)
                {
                    returnObj = obj;
                    maxValue = curValue;
                }
            }
        }

        return returnObj;
    }
    /// <summary>
    /// 在范围内的非死亡对象中随机选择
    /// </summary>
    public static BaseFightObj GetRandomObj(Vector3 _position, Dictionary<int, BaseFightObj> _objList, float _distance)
    {
        var list = new List<BaseFightObj>();
        foreach (var obj in _objList.Values)
        {
            if (obj == null || obj.IsDeath())
            {
                continue;
            }
            if (WithinTheRange(_position, obj.position, _distance))
            {
                list.Add(obj);
            }
        }
        if (list.Count == 0)
        {
            return null;
        }
        // The integer `Random.Range` excludes its upper bound, so the index falls in 0..Count-1.
        var index = UnityEngine.Random.Range(0, list.Count);
        return list[index];
    }
    /// <summary>
    /// 获取最大伤害对象
    /// </summary>
    public static BaseFightObj GetDamageMaxObj(Vector3 _position, Dictionary<int, BaseFightObj> _objList, float _distance)
    {
        BaseFightObj returnObj = null;
        // Starting at -10000 lets zero and small negative damage totals win; an object is chosen
        // only if its total from `DungeonMgr`, keyed by `sid`, is above -10000.
        float maxValue = -10000;
        foreach (var obj in _objList.Values)
        {
            if (obj == null)
            {
                continue;
            }
            if (obj.IsDeath())
            {
                continue;
            }

            if (WithinTheRange(_position, obj.position, _distance))
            {
                float curValue = Singleton<DungeonMgr>.Instance.GetDamageValue(obj.sid);
                if (curValue > maxValue)
                {
                    returnObj = obj;
                    maxValue = curValue;
                }
            }
        }

        return returnObj;
    }

    public static BaseFightObj GetDamageMinObj(Vector3 _position, Dictionary<int, BaseFightObj> _objList, float _distance)
    {
        // Returns null when no live object is in range.
        BaseFightObj returnObj = null;
        float minValue = 0;
        foreach (var obj in _objList.Values)
        {
            if (obj == null)
            {
                continue;
            }
            if (obj.IsDeath())
            {
                continue;
            }

            if (WithinTheRange(_position, obj.position, _distance))
            {
                float curValue = Singleton<DungeonMgr>.Instance.GetDamageValue(obj.sid);
                // The first object in range sets the starting minimum; later objects replace it
                // only when their recorded damage is lower.
                if (returnObj == null)
                {
                    returnObj = obj;
                    minValue = curValue;
                }
                if (curValue < minValue)
                {
                    returnObj = obj;
                    minValue = curValue;
                }
            }
        }

        return returnObj;
    }

    /// <summary>
    /// Ring test: the outer radius is widened by the target's `radius` but the inner one is not.
    /// For example, with max 5, min 2 and target radius 1, a distance of 5.5 passes and 1.5 fails.
    /// </summary>
    public static bool CheckCircleRange(BaseFightObj _actor, Vector3 _startPos, float _maxRadius, float _minRadius)
    {
        Vector3 _targetPos = _actor.position;
        _targetPos.y = 0;
        _startPos.y = 0;
        if (Vector3.Distance(_targetPos, _startPos) <= _maxRadius + _actor.radius && Vector3.Distance(_targetPos, _startPos) >= _minRadius)
        {
            return true;
        }
        return false;
    }

    public static bool CheckSectorRange(BaseFightObj _effectObj, Vector3 _startPos, Vector3 castForWard, float _radius, float _angle)
    {
        Vector3 _targetPos = _effectObj.position;
        _targetPos.y = 0;
        _startPos.y = 0;
        castForWard.y = 0;
        //判断目标距离是否在范围内
        if (Vector3.Distance(_targetPos, _startPos) > _radius + _effectObj.radius)
        {
            return false;
        }

        //判断是否在扇形内
        Vector3 v = _targetPos - _startPos;
        float _dot = Vector3.Dot(castForWard.normalized, v.normalized);
        // The dot of 1 is special-cased to an angle of 0. A dot that float error pushes just past
        // ±1 makes `Acos` return NaN, which the next test counts as inside. A target exactly at
        // the start gives a zero direction and dot 0, so the angle is 90°.
        float _rad = _dot == 1 ? 0 : Mathf.Acos(_dot);

        // Half the sector's full angle in radians, because the angle is measured from the centre
        // line. For example, 90° gives 45°, or about 0.785.
        float _radAngle = _angle * Mathf.Deg2Rad / 2f;

        if (float.IsNaN(_rad) || _rad <= _radAngle)
        {
            return true;
        }

        return false;
    }

    public static bool CheckLineRange(BaseFightObj _actor, Vector3 _startPos, Quaternion rotation, float _width, float _height)
    {
        // The corners use half of the given width on each side, and the length is extended by the
        // target's radius. For example, width 2, height 6 and radius 0.5 span 1 unit to each side
        // and 6.5 forward along the rotation.
        float radius = _width / 2;
        Vector3 targetPos = _actor.position;
        targetPos.y = 0;
        _startPos.y = 0;
        _height += _actor.radius;
        _width += _actor.radius;
        Vector3 topLeft = _startPos + rotation * Vector3.left * radius;
        Vector3 topright = _startPos + rotation * Vector3.right * radius;
        Vector3 downLeft = topLeft + rotation * Vector3.forward * _height;
        Vector3 downRight = topright + rotation * Vector3.forward * _height;

        return IsInRect(targetPos, downLeft, downRight, topright, topLeft);
    }

    /// <summary>
    /// The four corners go around the rectangle in order. The point is inside when, for each pair
    /// of opposite edges, the two cross products do not share a sign, meaning the point lies
    /// between those edges. A zero product means the point is on an edge, which counts as inside.
    /// </summary>
    static bool IsInRect(Vector3 point, Vector3 v0, Vector3 v1, Vector3 v2, Vector3 v3)
    {

        float px = point.x, py = point.z,
              ax = v0.x, ay = v0.z,
              bx = v1.x, by = v1.z,
              cx = v2.x, cy = v2.z,
              dx = v3.x, dy = v3.z;

        return 0 >= Multiply(px, py, ax, ay, bx, by) * Multiply(px, py, dx, dy, cx, cy) && 0 >= Multiply(px, py, dx, dy, ax, ay) * Multiply(px, py, cx, cy, bx, by);
    }

    /// <summary>
    /// 2D cross product of (p1 - p0) and (p2 - p0). Its sign shows which side of the line through
    /// p0 and p2 the point p1 is on, and it is 0 when p1 is on that line.
    /// </summary>
    static float Multiply(float p1x, float p1y, float p2x, float p2y, float p0x, float p0y)
    {
        return (p1x - p0x) * (p2y - p0y) - (p2x - p0x) * (p1y - p0y);
    }


}
