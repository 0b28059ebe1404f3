// The example host's UI: the canvas with MainWindow, PlayWindow, a dialog per UIDlgId, a tip per
// UITipId, the flying-icon pool and the input mask, with buttons wired as the scene wires them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ExampleHost;

public static partial class SceneBuilder
{
    /// <summary>The bars drawn by fillAmount (Host.Show prints them).</summary>
    public static readonly List<Image> FilledImages = new List<Image>();

    /// <summary>
    /// The canvas is 1080 by 1920. Windows, dialogs and tips go into arrays indexed by their enum
    /// values, and the fly-icon pool ends at MainWindow's coin and pow icons.
    /// </summary>
    static void UI(Transform root, UIMgr uiMgr, MaskDynamicMgr mask)
    {
        GameObject canvasGo = Panel("UIRoot", root);
        ((RectTransform)canvasGo.transform).sizeDelta = new Vector2(1080, 1920);
        Canvas canvas = canvasGo.AddComponent<Canvas>();
        // Screen Space - Camera: the UI camera's 60° view is filled by the 1080x1920 canvas.
        canvas.worldCamera = Go("UICamera", canvasGo.transform, new Vector3(0, 0, -960 / (float)Math.Tan(Math.PI / 6)), typeof(Camera)).GetComponent<Camera>();
        Transform ui = canvasGo.transform;
        MainWindow main = MainWin(ui);
        PlayWindow play = PlayWin(ui);
        // Only the Main and Playing slots are filled. Show skips the null slots.
        uiMgr.windows = new GameObject[Max<UIWindowID>() + 1];
        uiMgr.windows[(int)UIWindowID.Main] = main.gameObject;
        uiMgr.windows[(int)UIWindowID.Playing] = play.gameObject;
        uiMgr.dlgs = new GameObject[Max<UIDlgId>() + 1];
        // The lowest UIDlgId value is skipped, so its slot stays null.
        foreach (UIDlgId id in Values<UIDlgId>().Skip(1)) uiMgr.dlgs[(int)id] = Dialog(id, ui);
        uiMgr.tips = new GameObject[Max<UITipId>() + 1];
        foreach (UITipId id in Values<UITipId>().Skip(1))
        {
            // Each tip starts hidden. Its TipView text is a child, and a click on the tip hides it
            // again.
            GameObject tip = Panel(id.ToString(), ui, false);
            tip.AddComponent<TipView>().text = Txt(id + "Text", tip.transform);
            tip.AddComponent<Button>().onClick.AddListener(() => tip.SetActive(false));
            uiMgr.tips[(int)id] = tip;
        }
        UIAnimPool pool = Panel("UIAnimPool", ui).AddComponent<UIAnimPool>();
        pool.canvas = canvas;
        pool.uiAnimItemList = new List<UIAnimItem>();
        GameObject coin = IconPrefab("CoinItem"), pow = IconPrefab("PowItem");
        // Flying icons end at MainWindow's coin icon or pow count, or at PlayWindow's award gold.
        GameObject coinIcon = main.goldTween.gameObject, powIcon = main.powNum.gameObject;
        pool.endPositionGo = coinIcon;
        // Each burst is an icon prefab, an end object and a count: 10 coins to the coin icon, 5 to
        // the award gold, 10 on result and 5 pow icons.
        pool.mianWindowInfo = Burst(coin, coinIcon, 10);
        pool.killEnemyInfo = Burst(coin, play.awardGoldGo, 5);
        pool.resultDlgInfo = Burst(coin, coinIcon, 10);
        pool.getPowNumInfo = Burst(pow, powIcon, 5);
        // The event mask starts hidden.
        mask.eventMask = Panel("EventMask", ui, false);
    }

