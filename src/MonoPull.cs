using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Object pool. Copies keep their prefab's name, so Pop finds them by it.
/// </summary>
public class MonoPull : MonoBehaviour
{
    public GameObject[] prefabs;
    public int copiesOfEach = 5;

    List<GameObject> pool = new List<GameObject>();

    public void Init()
    {
        foreach (GameObject prefab in prefabs)
        {
            for (int i = 0; i < copiesOfEach; i++)
            {
                MakeCopy(prefab);
            }
        }
    }

    /// <summary>
    /// Returns a free copy of the named prefab, activated. When every copy is in use, one more is made.
    /// </summary>
    public GameObject Pop(string name)
    {
        GameObject result = pool.Find(obj => obj.name == name && !obj.activeSelf);
        if (result == null)
        {
            result = MakeCopy(System.Array.Find(prefabs, prefab => prefab.name == name));
        }
        result.SetActive(true);
        return result;
    }

    GameObject MakeCopy(GameObject prefab)
    {
        GameObject copy = Instantiate(prefab);
        copy.name = prefab.name;
        copy.SetActive(false);
        copy.transform.SetParent(transform);
        pool.Add(copy);
        return copy;
    }
}
