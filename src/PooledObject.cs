using UnityEngine;

/// <summary>
/// An instance that belongs to an ObjectPoolManager pool.
/// </summary>
public class PooledObject : MonoBehaviour
{
    [System.NonSerialized]
    public ObjectPoolManager pool;
    [System.NonSerialized]
    public bool inUse;

    /// <summary>
    /// Hands the instance back to its pool, inactive.
    /// </summary>
    public void ReleaseInstance()
    {
        inUse = false;
        gameObject.SetActive(false);
        transform.SetParent(pool.transform, false);
    }
}
