/*
 * Hands out clones per prefab and takes them back: GetObj reuses an inactive clone of the same
 * prefab before instantiating, while recycling only deactivates, so an object keeps its parent
 * until reused.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton pool per prefab: a recycled object is only deactivated, and GetObj hands it out again
/// before cloning a new one.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    private static ObjectPool _instance;
    public static ObjectPool _Instance
    {
        get
        {
            return _instance;
        }
    }

    //每种预制体克隆出的物体
    private Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

    private void Awake()
    {
        // Only the first pool claims _Instance; a later one stays in the scene but is never
        // reached through it.
        if (_instance != null)
        {
            return;
        }

        _instance = this;
    }

    //获取物体
    public GameObject GetObj(GameObject prefab, Transform parent)
    {
        if (!pools.ContainsKey(prefab))
        {
            pools.Add(prefab, new List<GameObject>());
        }

        // Destroyed clones compare equal to null and are skipped.
        GameObject obj = pools[prefab].Find(o => o != null && !o.activeSelf);
        if (obj == null)
        {
            obj = Instantiate(prefab, parent);
            pools[prefab].Add(obj);
        }

        // A reused clone may sit under another parent; false keeps its local position.
        obj.transform.SetParent(parent, false);
        obj.SetActive(true);
        return obj;
    }

    //回收物体
    public void RecycleObj(GameObject obj)
    {
        obj.SetActive(false);
    }

    //回收父物体下所有激活的物体
    public void RecycleAllChildren(Transform parent)
    {
        // Deactivating leaves childCount unchanged, so every index stays valid through the loop.
        for (int i = 0; i < parent.childCount; i++)
        {
            if (parent.GetChild(i).gameObject.activeSelf)
            {
                RecycleObj(parent.GetChild(i).gameObject);
            }
        }
    }
}
