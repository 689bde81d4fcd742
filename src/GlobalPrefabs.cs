using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lists prefabs by name for code that makes objects without a scene reference.
/// </summary>
public class GlobalPrefabs : MonoBehaviour
{
    public static Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

    public GameObject[] PrefabList;

    void Awake()
    {
        foreach (var prefab in PrefabList)
            Prefabs[prefab.name] = prefab;
    }
}
