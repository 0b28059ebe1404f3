/*
 * Holds player mode prefabs assigned on a ScriptableObject and returns new instances of them by
 * name. Deserialize builds the name map and must run before GetMode.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerModeListConfig : ScriptableObject
{

    [Header("预设资源")]
    public List<GameObject> modeList;

    public Dictionary<string, GameObject> _dicMode;

    public void Deserialize()
    {
        this._dicMode = new Dictionary<string, GameObject>();
        if (this.modeList != null)
        {
            foreach (var prefab in this.modeList)
            {
                // Unity's bool test skips null and destroyed entries. For a repeated name, the
                // later prefab is kept.
                if (!prefab)
                {
                    continue;
                }
                this._dicMode[prefab.name] = prefab;
            }
        }
    }

    public GameObject GetMode(string name)
    {
        GameObject prefab = null;
        this._dicMode.TryGetValue(name, out prefab);
        if (!prefab)
        {
            Debugger.LogError("Cannot find mode with name " + name);
            return null;
        }
        // Each call creates a separate scene object from the prefab.
        return Instantiate(prefab);
    }
}