    /// <summary>The panels, texts and buttons by hand; the rest (key images, level backgrounds, the
    /// bubble) are children named after the field.</summary>
    static MainWindow MainWin(Transform ui)
    {
        MainWindow m = Panel("MainWindow", ui).AddComponent<MainWindow>();
        Transform t = m.transform;
        // The coin icon is an Image that scales, holds the coin text, and sits top left at (-380,
        // 860).
        m.goldTween = Panel("CoinIcon", t, true, typeof(Image)).AddComponent<TweenScale>();
        m.coinT = Txt("coinT", m.goldTween.transform);
        ((RectTransform)m.goldTween.transform).anchoredPosition = new Vector2(-380, 860);
        m.normalRacePanel = Panel("NormalRacePanel", t);
        Animate(m.normalRacePanel, ("NormalRace", 0.5f));
        m.levelInfoText = Txt("levelInfoText", m.normalRacePanel.transform);
        m.dailyRacePanel = Panel("DailyRacePanel", t, false);
        Animate(m.dailyRacePanel, ("DailyRace", 0.5f));
        m.gunPanel = Panel("GunPanel", t, false);
        m.mapPanel = Panel("MapPanel", t, false);
        m.mapPanel.AddComponent<MapPanel>().goldText = Txt("mapGoldText", m.mapPanel.transform);
        m.keyPanelGo = Panel("KeyPanel", t, false);
        // dailyBar is a fill bar, so Host.Show prints its fillAmount.
        m.dailyBar = Fill("dailyBar", m.dailyRacePanel.transform);
        GameObject gun = Btn("Btn_Gun", t, m.Btn_OnGunClick), task = Btn("Btn_Task", t, m.Btn_OnTaskDlgClick);
        // The gun, map and task buttons are the ones the guide hides. Each button's click calls
        // the MainWindow method passed to Btn.
        m.guideHideArray = new[] { gun, Btn("Btn_Map", t, m.Btn_OnMapClick), task };
        // The "!" markers are texts inside the gun and task buttons.
        m.findGo = Txt("GunFind", gun.transform, "!").gameObject;
        m.taskFindGo = Txt("TaskFind", task.transform, "!").gameObject;
        GameObject gift = Btn("Btn_Gift", t, m.Btn_OnGiftClick);
        m.vedioButton = gift.AddComponent<VedioButtonAnimation>();
        m.boxEffectGo = Panel("BoxEffect", gift.transform, true, typeof(ParticleSystem), typeof(ParticaleAnimator));
        m.giftTimeText = Txt("giftTimeText", gift.transform);
        GameObject pow = Btn("Btn_Pow", t, m.Btn_OnPowNumClick);
        ((RectTransform)pow.transform).anchoredPosition = new Vector2(380, 860);
        m.powNum = Txt("powNum", pow.transform);
        m.timeText = Txt("timeText", pow.transform);
        Wire(m);
        return m;
    }

    static PlayWindow PlayWin(Transform ui)
    {
        // The play window starts hidden, and Main is the window shown first.
        PlayWindow p = Panel("PlayWindow", ui, false).AddComponent<PlayWindow>();
        Transform t = p.transform;
        p.topBarGo = Panel("TopBar", t);
        p.topBarSlider = Panel("ProgressBar", p.topBarGo.transform).AddComponent<Slider>();
        p.levelText = Txt("levelText", p.topBarGo.transform);
        p.awardGoldGo = Panel("AwardGold", t);
        p.goldTween = p.awardGoldGo.AddComponent<TweenScale>();
        p.goldNumber = Txt("goldNumber", p.awardGoldGo.transform);
        p.bossBloodGo = Panel("BossBlood", t);
        // The boss blood fill and the revive circle are fill bars that Show prints.
        p.bossBloodImage = Fill("BossBloodFill", p.bossBloodGo.transform);
        p.warningGo = Panel("Warning", t);
        Txt("warningText", p.warningGo.transform, "WARNING");
        p.revivePanel = Panel("RevivePanel", t, false);
        p.circleImage = Fill("ReviveCircle", p.revivePanel.transform);
        p.percentText = Txt("percentText", p.revivePanel.transform);
        p.reviveStartPanel = Panel("ReviveStartPanel", t, false);
        p.countDownText = Txt("countDownText", p.reviveStartPanel.transform);
        // HP messages pair a fraction with a fill colour: 1 is green, 0.6 is yellow and 0.3 is
        // red.
        p.hPMessages = new[] { (1f, Color.green), (0.6f, Color.yellow), (0.3f, Color.red) }
            .Select(h => new HPMessage { percent = h.Item1, fillColor = h.Item2 }).ToArray();
        return p;
    }

