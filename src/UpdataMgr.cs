using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene behaviour that ticks the registered plain managers each frame. The list is static, so a
/// manager registered before the scene loads, or kept across a reload, is ticked once per frame.
/// </summary>
public class UpdataMgr : MonoBehaviour
{
    private static readonly List<IUpdate> _listUpdate = new List<IUpdate>();

    /// <summary>
    /// Registering the same manager twice keeps one entry.
    /// </summary>
    public static void Rigist(IUpdate update)
    {
        if (update != null && !_listUpdate.Contains(update))
        {
            _listUpdate.Add(update);
        }
    }

    private void Update()
    {
        for (int i = 0; i < _listUpdate.Count; i++)
        {
            _listUpdate[i].Update();
        }
    }
}
