using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One pool of ObjectPoolManager: inactive copies of one prefab, handed out to spawners.
/// </summary>
public class ObjectPool
{
    List<GameObject> objects = new List<GameObject>();

    public void Add(GameObject obj)
    {
        objects.Add(obj);
    }

    /// <summary>
    /// An inactive copy for a spawner to place and activate; null when every copy is in use.
    /// </summary>
    public GameObject GetObject()
    {
        for (int i = 0; i < objects.Count; i++)
        {
            if (!objects[i].activeSelf)
            {
                return objects[i];
            }
        }
        return null;
    }

    public void AllInActive()
    {
        for (int i = 0; i < objects.Count; i++)
        {
            objects[i].SetActive(false);
        }
    }
}
