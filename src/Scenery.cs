using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One wall piece of the scenery. Its renderers sit under three group roots, one per scenery
/// material of a theme, and ReplaceMaterial swaps each group to that theme's material.
/// </summary>
public class Scenery : MonoBehaviour
{
    [Header("三组模型的根节点（对应三种环境材质）")]
    public Transform[] groupRoots = new Transform[3];

    private List<MeshRenderer>[] listMeshRenderer;

    /// <summary>
    /// Collects the mesh renderers under each group root. ScenerySys calls it after every layout,
    /// so renderers added or removed since are picked up.
    /// </summary>
    public void InitListMeshRenderer()
    {
        listMeshRenderer = new List<MeshRenderer>[groupRoots.Length];
        for (int i = 0; i < groupRoots.Length; i++)
        {
            listMeshRenderer[i] = new List<MeshRenderer>();
            if (groupRoots[i] != null)
            {
                listMeshRenderer[i].AddRange(groupRoots[i].GetComponentsInChildren<MeshRenderer>(true));
            }
        }
    }

    /// <summary>
    /// Group 0 takes the first material, group 1 the second, group 2 the third. The material itself is
    /// assigned, not a copy, so EnvironmentMgr's colour tweens on it show on every piece.
    /// </summary>
    public void ReplaceMaterial(Material _material_01, Material _material_02, Material _material_03)
    {
        if (listMeshRenderer == null)
        {
            InitListMeshRenderer();
        }
        Material[] materials = { _material_01, _material_02, _material_03 };
        for (int i = 0; i < listMeshRenderer.Length && i < materials.Length; i++)
        {
            foreach (MeshRenderer meshRenderer in listMeshRenderer[i])
            {
                meshRenderer.material = materials[i];
            }
        }
    }
}
