/*
 * Hands out pooled card objects built from CommonControlMgr's card prefab and forces a UIWidget at
 * full alpha, so a reused card starts opaque whatever alpha it was left with; Recycle returns
 * cards to the pool.
 */
using UnityEngine;

public class CardPoolManager : Singleton<CardPoolManager>
{
    GameObjectPool OwnCardPool = new GameObjectPool(-1);
    
    public GameObject RequireCard(GameObject _parent, bool _resetPos)
    {
        GameObject go = OwnCardPool.Require(_parent, Singleton<CommonControlMgr>.Instance.PrefabCard, _resetPos);
        var uiWidget = NGUITools.AddMissingComponent<UIWidget>(go);
        uiWidget.alpha = 1f;
        return go;
    }

    public void Recycle(GameObject _card)
    {
        OwnCardPool.Recycle(_card, false);
    }
}
