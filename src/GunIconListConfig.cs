/*
 * Maps gun icon sprites assigned on a ScriptableObject by their names and returns a copy of a
 * named sprite. Deserialize builds the map and must run before GetObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class GunIconListConfig : ScriptableObject
{

    [Header("预设资源")]
    public List<Sprite> modeList;

    public Dictionary<string, Sprite> _dicMode;

    public void Deserialize()
    {
        this._dicMode = new Dictionary<string, Sprite>();
        if (this.modeList != null)
        {
            foreach (var sprite in this.modeList)
            {
                // Null or destroyed sprites are skipped, and the last sprite with a given name
                // wins.
                if (!sprite)
                {
                    continue;
                }
                this._dicMode[sprite.name] = sprite;
            }
        }
    }

    public Sprite GetObject(string name)
    {
        Sprite sprite = null;
        this._dicMode.TryGetValue(name, out sprite);
        if (!sprite)
        {
            Debugger.LogError("Cannot find Sprite with name " + name);
            return null;
        }
        // Instantiate makes a new Sprite object on each call rather than handing back the stored
        // asset.
        return Instantiate(sprite);
    }
}
