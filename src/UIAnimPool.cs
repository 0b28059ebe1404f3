/*
 * Plays the flying-coin and stamina burst on the UI. A set number of item copies fans out in a
 * ring from a start point, then each flies to a target, pulses the target's scale and destroys
 * itself. The public entry points play a sound and pass one of the UIAnimItemInfo presets to
 * CreateEffect. CreateEffect converts the target's world position into canvas coordinates with
 * WorldToScreen. All live items share the isScaleCoin flag, and uiAnimItemList gains an entry for
 * each spawned item and loses its first entry for each item that arrives.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class UIAnimPool : MonoBehaviour
{
    /// <summary>
    /// 类似游戏中飞金币，加XP 效果
    /// </summary>
    public static UIAnimPool Instance;
    [Header("终点位置")]
    public GameObject endPositionGo;
    [Header("生成的列表")]
    public List<UIAnimItem> uiAnimItemList;

    /// <summary>
    /// Stays true for the 0.2 s pulse (up to 1.5 over 0.1 s, back to 1.0 over 0.1 s). Items that
    /// arrive during a pulse skip starting another one, so the target does not stack scale tweens.
    /// </summary>
    private bool isScaleCoin;

    #region 参数
    [Header("主界面金币特效参数")]
    public UIAnimItemInfo mianWindowInfo;
    [Header("击杀怪物金币特效参数")]
    public UIAnimItemInfo killEnemyInfo;
    [Header("结算界面金币特效参数")]
    public UIAnimItemInfo resultDlgInfo;
    [Header("收集体力特效参数")]
    public UIAnimItemInfo getPowNumInfo;
    #endregion

    /// <summary>
    /// WorldToScreen uses this canvas's worldCamera and RectTransform size, so it needs a
    /// camera-rendered canvas.
    /// </summary>
    public Canvas canvas;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {

    }

    void Update()
    {
    }

    /// <summary>
    /// 以下代码，暂时不用，是用来飞金币的代码，和体力一样，主界面使用
    /// </summary>
    /// <param name="_id"></param>
    /// <param name="startPos"></param>
    /// <param name="endPos"></param>
    /// <param name="count"></param>
    /// <param name="coin"></param>
    /// <param name="ac"></param>
    /// <param name="addreliveCoin"></param>
    void Create(int _id, Vector3 startPos, GameObject endPos, int count, double coin, Action ac = null, bool addreliveCoin = true)
    {
        float _angle = 0;
        // Divides the full circle evenly among the items. With count 4 the step is π/2, so the
        // items leave at 0°, 90°, 180° and 270°.
        float _angleStep = (float)System.Math.PI * 2 / count;
        for (int i = 0; i < count; ++i)
        {
            GameObject go = Instantiate(mianWindowInfo.itemPrefab, transform);
            go.transform.position = startPos;

            // Each item gets its own random distance for the outward leg, so the ring comes out
            // uneven.
            float _radius = UnityEngine.Random.Range(50f, 200f);


            // Only ids 0, 1, 2 and 5 get tweens. For any other id, the item is still added to the
            // list and activated, but it never moves and is never destroyed here.
            if (_id == 0 || _id == 1 || _id == 2||_id == 5)
            {
                Sequence sequence = DOTween.Sequence();
                if (_id == 0 || _id == 2)
                {
                    // SetLoops(-1) makes the spin endless. Only the DOKill in the arrival callback
                    // stops it.
                    go.gameObject.transform.DORotate(new Vector3(0, 180, 0), UnityEngine.Random.Range(0.25f, 0.35f),
                        RotateMode.Fast).SetLoops(-1);
                }

                if (_id == 1)
                {
                    go.gameObject.transform.DORotate(new Vector3(0, 180, 0), UnityEngine.Random.Range(0.25f, 0.35f),
                        RotateMode.Fast).SetLoops(-1);
                }

                //飞金币动画

                Sequence sequence3 = DOTween.Sequence();
                //飞向UI坐标中心点
                sequence3.Append(go.gameObject.transform.DOMove(
                    go.gameObject.transform.position + new Vector3(_radius * (float)System.Math.Sin(_angle + _angleStep * i),
                        _radius * (float)System.Math.Cos(_angle + _angleStep * i), 0), 0.33f));
                // The second leg runs for a random 0.55–1.05 s with InCubic easing, so it starts
                // slowly and speeds up into the target.
                sequence3.Append(go.gameObject.transform
                    .DOMove(endPos.transform.position, UnityEngine.Random.Range(0.55f, 1.05f)).SetEase(Ease.InCubic));
                sequence3.AppendCallback(() =>
                {
                    //播放放大缩小动画
                    if (!isScaleCoin)
                    {
                        isScaleCoin = true;
                        Sequence seq = DOTween.Sequence();
                        seq.Append(endPos.transform.DOScale(1.5f, 0.1f));
                        seq.Append(endPos.transform.DOScale(1.0f, 0.1f));
                        seq.AppendCallback(() =>
                        {
                            isScaleCoin = false;
                        });
                    }

                    ac?.Invoke();
                    // Kills the looping rotation before Destroy, so no tween is left targeting a
                    // destroyed transform.
                    go.gameObject.transform.DOKill();
                    if (uiAnimItemList.Count > 0)
                    {
                        // Removes the first entry, whichever item arrived, so the list follows how
                        // many items are live rather than which ones.
                        uiAnimItemList.Remove(uiAnimItemList[0]);
                    }
                    GameObject.Destroy(go);
                });
            }

            uiAnimItemList.Add(go.GetComponent<UIAnimItem>());
            go.gameObject.SetActive(true);
        }
    }


    void CreateEffect( UIAnimItemInfo info,Vector3 startPos, Action ac = null)
    {
        float _angle = 0;
        // Splits the circle by info.num. For num 8 the step is π/4, and with Sin for x and Cos for
        // y item 0 heads straight up.
        float _angleStep = (float)System.Math.PI * 2 / info.num;
        // The target is converted once, before the loop, so every item in this burst flies to the
        // same point even if the target moves.
        Vector3 trueEnd = WorldToScreen(info.endPositionGo.transform);
        for (int i = 0; i < info.num; ++i)
        {
            GameObject go = Instantiate(info.itemPrefab, transform);
            // startPos is applied as an anchored position, so callers pass UI anchor coordinates,
            // not world positions.
            go.GetComponent<RectTransform>().anchoredPosition = startPos;
            // The outward distance is drawn per item from the preset's radiusMin–radiusMax range.
            float _radius = UnityEngine.Random.Range(info.radiusMin, info.radiusMax);
                
            go.transform.DORotate(new Vector3(0, 180, 0), UnityEngine.Random.Range(0.25f, 0.35f), RotateMode.Fast).SetLoops(-1);
            //飞金币动画
            Sequence sequence3 = DOTween.Sequence();
            //飞向UI坐标中心点
            sequence3.Append(go.GetComponent<RectTransform>().DOLocalMove((Vector3)go.GetComponent<RectTransform>().anchoredPosition + new Vector3(_radius * (float)System.Math.Sin(_angle + _angleStep * i),
                _radius * (float)System.Math.Cos(_angle + _angleStep * i), 0), 0.33f));
            sequence3.Append(go.GetComponent<RectTransform>().DOLocalMove(trueEnd, UnityEngine.Random.Range(0.55f, 1.05f)).SetEase(Ease.InCubic));
            sequence3.AppendCallback(() =>
            {
                //播放放大缩小动画
                if (!isScaleCoin)
                {
                    isScaleCoin = true;
                    Sequence seq = DOTween.Sequence();
                    seq.Append(info.endPositionGo.transform.DOScale(1.5f, 0.1f));
                    seq.Append(info.endPositionGo.transform.DOScale(1.0f, 0.1f));
                    seq.AppendCallback(() =>
                    {
                        isScaleCoin = false;
                    });
                }

                // Runs once for each item, so a burst of 10 items calls ac 10 times.
                ac?.Invoke();
                go.transform.DOKill();
                if (uiAnimItemList.Count > 0)
                {
                    uiAnimItemList.Remove(uiAnimItemList[0]);
                }
                GameObject.Destroy(go);
            });

            uiAnimItemList.Add(go.GetComponent<UIAnimItem>());
            go.SetActive(true);
        }
    }

    /// <summary>
    /// 主界面播放飞金币的动画，
    /// </summary>
    public void CreateGoldEffect()
    {
        // Plays the sound and tells the main window before spawning. The burst starts at the
        // prefab's own anchored position.
        SoundSys.Instance.PlaySoundByType(SoundType.GoldEffect);
        MainWindow.Instance.GoldCoinAnimation();
        CreateEffect(mianWindowInfo, mianWindowInfo.itemPrefab.GetComponent<RectTransform>().anchoredPosition);
    }

    /// <summary>
    /// 击杀怪物后飞金币的动画
    /// </summary>
    /// <param name="startPos"></param>
    public void CreateGoldEffect(Vector3 startPos)
    {
        SoundSys.Instance.PlaySoundByType(SoundType.ShootGold);
        // startPos is used as an anchored position inside CreateEffect.
        CreateEffect(killEnemyInfo, startPos);
    }
    /// <summary>
    /// 结算界面的飞金币效果
    /// </summary>
    /// <param name="startPos"></param>
    public void ResultCreateGoldEffect(Vector3 startPos)
    {
        SoundSys.Instance.PlaySoundByType(SoundType.ShootGold);
        CreateEffect(resultDlgInfo, startPos);
    }

    /// <summary>
    /// 开启宝箱飞体力效果
    /// </summary>
    public void CreatePowNumEffect()
    {
        SoundSys.Instance.PlaySoundByType(SoundType.GoldEffect);
        // Starts from the main-window prefab's anchored position but spawns and flies
        // getPowNumInfo's prefab to getPowNumInfo's target.
        CreateEffect(getPowNumInfo, mianWindowInfo.itemPrefab.GetComponent<RectTransform>().anchoredPosition);
    }

    /// <summary>
    /// 世界坐标值转换为屏幕坐标
    /// </summary>
    /// <param name="trans">3d物体的transform</param>
    /// <returns></returns>
    Vector3 WorldToScreen(Transform trans)
    {
        RectTransform Canvas = canvas.GetComponent<RectTransform>();//获取画布的RectTransform组件
        // Viewport coordinates run from 0 to 1 across the camera view.
        Vector2 ViewPos = canvas.worldCamera.WorldToViewportPoint(trans.position);//转换成视口坐标
        // Scales the viewport point by the canvas size and shifts it by half, giving a position
        // measured from the canvas center. For a 1080×1920 canvas, viewport (0.5, 0.75) gives (0,
        // 480). The Vector2 return becomes a Vector3 with z 0.
        Vector2 UIPos = new Vector2

        (
            (ViewPos.x * Canvas.sizeDelta.x) - (Canvas.sizeDelta.x * 0.5f),
            (ViewPos.y * Canvas.sizeDelta.y) - (Canvas.sizeDelta.y * 0.5f)
        );
        //返回UI位置
        return UIPos ;
    }
}
