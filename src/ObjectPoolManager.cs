using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools of inactive copies, one per prefab name (Resources "Prefabs/" + name). It outlives scene
/// loads like the particle managers, so leftovers are turned off when a play scene starts.
/// </summary>
public class ObjectPoolManager : MonoBehaviour
{
    Dictionary<string, ObjectPool> poolTable;

    private static ObjectPoolManager sInstance;

    public static ObjectPoolManager Instance
    {
        get
        {
            if (sInstance == null)
            {
                GameObject obj = new GameObject("_ObjectPoolManager");
                sInstance = obj.AddComponent<ObjectPoolManager>();
                DontDestroyOnLoad(obj);
            }

            return sInstance;
        }
        private set
        {

        }
    }

    void Awake()
    {
        if (sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            if (sInstance != this)
                Destroy(gameObject);
        }

        poolTable = new Dictionary<string, ObjectPool>();
    }

    // Makes count inactive copies of the prefab, once: the manager outlives the play scenes.
    public void ReadyPool(string name, int count)
    {
        if (poolTable.ContainsKey(name)) return;

        ObjectPool pool = new ObjectPool();
        poolTable.Add(name, pool);

        GameObject prefab = Resources.Load<GameObject>("Prefabs/" + name);
        for (int i = 0; i < count; i++)
        {
            GameObject obj = Instantiate(prefab, transform);
            obj.SetActive(false);
            pool.Add(obj);
        }
    }

    public ObjectPool GetPool(string name)
    {
        return poolTable[name];
    }

    public void AllInActive()
    {
        List<ObjectPool> pools = new List<ObjectPool>(poolTable.Values);
        for (int i = 0; i < pools.Count; i++)
        {
            pools[i].AllInActive();
        }
    }
}
