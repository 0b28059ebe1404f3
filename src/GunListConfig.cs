/*
 * Keeps four name-keyed prefab tables, for guns, bullets, hit effects and death effects, each
 * built by Deserialize from its inspector-assigned list. Deserialize must run before any getter.
 * GetGunMode returns a new instance of the gun prefab, while the bullet and effect getters return
 * the stored prefab itself, so callers instantiate those as needed.
 */
using System.Collections.Generic;
using UnityEngine;

public class GunListConfig : ScriptableObject
{

    [Header("枪预设资源")]
    public List<GameObject> modeList_Gun;
    [Header("子弹预设资源")]
    public List<GameObject> bulletList;
    [Header("打击特效预设资源")]
    public List<GameObject> hitEffectList;
    [Header("死亡特效预设资源")]
    public List<GameObject> dieEffectList;

    /// <summary>
    /// Unity does not serialize these dictionaries; they are filled only by Deserialize and stay
    /// null until it runs.
    /// </summary>
    public Dictionary<string, GameObject> _dicGunMode;
    public Dictionary<string, GameObject> _dicBullet;
    public Dictionary<string, GameObject> _dicHitEffect;
    public Dictionary<string, GameObject> _dicDieEffect;

    /// <summary>
    /// Each list is handled on its own: a null list leaves its dictionary empty, null or destroyed
    /// entries are skipped, and when names are equal the later prefab wins.
    /// </summary>
    public void Deserialize()
    {
        this._dicGunMode = new Dictionary<string, GameObject>();
        if (this.modeList_Gun != null)
        {
            foreach (var prefab in this.modeList_Gun)
            {
                if (!prefab)
                {
                    continue;
                }
                this._dicGunMode[prefab.name] = prefab;
            }
        }
        this._dicBullet = new Dictionary<string, GameObject>();
        if (this.bulletList != null)
        {
            foreach (var prefab in this.bulletList)
            {
                if (!prefab)
                {
                    continue;
                }
                this._dicBullet[prefab.name] = prefab;
            }
        }
        this._dicHitEffect = new Dictionary<string, GameObject>();
        if (this.hitEffectList != null)
        {
            foreach (var prefab in this.hitEffectList)
            {
                if (!prefab)
                {
                    continue;
                }
                this._dicHitEffect[prefab.name] = prefab;
            }
        }
        this._dicDieEffect = new Dictionary<string, GameObject>();
        if (this.dieEffectList != null)
        {
            foreach (var prefab in this.dieEffectList)
            {
                if (!prefab)
                {
                    continue;
                }
                this._dicDieEffect[prefab.name] = prefab;
            }
        }
    }

    /// <summary>
    /// Returns null and logs an error when the name is absent or the stored prefab has been
    /// destroyed. Otherwise it returns a fresh scene instance.
    /// </summary>
    public GameObject GetGunMode(string name)
    {
        GameObject prefab = null;
        this._dicGunMode.TryGetValue(name, out prefab);
        if (!prefab)
        {
            Debugger.LogError("Cannot find mode with name " + name);
            return null;
        }
        return Instantiate(prefab);
    }

    public GameObject GetBulletMode(string name)
    {
        GameObject prefab = null;
        this._dicBullet.TryGetValue(name, out prefab);
        if (!prefab)
        {
            Debugger.LogError("Cannot find mode with name " + name);
            return null;
        }
        // Not instantiated: every caller gets the same prefab object, so changes made to it are
        // seen by later callers.
        return prefab;
    }

    /// <summary>
    /// Uses the same lookup as GetBulletMode, against the hit effect table, and also returns the
    /// shared prefab.
    /// </summary>
    public GameObject GetHitEffect(string name)
    {
        GameObject prefab = null;
        this._dicHitEffect.TryGetValue(name, out prefab);
        if (!prefab)
        {
            Debugger.LogError("Cannot find mode with name " + name);
            return null;
        }
        return prefab;
    }

    /// <summary>
    /// Uses the same lookup against the death effect table. The error text does not say which table
    /// missed.
    /// </summary>
    public GameObject GetDieEffect(string name)
    {
        GameObject prefab = null;
        this._dicDieEffect.TryGetValue(name, out prefab);
        if (!prefab)
        {
            Debugger.LogError("Cannot find mode with name " + name);
            return null;
        }
        return prefab;
    }
}
