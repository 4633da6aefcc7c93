/*
 * Each configured prefab gets a list of PooledObject instances keyed by the prefab's name; Awake
 * builds and preloads the lists, GetObjectInstance reuses the first instance not marked inUse, and
 * GenerateObjectInstanceAsync grows a pool by one a frame later. Spare instances sit inactive
 * under this object, where ReleaseInstance returns them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools of instances of its prefabs, looked up by prefab name. Each pool is filled ahead in Awake;
/// GetObjectInstance hands out a free one, GenerateObjectInstanceAsync makes a new one next frame.
/// </summary>
public class ObjectPoolManager : MonoBehaviour
{
    [Serializable]
    public struct Pool
    {
        public GameObject prefab;
        public int preloadCount;
    }

    static ObjectPoolManager m_instance;

    [SerializeField]
    Pool[] m_pools;

    Dictionary<string, List<PooledObject>> m_instances = new Dictionary<string, List<PooledObject>>();

    void Awake()
    {
        m_instance = this;
        for (int i = 0; i < m_pools.Length; i++)
        {
            // The list must exist before CreateInstance runs, since it reads the list's Count and
            // adds to it; two prefabs with the same name share one key, and the later pool's new
            // list replaces the earlier one.
            m_instances[m_pools[i].prefab.name] = new List<PooledObject>();
            for (int count = 0; count < m_pools[i].preloadCount; count++)
            {
                CreateInstance(m_pools[i].prefab);
            }
        }
    }

    PooledObject CreateInstance(GameObject prefab)
    {
        GameObject go = Instantiate(prefab);
        // The suffix is the list size before adding, so three preloads of a prefab named Coin
        // become Coin0, Coin1 and Coin2.
        go.name = prefab.name + m_instances[prefab.name].Count;
        go.SetActive(false);
        go.transform.SetParent(transform, false);

        PooledObject pooled = go.GetComponent<PooledObject>();
        pooled.pool = this;
        m_instances[prefab.name].Add(pooled);
        return pooled;
    }

    /// <summary>
    /// Marks the instance taken before activating it; position and rotation are set in world space
    /// after parenting, while scale is local.
    /// </summary>
    static PooledObject Place(PooledObject pooled, Transform parent, Vector3 pos, Quaternion rot, Vector3 scale)
    {
        pooled.inUse = true;
        pooled.transform.SetParent(parent, false);
        pooled.transform.position = pos;
        pooled.transform.rotation = rot;
        pooled.transform.localScale = scale;
        pooled.gameObject.SetActive(true);
        return pooled;
    }

    /// <summary>
    /// A free instance placed and active, or null when the pool has none free.
    /// </summary>
    public static PooledObject GetObjectInstance(string prefabName, Transform parent, Vector3 pos, Quaternion rot, Vector3 scale)
    {
        // A prefab name with no pool throws KeyNotFoundException here instead of returning null.
        List<PooledObject> instances = m_instance.m_instances[prefabName];
        for (int i = 0; i < instances.Count; i++)
        {
            if (!instances[i].inUse)
            {
                return Place(instances[i], parent, pos, rot, scale);
            }
        }
        return null;
    }

    public static void GenerateObjectInstanceAsync(string prefabName, Transform parent, Vector3 pos, Quaternion rot, Vector3 scale, Action<PooledObject> callback)
    {
        m_instance.StartCoroutine(m_instance.GenerateInstance(prefabName, parent, pos, rot, scale, callback));
    }

    IEnumerator GenerateInstance(string prefabName, Transform parent, Vector3 pos, Quaternion rot, Vector3 scale, Action<PooledObject> callback)
    {
        // Waiting one frame means the callback runs later, never inside the
        // GenerateObjectInstanceAsync call itself.
        yield return null;

        for (int i = 0; i < m_pools.Length; i++)
        {
            if (m_pools[i].prefab.name == prefabName)
            {
                callback(Place(CreateInstance(m_pools[i].prefab), parent, pos, rot, scale));
                yield break;
            }
        }
        // An unknown prefab name reaches the callback as null, so callers must check it.
        callback(null);
    }
}
