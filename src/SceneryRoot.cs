using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root of one scenery segment. ScenerySys gathers listScenery from every segment it builds, so
/// theme changes reach each wall piece.
/// </summary>
public class SceneryRoot : MonoBehaviour
{
    [Header("该段场景里的墙面")]
    public List<Scenery> listScenery;
}
