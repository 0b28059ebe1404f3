/*
 * Recolors the running scene between themed looks and scrolls the big-jump texture. A normal look
 * is an EnvSet entry whose colors are tweened with DOTween onto shared Material references over a
 * duration. A boss look from EnvSetBoss is written onto a separate set of boss materials at once,
 * including height-fog values. Two counters pick the next entry of each kind and wrap with modulo,
 * so repeated calls cycle through the lists in order. The L and B keys trigger the same switches
 * as the public SetEnvironment and SetBossEnviroment, and every frame advances the jump-pad
 * texture offset.
 */
using DG.Tweening;
using DG.Tweening.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Colors for one material: albedo goes to the main color and emissionColor to the "_EmissionColor"
/// shader property.
/// </summary>
[System.Serializable]
public class MaterialInfo
{
    [Header("Albedo")]
    public Color albedo;
    [Header("Emission Color")]
    public Color emissionColor;
}
/// <summary>
/// Values for one boss scenery material. It has no albedo, so boss scenery materials keep their
/// main color and only get emission and the three height-fog values.
/// </summary>
[System.Serializable]
public class VerticalMaterialInfo
{
    [Header("Emission")]
    public Color emissionColor;
    [Header("HeightFogStart")]
    public float heightFogStart;
    [Header("HeightFogEnd")]
    public float heightFogEnd;
    [Header("HeightFogColor")]
    public Color heightFogColor;
}
/// <summary>
/// One normal theme. SetEnvironment pairs each MaterialInfo field with the material field of
/// matching name, and backGround drives both cameras.
/// </summary>
[System.Serializable]
public class EnvSet
{
    [Header("地面材质参数")]
    public MaterialInfo roadMaterialInfo;

    [Header("障碍物危险色材质参数")]
    public MaterialInfo obstacleMaterialInfo;

    [Header("会动的危险障碍物材质参数")]
    public MaterialInfo obstacleMoveMaterialInfo;

    [Header("建筑物安全色材质参数")]
    public MaterialInfo safetyMaterialInfo;

    [Header("外景1材质参数")]
    public MaterialInfo environmentMaterialInfo_01;

    [Header("外景2材质参数")]
    public MaterialInfo environmentMaterialInfo_02;

    [Header("外景3材质参数")]
    public MaterialInfo environmentMaterialInfo_03;

    [Header("摄像机背景颜色")]
    public Color backGround = Color.white;

    [Header("雾效")]
    public Color fogColor = Color.white;
}

/// <summary>
/// Boss counterpart of EnvSet, read by SetBossEnvironment; its three scenery entries use
/// VerticalMaterialInfo.
/// </summary>
[System.Serializable]
public class EnvSetBoss
{
    [Header("地面材质参数")]
    public MaterialInfo roadMaterialInfo;

    [Header("障碍物危险色材质参数")]
    public MaterialInfo obstacleMaterialInfo;

    [Header("会动的危险障碍物材质参数")]
    public MaterialInfo obstacleMoveMaterialInfo;

    [Header("建筑物安全色材质参数")]
    public MaterialInfo safetyMaterialInfo;

    [Header("外景1材质参数")]
    public VerticalMaterialInfo environmentMaterialInfo_01;

    [Header("外景2材质参数")]
    public VerticalMaterialInfo environmentMaterialInfo_02;

    [Header("外景3材质参数")]
    public VerticalMaterialInfo environmentMaterialInfo_03;

    [Header("摄像机背景颜色")]
    public Color backGround = Color.white;

    [Header("雾效")]
    public Color fogColor = Color.white;
}

