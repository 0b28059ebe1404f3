/*
 * Holds road clip prefabs assigned on a ScriptableObject, maps them by name in Deserialize, and
 * returns new instances by name. Deserialize must run before GetRoadClip.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoadClipListConfig : ScriptableObject
{

    [Header("赛道预设")]
    public List<GameObject> roadClipList;

    public Dictionary<string, GameObject> _dic;

    public void Deserialize()
    {
        this._dic = new Dictionary<string, GameObject>();
        if (this.roadClipList != null)
        {
            foreach (var prefab in this.roadClipList)
            {
                if (!prefab)
                {
                    continue;
                }
                this._dic[prefab.name] = prefab;
            }
        }
    }

    public GameObject GetRoadClip(string name)
    {
        GameObject prefab = null;
        this._dic.TryGetValue(name, out prefab);
        if (!prefab)
        {
            Debugger.LogError("Cannot find image with name " + name);
            return null;
        }
        return Instantiate(prefab);
    }

    /// <summary>
    /// Counts the serialized list itself, so null entries and repeated names are included. The
    /// result can exceed the number of names GetRoadClip can find.
    /// </summary>
    public int GetRoadNum()
    {
        return this.roadClipList.Count;
    }
}