    /// <summary>Dialogs with scripts get them, and a click closes them through their exit method; the
    /// others are plain panels a click closes.</summary>
    static GameObject Dialog(UIDlgId id, Transform ui)
    {
        // Every dialog starts hidden. By default a click only hides it again.
        GameObject g = Panel(id.ToString(), ui, false);
        Transform t = g.transform;
        UnityAction close = () => g.SetActive(false);
        switch (id)
        {
            case UIDlgId.PowNumDlg:
                // For scripted dialogs, close is bound to that dialog's own exit method.
                close = g.AddComponent<PowNumDlg>().Btn_OnExitClick;
                break;
            case UIDlgId.GunTrialDlg:
                GunTrialDlg trial = g.AddComponent<GunTrialDlg>();
                trial.modeParent = Go("ModeParent", t).transform;
                close = trial.Btn_OnExitClick;
                break;
            case UIDlgId.VictoryVedioDlg:
                VictoryVedioDlg win = g.AddComponent<VictoryVedioDlg>();
                win.modeParent = Go("ModeParent", t).transform;
                win.trailGo = Panel("TrailIcon", t, true, typeof(Image));
                close = win.Btn_OnExitClick;
                break;
            case UIDlgId.ResultDlg:
                close = g.AddComponent<ResultDlg>().Btn_OnExitClick;
                break;
        }
        // The whole dialog is a Button, so a click anywhere on it runs close.
        g.AddComponent<Button>().onClick.AddListener(close);
        return g;
    }

    static GameObject Panel(string name, Transform parent, bool active = true, params Type[] components)
    {
        // Every panel gets a RectTransform first. An inactive panel is turned off only after its
        // components are added.
        GameObject g = Go(name, parent, default, components.Prepend(typeof(RectTransform)).ToArray());
        if (!active) g.SetActive(false);
        return g;
    }

    static Text Txt(string name, Transform parent, string text = "")
    {
        // Each text is its own panel child, so Show prints it under that child's name.
        Text x = Panel(name, parent).AddComponent<Text>();
        x.text = text;
        return x;
    }

    static Image Fill(string name, Transform parent)
    {
        Image x = Panel(name, parent).AddComponent<Image>();
        // Registers the image so Host.Show prints its fillAmount.
        FilledImages.Add(x);
        return x;
    }

    static GameObject Btn(string name, Transform parent, UnityAction onClick)
    {
        // The button listens on the panel it creates, and the new panel is returned.
        GameObject g = Panel(name, parent);
        g.AddComponent<Button>().onClick.AddListener(onClick);
        return g;
    }

    static GameObject IconPrefab(string name)
    {
        // The icon prefab is a UI object with an Image and a UIAnimItem, made a prefab like the
        // others.
        GameObject g = EngineHost.MakePrefab(new GameObject(name, typeof(RectTransform)));
        g.AddComponent<Image>();
        g.AddComponent<UIAnimItem>();
        return g;
    }

    /// <summary>
    /// Every burst scatters its icons between radius 50 and 200.
    /// </summary>
    static UIAnimItemInfo Burst(GameObject item, GameObject end, int num) =>
        new UIAnimItemInfo { itemPrefab = item, endPositionGo = end, num = num, radiusMin = 50, radiusMax = 200 };
}

/// <summary>The tips' view: shows the values UIMgr.ShowTip hands over (e.g. the guide step).</summary>
public class TipView : MonoBehaviour
{
    /// <summary>
    /// Filled in by SceneUI with the tip's own child text.
    /// </summary>
    public Text text;

    /// <summary>
    /// Joins the handed values with commas. For example, values "2" and "3" show as "2,3".
    /// </summary>
    void OnShowTip(Params p) => text.text = string.Join(",", p.values);
}