public class EnvironmentMgr : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is null until an EnvironmentMgr has woken.
    /// </summary>
    public static EnvironmentMgr Instance;

    /// <summary>
    /// Normal themes, picked by currentEnvIndex modulo Count. The list must hold at least one
    /// entry, because an integer modulo by a Count of zero throws DivideByZeroException.
    /// </summary>
    public List<EnvSet> listEnvSet;
    [Header("主摄像机")]
    public Camera mainCamera;
    [Header("角色抓拍摄像机")]
    public Camera closeUpCamera;
    #region 材质
    #region 跑酷普通场景材质
    /// <summary>
    /// Changing these Material objects recolors every renderer that shares them at once.
    /// </summary>
    [Header("地面材质")]
    public Material roadMaterial;
    [Header("危险色材质")]
    public Material obstacleMaterial;
    [Header("会动的障碍物材质")]
    public Material obstacleMoveMaterial;
    [Header("安全色材质")]
    public Material safetyMaterial;

    [Header("外景材质1")]
    public Material environmentMaterial_01;
    [Header("外景材质1")]
    public Material environmentMaterial_02;
    [Header("外景材质1")]
    public Material environmentMaterial_03;
    #endregion
    #region 跑酷BOSS场景材质
    /// <summary>
    /// Boss themes, picked by currentBossEnvIndex modulo Count, with the same non-empty requirement
    /// as listEnvSet.
    /// </summary>
    public List<EnvSetBoss> listEnvSetBoss;
    [Header("BOSS地面材质")]
    public Material roadMaterial_BOSS;
    [Header("BOSS危险色材质")]
    public Material obstacleMaterial_BOSS;
    [Header("BOSS会动的障碍物材质")]
    public Material obstacleMoveMaterial_BOSS;
    [Header("BOSS安全色材质")]
    public Material safetyMaterial_BOSS;

    [Header("BOSS外景材质1")]
    public Material environmentMaterial_01_BOSS;
    [Header("BOSS外景材质1")]
    public Material environmentMaterial_02_BOSS;
    [Header("BOSS外景材质1")]
    public Material environmentMaterial_03_BOSS;
    #endregion
    #endregion

    public ScenerySys scenerySys;
    private int index;
    /// <summary>
    /// Number of normal switches made so far; the next theme is this value modulo listEnvSet.Count.
    /// </summary>
    private int currentEnvIndex;
    /// <summary>
    /// Same counter for boss switches, taken modulo listEnvSetBoss.Count.
    /// </summary>
    private int currentBossEnvIndex;

    [Header("大跳板的材质")]
    public Material bigJumpMaterial;
    /// <summary>
    /// Accumulated seconds fed into the jump-pad texture offset; it only grows.
    /// </summary>
    private float offset_Y;

    private void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    private float tweenTimer = 1f;
    // Update is called once per frame
    void Update()
    {
        // Pressing L runs the same step as SetEnvironment(). With three themes, successive presses
        // pick 0, 1, 2, 0 and so on.
        if (Input.GetKeyDown(KeyCode.L))
        {
            SetEnvironment(currentEnvIndex % listEnvSet.Count, 1);
        }
        if (Input.GetKeyDown(KeyCode.B))
        {
            SetBossEnviroment();
        }
        // Runs every frame, whether or not a key was pressed.
        UpdateBigJumpMaterial();
    }

    /// <summary>
    /// The caller computes the index from currentEnvIndex before the increment here. The current
    /// entry is applied now and the next call gets the following one.
    /// </summary>
    private void SetEnvironment(int iEnvIndex, float duration = 1)
    {
        currentEnvIndex++;
        EnvSet envSet = listEnvSet[iEnvIndex];

        // Gives scenerySys the three normal scenery materials before they are recolored.
        scenerySys.ReplaceMaterial(environmentMaterial_01, environmentMaterial_02, environmentMaterial_03);
        // DOTween.To reads the getter when the tween starts, so the fog fades from whatever color
        // is in use at call time.
        DOTween.To(() => RenderSettings.fogColor, r => RenderSettings.fogColor = r, envSet.fogColor, duration);

        // DOKill stops tweens still running on this material, for example those from a previous
        // switch, so old and new color tweens don't both write to it. The same kill-then-tween
        // pattern repeats for each material below.
        roadMaterial.DOKill();
        roadMaterial.DOColor(envSet.roadMaterialInfo.albedo, duration);
        // The emission tween runs alongside the albedo tween over the same duration, so both
        // colors arrive together.
        roadMaterial.DOColor(envSet.roadMaterialInfo.emissionColor, "_EmissionColor", duration);

        obstacleMaterial.DOKill();
        obstacleMaterial.DOColor( envSet.obstacleMaterialInfo.albedo, duration);
        obstacleMaterial.DOColor(envSet.obstacleMaterialInfo.emissionColor, "_EmissionColor", duration);

        obstacleMoveMaterial.DOKill();
        obstacleMoveMaterial.DOColor(envSet.obstacleMoveMaterialInfo.albedo, duration);
        obstacleMoveMaterial.DOColor(envSet.obstacleMoveMaterialInfo.emissionColor, "_EmissionColor", duration);

        safetyMaterial.DOKill();
        safetyMaterial.DOColor(envSet.safetyMaterialInfo.albedo, duration);
        safetyMaterial.DOColor(envSet.safetyMaterialInfo.emissionColor, "_EmissionColor", duration);

        environmentMaterial_01.DOKill();
        environmentMaterial_01.DOColor(envSet.environmentMaterialInfo_01.albedo, duration);
        environmentMaterial_01.DOColor(envSet.environmentMaterialInfo_01.emissionColor, "_EmissionColor", duration);

        environmentMaterial_02.DOKill();
        environmentMaterial_02.DOColor(envSet.environmentMaterialInfo_02.albedo, duration);
        environmentMaterial_02.DOColor(envSet.environmentMaterialInfo_02.emissionColor, "_EmissionColor", duration);

        environmentMaterial_03.DOKill();
        environmentMaterial_03.DOColor(envSet.environmentMaterialInfo_03.albedo, duration);
        environmentMaterial_03.DOColor(envSet.environmentMaterialInfo_03.emissionColor, "_EmissionColor", duration);

        // The main camera fades over duration, while the close-up camera gets the final color in
        // the same frame.
        DOTween.To(() => mainCamera.backgroundColor, r => mainCamera.backgroundColor = r, envSet.backGround, duration);
        closeUpCamera.backgroundColor = envSet.backGround;
    }

    private void TestEnvironment()
    {

    }

    /// <summary>
    /// Uses the same index rule as SetEnvironment, but writes every value directly with no tween,
    /// so the boss look appears in one frame.
    /// </summary>
    private void SetBossEnvironment(int iEnvIndex, float duration = 1)
    {
        currentBossEnvIndex++;
        EnvSetBoss envSetBoss = listEnvSetBoss[iEnvIndex];

        // Gives scenerySys the boss scenery materials before their properties are set.
        scenerySys.ReplaceMaterial(environmentMaterial_01_BOSS, environmentMaterial_02_BOSS, environmentMaterial_03_BOSS);
        RenderSettings.fogColor = envSetBoss.fogColor;

        roadMaterial_BOSS.color = envSetBoss.roadMaterialInfo.albedo;
        // Turns on the emission shader keyword before the emission color is set; each boss
        // material below repeats this pair.
        roadMaterial_BOSS.EnableKeyword("_EMISSION");
        roadMaterial_BOSS.SetColor("_EmissionColor", envSetBoss.roadMaterialInfo.emissionColor);


        obstacleMaterial_BOSS.color = envSetBoss.obstacleMaterialInfo.albedo;
        obstacleMaterial_BOSS.EnableKeyword("_EMISSION");
        obstacleMaterial_BOSS.SetColor("_EmissionColor", envSetBoss.obstacleMaterialInfo.emissionColor);

        obstacleMoveMaterial_BOSS.color = envSetBoss.obstacleMoveMaterialInfo.albedo;
        obstacleMoveMaterial_BOSS.EnableKeyword("_EMISSION");
        obstacleMoveMaterial_BOSS.SetColor("_EmissionColor", envSetBoss.obstacleMoveMaterialInfo.emissionColor);

        safetyMaterial_BOSS.color = envSetBoss.safetyMaterialInfo.albedo;
        safetyMaterial_BOSS.EnableKeyword("_EMISSION");
        safetyMaterial_BOSS.SetColor("_EmissionColor", envSetBoss.safetyMaterialInfo.emissionColor);

        // Boss scenery materials get no albedo here. Emission plus height-fog start, end and color
        // are set as named shader properties from the matching VerticalMaterialInfo.
        environmentMaterial_01_BOSS.EnableKeyword("_EMISSION");
        environmentMaterial_01_BOSS.SetColor("_EmissionColor", envSetBoss.environmentMaterialInfo_01.emissionColor);
        environmentMaterial_01_BOSS.SetFloat("_HeightFogStart", envSetBoss.environmentMaterialInfo_01.heightFogStart);
        environmentMaterial_01_BOSS.SetFloat("_HeightFogEnd", envSetBoss.environmentMaterialInfo_01.heightFogEnd);
        environmentMaterial_01_BOSS.SetColor("_HeightFogColor", envSetBoss.environmentMaterialInfo_01.heightFogColor);

        environmentMaterial_02_BOSS.EnableKeyword("_EMISSION");
        environmentMaterial_02_BOSS.SetColor("_EmissionColor", envSetBoss.environmentMaterialInfo_02.emissionColor);
        environmentMaterial_02_BOSS.SetFloat("_HeightFogStart", envSetBoss.environmentMaterialInfo_02.heightFogStart);
        environmentMaterial_02_BOSS.SetFloat("_HeightFogEnd", envSetBoss.environmentMaterialInfo_02.heightFogEnd);
        environmentMaterial_02_BOSS.SetColor("_HeightFogColor", envSetBoss.environmentMaterialInfo_02.heightFogColor);

        environmentMaterial_03_BOSS.EnableKeyword("_EMISSION");
        environmentMaterial_03_BOSS.SetColor("_EmissionColor", envSetBoss.environmentMaterialInfo_03.emissionColor);
        environmentMaterial_03_BOSS.SetFloat("_HeightFogStart", envSetBoss.environmentMaterialInfo_03.heightFogStart);
        environmentMaterial_03_BOSS.SetFloat("_HeightFogEnd", envSetBoss.environmentMaterialInfo_03.heightFogEnd);
        environmentMaterial_03_BOSS.SetColor("_HeightFogColor", envSetBoss.environmentMaterialInfo_03.heightFogColor);

        mainCamera.backgroundColor = envSetBoss.backGround;
        closeUpCamera.backgroundColor = envSetBoss.backGround;
    }

    private void TweenColor(Color cur, Color targetColor, float tweenTimer)
    {
        StartCoroutine(Tween(cur, targetColor, tweenTimer));

    }

    private IEnumerator Tween(Color cur, Color targetColor, float tweenTimer)
    {
        float startTime = Time.time;
        while (true)
        {
            float timer = Time.time - startTime;
            if (timer >= tweenTimer)
            {
                break;
            }
            yield return null;
            cur = Color.Lerp(cur, targetColor, timer / tweenTimer);
        }

    }

    /// <summary>
    /// Applies the theme at currentEnvIndex % Count with a one-second tween, then the counter
    /// advances, so consecutive calls walk the list and wrap.
    /// </summary>
    public void SetEnvironment()
    {
        SetEnvironment(currentEnvIndex % listEnvSet.Count, 1);
    }

    /// <summary>
    /// Boss counterpart: applies the entry at currentBossEnvIndex % Count instantly, and that
    /// counter advances.
    /// </summary>
    public void SetBossEnviroment()
    {
        SetBossEnvironment(currentBossEnvIndex % listEnvSetBoss.Count, 1);
    }

    /// <summary>
    /// After 2.5 s offset_Y is 2.5 and mainTextureOffset becomes (0, -2.5). The texture therefore
    /// scrolls downward one texture unit per second, independent of frame rate.
    /// </summary>
    private void UpdateBigJumpMaterial()
    {
        offset_Y += Time.deltaTime;
        bigJumpMaterial.mainTextureOffset = Vector2.down * offset_Y;
    }
}
