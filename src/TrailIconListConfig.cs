/*
 * Maps trail icon sprites assigned on a ScriptableObject by their names and returns a copy of a
 * named sprite. Deserialize builds the map and must run before GetSprite.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrailIconListConfig : ScriptableObject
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
                // Null or destroyed sprites are skipped, and a later sprite with the same name
                // wins.
                if (!sprite)
                {
                    continue;
                }
                this._dicMode[sprite.name] = sprite;
            }
        }
    }

    public Sprite GetSprite(string name)
    {
        Sprite sprite = null;
        this._dicMode.TryGetValue(name, out sprite);
        if (!sprite)
        {
            Debugger.LogError("Cannot find Sprite with name " + name);
            return null;
        }
        // Instantiate makes a new Sprite object on each call instead of returning the stored
        // asset.
        return Instantiate(sprite);
    }
}
