/*
 * Checks the front-menu panels: the more-apps items and sliding panel, the about page, the
 * mini-game buttons and the result panel used by the small games. Fresh resets the world to a
 * named scene with managers and a camera. MorePanel and ResultPanel build inactive UI, fill fields
 * and return the pieces each test asserts on. Tests click through onClick.Invoke and step Host
 * time before reading positions, scales, opened URLs or the active scene.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class FrontPanelTests
{
    static Button Btn(string name, Transform parent) { return Kit.Add<Button>(Kit.Obj(name, parent)); }

    static void Fresh(string scene = "菜单")
    {
        Kit.Fresh(scene);
        Kit.Managers();
        Kit.Camera();
    }

    [Fact]
    public void Job04_MoreApps_ItemsExpandAndCollapse()
    {
        Fresh();
        var root = Kit.Obj("Canvas");
        // Built with a RectTransform so its anchored x can be read. It slides from 100 to -460
        // when the items open, and back when they close.
        var mini = new GameObject("小游戏", typeof(RectTransform));
        mini.transform.SetParent(root.transform, false);
        var rt = (RectTransform)mini.transform;
        rt.anchoredPosition = new Vector2(100, 0);
        var more = Kit.Obj("更多", root.transform);
        Kit.Add<Button>(more);
        var items = new[] { Kit.Obj("a", more.transform).transform, Kit.Obj("b", more.transform).transform };
        // Each item ends up at its anchor, y 150 or 300, when expanded.
        var anchors = new[] { Kit.Obj("p1", more.transform, 0, 150).transform, Kit.Obj("p2", more.transform, 0, 300).transform };
        Kit.Add<UIMoreMgr>(more, m => { Kit.Set(m, "_trans", anchors); Kit.Set(m, "_Items", items); Kit.Set(m, "_goMiniGame", mini); });
        root.SetActive(true);
        Host.Frames();
        // Items start collapsed at zero scale.
        Assert.All(items, t => Assert.Equal(Vector3.zero, t.localScale));

        // A click expands them: after 0.6 s each item sits on its anchor at full scale.
        more.GetComponent<Button>().onClick.Invoke();
        Host.Seconds(0.6f);
        for (int i = 0; i < 2; i++)
        {
            Assert.Equal(anchors[i].localPosition, items[i].localPosition);
            Assert.Equal(Vector3.one, items[i].localScale);
        }
        Assert.Equal(-460f, rt.anchoredPosition.x);

        // A second click shrinks them to the origin at zero scale and slides the mini-game panel
        // back.
        more.GetComponent<Button>().onClick.Invoke();
        Host.Seconds(0.6f);
        Assert.All(items, t => { Assert.Equal(Vector3.zero, t.localPosition); Assert.Equal(Vector3.zero, t.localScale); });
        Assert.Equal(100f, rt.anchoredPosition.x);
        Kit.NoErrors();
    }

    /// <summary>
    /// The panel starts 1200 units up. The manager is given the container, item prefab, store,
    /// panel and close button.
    /// </summary>
    static (GameObject root, GameObject panel, Transform box, Button close) MorePanel()
    {
        var root = Kit.Obj("Canvas");
        Btn("更多二级", root.transform);
        var panel = Kit.Obj("更多面板", root.transform, 0, 1200);
        var box = Kit.Obj("Content", panel.transform).transform;
        var close = Btn("关闭", panel.transform);
        var pre = Kit.Prefab("Item");
        Kit.Add<Image>(pre);
        var store = Kit.Add<UI_More>(Kit.Obj("Store", root.transform));
        Kit.Add<MoreUIMgr>(panel, m =>
        {
            Kit.Set(m, "_container", box.gameObject); Kit.Set(m, "_goPre", pre);
            Kit.Set(m, "_uiMore", store); Kit.Set(m, "_goTarget", panel); Kit.Set(m, "_btnClose", close);
        });
        return (root, panel, box, close);
    }

    [Fact]
    public void Job04_MoreApps_PanelBuildsItemsOnceAndOpensStore()
    {
        Fresh();
        var (root, panel, box, close) = MorePanel();
        root.SetActive(true);
        // With no click, the panel is still 1200 up after 1 s.
        Host.Seconds(1);
        Assert.Equal(1200f, panel.transform.localPosition.y);

        var show = GameObject.Find("更多二级").GetComponent<Button>();
        show.onClick.Invoke();
        Host.Seconds(0.9f);
        // Opening slides it to 0 and fills the container with two items, with names and sprites in
        // this order.
        Assert.Equal(0f, panel.transform.localPosition.y);
        Assert.Equal(new[] { "Puzzle Garden", "Color Farm" }, box.Cast<Transform>().Select(t => t.name));
        Assert.Equal(new[] { "more_puzzle", "more_farm" }, box.Cast<Transform>().Select(t => t.GetComponent<Image>().sprite.name));

        // Clicking the second item opens its store page.
        Host.PointerClick(box.GetChild(1).gameObject);
        Assert.Equal("market://details?id=com.example.colorfarm", Application.OpenedUrls.Last());

        // Closing slides it back up. Reopening still leaves two children, so items are built only
        // once.
        close.onClick.Invoke();
        Host.Seconds(0.9f);
        Assert.Equal(1200f, panel.transform.localPosition.y);
        show.onClick.Invoke();
        Host.Seconds(0.9f);
        Assert.Equal(2, box.childCount);
        Kit.NoErrors();
    }

    [Fact]
    public void Job04_MoreApps_ComesInAtPlayCountThree_JsonErrors()
    {
        Fresh();
        // With the play count raised by 3, the panel comes down on its own within 0.9 s.
        Singleton<DataManager>.Instance.AddPlayTimes(3);
        var (root, panel, box, _) = MorePanel();
        root.SetActive(true);
        Host.Seconds(0.9f);
        Assert.Equal(0f, panel.transform.localPosition.y);
        Assert.Equal(2, box.childCount);

        // AnalysisJson returns null for an empty path. For Config/None it throws a plain Exception
        // with this fixed message.
        Assert.Null(ConfigManagerByJson.AnalysisJson<SpreadUIData>(""));
        var e = Assert.Throws<Exception>(() => ConfigManagerByJson.AnalysisJson<SpreadUIData>("Config/None"));
        Assert.Equal("JSon解析出错！ConfigManagerByJson/AnalysisJson", e.Message);
        Kit.NoErrors();
    }

    [Fact]
    public void Job05_AboutUs_OpensPageAndShowsHidesPrivacy()
    {
        Fresh();
        var root = Kit.Obj("Canvas");
        var about = Btn("关于我们", root.transform);
        var privacy = Btn("隐私协议", root.transform);
        var scroll = Kit.Obj("Scroll", root.transform);
        scroll.SetActive(false);
        var close = Btn("关闭", scroll.transform);
        Kit.Add<UIAboutUsMgr>(root, m => { Kit.Set(m, "_btnClose", close); Kit.Set(m, "_goScroll", scroll); });
        root.SetActive(true);
        Host.Frames();

        // About opens a fixed web page. Privacy shows the scroll view, and its close button hides
        // it again.
        about.onClick.Invoke();
        Assert.Equal("http://zenvator.com/", Application.OpenedUrls.Last());
        privacy.onClick.Invoke();
        Assert.True(scroll.activeSelf);
        close.onClick.Invoke();
        Assert.False(scroll.activeSelf);
        Kit.NoErrors();
    }

    [Fact]
    public void Job06_MiniGameMenu_EachButtonLoadsItsScene()
    {
        Fresh();
        // Button fields and the scenes they load, paired by index.
        string[] fields = { "_btnFruit", "_btnRotater", "_btnSushi" };
        string[] scenes = { "FallingFruit", "SuperRotater", "寿司迷宫" };
        for (int i = 0; i < 3; i++)
        {
            // A new menu is built each round, because loading a scene destroys the last one, as
            // the null check shows.
            var root = Kit.Obj("小游戏");
            var buttons = fields.Select(f => Btn(f, root.transform)).ToArray();
            Kit.Add<UIMiniGameMgr>(root, m => { for (int j = 0; j < 3; j++) Kit.Set(m, fields[j], buttons[j]); });
            root.SetActive(true);
            Host.Frames();
            buttons[i].onClick.Invoke();
            Host.Frames();
            Assert.Equal(scenes[i], SceneManager.GetActiveScene().name);
            Assert.True(root == null);
        }
        Kit.NoErrors();
    }

    /// <summary>
    /// Builds the hidden result panel with Next's animator off and Back's on, and success and fail
    /// sprites from Resources. Next is wired to Replay, and Back to Return with a named scene.
    /// </summary>
    static SmallGameUI ResultPanel(out Animator next, out Animator back)
    {
        var root = Kit.Obj("UI");
        var panel = Kit.Obj("Panel", root.transform);
        panel.SetActive(false);
        var img = Kit.Add<Image>(Kit.Obj("Img", panel.transform));
        var ps = Kit.Add<ParticleSystem>(Kit.Obj("Effect", panel.transform));
        var n = Btn("Next", panel.transform).gameObject;
        var b = Btn("Back", panel.transform).gameObject;
        next = Kit.Add<Animator>(n, a => a.enabled = false);
        back = Kit.Add<Animator>(b, a => a.enabled = true);
        var ui = Kit.Add<SmallGameUI>(root, u =>
        {
            u.objUI = panel; u.ps = ps; u.img = img; u.objNext = n; u.objBack = b;
            u.success = Resources.Load<Sprite>("Sprite/more_puzzle");
            u.fail = Resources.Load<Sprite>("Sprite/more_farm");
        });
        n.GetComponent<Button>().onClick.AddListener(ui.Replay);
        b.GetComponent<Button>().onClick.AddListener(() => ui.Return("游戏入口"));
        root.SetActive(true);
        Host.Frames();
        return ui;
    }

    [Fact]
    public void Job24_ResultPanel_PicturesButtonsAndScenes()
    {
        Fresh("寿司迷宫");
        var ui = ResultPanel(out var next, out var back);
        // Success shows the panel with the success sprite, plays the effect, and moves the enabled
        // animator from Back to Next. Fail swaps in the fail sprite and stops the effect.
        Singleton<SmallGameUI>.Instance.Success();
        Assert.True(ui.objUI.activeSelf);
        Assert.Same(ui.success, ui.img.sprite);
        Assert.True(ui.ps.isPlaying);
        Assert.True(next.enabled);
        Assert.False(back.enabled);
        Singleton<SmallGameUI>.Instance.Fail();
        Assert.Same(ui.fail, ui.img.sprite);
        Assert.False(ui.ps.isPlaying);

        // With time stopped, Replay reloads the current scene and sets the time scale back to 1.
        Time.timeScale = 0;
        ui.objNext.GetComponent<Button>().onClick.Invoke();
        Host.Frames();
        Assert.Equal("寿司迷宫", SceneManager.GetActiveScene().name);
        Assert.True(ui == null);
        Assert.Equal(1f, Time.timeScale);

        // With these two prefs set, Success animates Back instead of Next.
        PlayerPrefs.SetInt("FristRunHuaRongDao", 1);
        PlayerPrefs.SetInt("huarongdaoLevel", 4);
        ui = ResultPanel(out next, out back);
        back.enabled = false;
        Singleton<SmallGameUI>.Instance.Success();
        Assert.True(back.enabled);
        Assert.False(next.enabled);

        // Return writes -1 to the first-run pref, sets the time scale back to 1 and loads the
        // named scene.
        Time.timeScale = 0;
        ui.objBack.GetComponent<Button>().onClick.Invoke();
        Host.Frames();
        Assert.Equal(-1, PlayerPrefs.GetInt("FristRunHuaRongDao"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("游戏入口", SceneManager.GetActiveScene().name);
        Kit.NoErrors();
    }
}
