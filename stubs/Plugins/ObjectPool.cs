// Stands in for the object pool extensions (CreatePool, Spawn, Recycle, RecycleAll) on GameObject and Component.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class ObjectPoolExtensions
{
    static readonly Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();
    static readonly Dictionary<GameObject, GameObject> owners = new Dictionary<GameObject, GameObject>();

    public static void CreatePool(this GameObject prefab, int initialPoolSize)
    {
        foreach (GameObject dead in owners.Keys.Where(o => !o).ToList()) owners.Remove(dead);
        foreach (GameObject dead in pools.Keys.Where(o => !o).ToList()) pools.Remove(dead);
        if (!pools.TryGetValue(prefab, out List<GameObject> pool)) pools[prefab] = pool = new List<GameObject>();
        pool.RemoveAll(o => !o);
        bool active = prefab.activeSelf;
        prefab.SetActive(false);
        while (pool.Count < initialPoolSize)
        {
            GameObject obj = Object.Instantiate(prefab);
            owners[obj] = prefab;
            pool.Add(obj);
        }
        prefab.SetActive(active);
    }

    public static void CreatePool<T>(this T prefab, int initialPoolSize) where T : Component => prefab.gameObject.CreatePool(initialPoolSize);

    public static GameObject Spawn(this GameObject prefab) => prefab.Spawn(prefab.transform.position);

    public static GameObject Spawn(this GameObject prefab, Vector3 position)
    {
        GameObject obj;
        if (!pools.TryGetValue(prefab, out List<GameObject> pool))
            obj = Object.Instantiate(prefab, position, prefab.transform.rotation);
        else
        {
            pool.RemoveAll(o => !o);
            if (pool.Count == 0)
                owners[obj = Object.Instantiate(prefab, position, prefab.transform.rotation)] = prefab;
            else
            {
                obj = pool[pool.Count - 1];
                pool.RemoveAt(pool.Count - 1);
                obj.transform.position = position;
                obj.transform.rotation = prefab.transform.rotation;
            }
        }
        obj.SetActive(true);
        return obj;
    }

    public static T Spawn<T>(this T prefab, Vector3 position) where T : Component => prefab.gameObject.Spawn(position).GetComponent<T>();

    public static void Recycle(this GameObject obj)
    {
        if (!owners.TryGetValue(obj, out GameObject prefab)) Object.Destroy(obj);
        else if (!pools[prefab].Contains(obj))
        {
            pools[prefab].Add(obj);
            obj.SetActive(false);
        }
    }

    public static void Recycle<T>(this T obj) where T : Component => obj.gameObject.Recycle();

    public static void RecycleAll(this GameObject prefab)
    {
        foreach (GameObject obj in owners.Where(o => o.Key && o.Value == prefab).Select(o => o.Key).ToList()) obj.Recycle();
    }
}
