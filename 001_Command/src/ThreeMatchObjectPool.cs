/*
 * Pools GameObjects per prefab under one container that survives scene loads, and matches
 * instances to prefabs by name. Init must run first, since it creates the container and the
 * per-prefab lists and fills each list with inactive copies. GetObject hands out the oldest pooled
 * copy. When the pool is empty and canGrow is set, it creates a fresh one instead. PoolObject
 * deactivates a copy and files it back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池管理器
/// </summary>
public class ThreeMatchObjectPool : MonoBehaviour
{
    public GameObject[] prefabs;
    public List<GameObject>[] pooledObjects;
    public int[] amountToBuffer = new int[4];

    public int defaultBufferAmount = 5;
    public bool canGrow = true;

    private GameObject containerObject;

    public void Init()
    {
        containerObject=new GameObject("ThreeMatchObjectPool");
        DontDestroyOnLoad(containerObject);
        //初始化对象池
        pooledObjects = new List<GameObject>[prefabs.Length];
        int poolIndex = 0;
        foreach(GameObject prefab in prefabs)
        {
            pooledObjects[poolIndex] = new List<GameObject>();

            int bufferAmount;
            // Buffer sizes come from amountToBuffer by prefab index; prefabs past its end, such as
            // the fifth with the default four entries, get defaultBufferAmount.
            if (poolIndex < amountToBuffer.Length)
            {
                bufferAmount = amountToBuffer[poolIndex];
            }
            else
            {
                bufferAmount = defaultBufferAmount;
            }


            for (int i=0;i< bufferAmount;i++)
            {
                GameObject obj = (GameObject)Instantiate(prefab);
                // The copy is renamed to the prefab's name because both lookups match by name.
                obj.name = prefab.name;
                PoolObject(obj);
            }
            poolIndex++;
        }
    }

    public GameObject GetObject(GameObject objectType)
    {
        for(int i=0;i< prefabs.Length;i++)
        {
            GameObject prefab = prefabs[i];
            if(prefab.name==objectType.name)
            {
                if(pooledObjects[i].Count>0)
                {
                    GameObject pooledGameObject = pooledObjects[i][0];
                    pooledObjects[i].RemoveAt(0);
                    if(pooledGameObject==null)
                    {
                        Debug.LogError(i);
                    }
                    // The copy is detached from the container but is still inactive; the caller
                    // has to activate it.
                    pooledGameObject.transform.SetParent(null);
                    return pooledGameObject;
                }
                else if(canGrow)
                {
                    GameObject obj = Instantiate(prefabs[i]) as GameObject;
                    obj.name = prefabs[i].name;
                    return obj;
                }
                // Reached when the list is empty and growth is off, so the call returns null.
                break;
            }
        }
        return null;
    }

    public void PoolObject(GameObject obj)
    {
        for(int i=0;i<prefabs.Length;i++)
        {
            if(prefabs[i].name==obj.name)
            {
                try
                {
                    obj.SetActive(false);
                    obj.transform.SetParent(containerObject.transform);
                    pooledObjects[i].Add(obj);
                }
                catch(Exception e)
                {
                    Debug.Log(e);
                }

                return;
            }
        }

    }
}
