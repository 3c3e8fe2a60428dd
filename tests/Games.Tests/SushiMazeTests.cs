/*
 * Tests the sushi sliding-block puzzle in a scene built from stand-up objects. Scene wires up
 * LevelManager, SmallGameUI, CountTimer, a Dest trigger, the hint components and two generated
 * level prefabs, then runs two frames so a level clone exists. The tests cover the first-run
 * hints, dragging blocks along their allowed axis, reaching the goal to advance the saved level,
 * failing after a 60-second countdown, and wrapping from the last level back to level 1.
 * PlayerPrefs keys huarongdaoLevel, playHuarongdaoTimes and runHuarongdao carry state from one run
 * to the next.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SushiMazeTests
{
    LevelManager lm;
    SmallGameUI ui;
    GameObject light, arrow, finger, cover, level;
    Transform dir;
    Text tips;

    /// <summary>
    /// Each block gets a 2D body and a MoveObj limited to direction d, plus a Tips child that the
    /// tests expect to be shown only while dragging.
    /// </summary>
    static GameObject Block(GameObject p, string name, float x, float y, MoveDirection d)
    {
        var b = Kit.Obj(name, p.transform, x, y);
        Kit.Body(b);
        Kit.Add<MoveObj>(b, m => { m.objMove = b; m.objTips = Kit.Obj("Tips", b.transform); m.moveDirection = d; });
        return b;
    }

    /// <summary>
    /// Every prefab holds a vertical Bar at (-1, 0) and a horizontal Main at (0, 2); Main's child
    /// carries the mainTarget tag and a box collider.
    /// </summary>
    static GameObject Level(int n)
    {
        var p = Kit.Prefab("Level" + n);
        Kit.Add<Canvas>(p);
        Block(p, "Bar", -1, 0, MoveDirection.UpDown);
        var m = Kit.Obj("M", Block(p, "Main", 0, 2, MoveDirection.leftRight).transform);
        m.tag = "mainTarget";
        Kit.Box(m);
        return p;
    }

    void Scene()
    {
        Kit.Managers();
        Kit.Camera();
        cover = Kit.Obj("Cover");
        cover.SetActive(true);
        Singleton<SceneLoader>.Instance.objCover = cover;
        var go = Kit.Obj("Game");
        var t = go.transform;
        lm = Kit.Add<LevelManager>(go, l => { l.textLevel = Kit.Add<Text>(go); l.textTime = Kit.Add<Text>(Kit.Obj("T", t)); l.prefLevels = new[] { Level(1), Level(2) }; });
        var ug = Kit.Obj("UI", t);
        ug.SetActive(false);
        ui = Kit.Add<SmallGameUI>(go, u => { u.objUI = ug; u.ps = Kit.Add<ParticleSystem>(go); u.success = new Sprite(); u.fail = new Sprite(); u.img = Kit.Add<Image>(ug);
            u.objNext = Kit.Add<Animator>(Kit.Obj("Next", t)).gameObject; u.objBack = Kit.Add<Animator>(Kit.Obj("Back", t)).gameObject; });
        Kit.Add<CountTimer>(go);
        // Dest is a trigger box at (2.5, 2), on Main's row, so sliding Main right reaches it; the
        // light hint is expected at this same point.
        var dest = Kit.Obj("Dest", t, 2.5f, 2);
        Kit.Box(dest, 1, 1, true);
        Kit.Add<Dest>(dest, d => d.levelManager = lm);
        Kit.Add<HuarongdaoTips>(go, h => { h.textTips = tips = Kit.Add<Text>(Kit.Obj("Tip", t)); h.objDests = new[] { dest }; });
        dir = Kit.Obj("Dir", t).transform;
        Kit.Add<TipsDirection>(dir.gameObject, d => { d.boneTips = Kit.Bone(Kit.Obj("B", dir), "upNdown"); d.animator = Kit.Add<Animator>(arrow = Kit.Obj("A", dir)); });
        var f = Kit.Obj("Finger", t);
        Kit.Add<TipsFinger>(f, d => d.boneFinger = Kit.Bone(finger = Kit.Obj("F", f.transform), "click"));
        var lp = Kit.Obj("Light", t);
        Kit.Add<LightPos>(lp, l => l.objLight = light = Kit.Obj("L", lp.transform));
        go.SetActive(true);
        Host.Frames(2);
        // objLevel is private, so it is read by reflection to get the instantiated level clone.
        level = Kit.Get<GameObject>(lm, "objLevel");
    }

    /// <summary>
    /// Compares positions with Unity's Vector3 ==, which allows a tiny tolerance.
    /// </summary>
    static void At(GameObject g, float x, float y) { Assert.True(g.transform.position == new Vector3(x, y, 0), g.transform.position.ToString()); }

    void Shown(Sprite s) { Assert.True(ui.objUI.activeSelf); Assert.Same(s, ui.img.sprite); }

    void HintsClosed()
    {
        Assert.False(light.activeSelf || arrow.activeSelf || finger.activeSelf || tips.enabled);
        // Closing the hints also stores runHuarongdao, which the last test presets so that later
        // runs start with hints closed.
        Assert.Equal("true", PlayerPrefs.GetString("runHuarongdao"));
    }

    /// <summary>
    /// Pressing at x 0.2 and moving to x 1.2 shifts Main by 1 to x 1, while y stays 2 despite the
    /// pointer's 2.5 because the block only moves left and right; the second move pushes it on
    /// toward Dest.
    /// </summary>
    GameObject DragMainToGoal()
    {
        var main = level.transform.Find("Main").gameObject;
        Host.PointerDown(main, new Vector2(0.2f, 2));
        Host.Move(new Vector2(1.2f, 2.5f));
        Host.Frames();
        At(main, 1, 2);
        Host.Move(new Vector2(2.2f, 2));
        Host.Frames();
        return main;
    }

    [Fact]
    public void Job25_SushiMaze_MainPieceReachesGoalSlidesOffAndNextLevelShows()
    {
        Kit.Fresh();
        Scene();
        Assert.Equal(1, PlayerPrefs.GetInt("huarongdaoLevel"));
        Assert.Equal("当前难度:1", lm.textLevel.text);
        Assert.Equal("Level1(Clone)", level.name);
        Assert.Same(Camera.main, level.GetComponent<Canvas>().worldCamera);
        var bgm = Kit.Get<AudioSource>(Singleton<AudioManager>.Instance, "bgmSource");
        Assert.True(bgm.isPlaying && bgm.clip.name == "小游戏BGM");
        Assert.False(cover.activeSelf);
        At(light, 2.5f, 2);
        Assert.True(light.activeSelf && arrow.activeSelf);
        float lo = 99, hi = -99;
        // Samples the direction hint over 180 frames and expects it to sweep x from -2.9 to 7.9.
        for (int i = 0; i < 180; i++) { Host.Frames(); lo = Mathf.Min(lo, dir.position.x); hi = Mathf.Max(hi, dir.position.x); }
        Assert.Equal(-2.9f, lo, 3);
        Assert.Equal(7.9f, hi, 3);

        var bar = level.transform.Find("Bar").gameObject;
        // Moving the pointer without pressing first must leave the bar where it is.
        Host.Move(new Vector2(-1, 1));
        Host.Frames(3);
        At(bar, -1, 0);
        Host.PointerDown(bar, new Vector2(-1, 0.3f));
        // The bar follows only the vertical change: the pointer rises 1, so the bar goes from y 0
        // to 1, and the x change is ignored.
        Host.Move(new Vector2(0, 1.3f));
        Host.Frames();
        At(bar, -1, 1);
        Assert.True(bar.transform.Find("Tips").gameObject.activeSelf);
        Host.PointerUp(bar, new Vector2(0, 1.3f));
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, bar.GetComponent<Rigidbody2D>().constraints);
        Host.PointerDown(bar, new Vector2(-1, 1));
        Host.Move(new Vector2(-1, 1.5f));
        Host.Frames();
        // After the pointer leaves, further moves are ignored: the bar stays at 1.5 and its Tips
        // hide.
        Host.PointerExit(bar, new Vector2(-1, 1.5f));
        Host.Move(new Vector2(0, 3));
        Host.Frames(3);
        At(bar, -1, 1.5f);
        Assert.False(bar.transform.Find("Tips").gameObject.activeSelf);

        var main = DragMainToGoal();
        HintsClosed();
        float x = main.transform.position.x;
        // Once Main is at the goal and the pointer leaves, it slides about 2 units right within
        // 0.5 s; the result panel appears only after 1.5 s more, with the level raised to 2 and
        // one play counted.
        Host.PointerExit(main, new Vector2(2.2f, 2));
        Host.Seconds(0.5f);
        Assert.Equal(x + 2, main.transform.position.x, 1);
        Assert.False(ui.objUI.activeSelf);
        Host.Seconds(1.5f);
        Assert.Equal(2, PlayerPrefs.GetInt("huarongdaoLevel"));
        Assert.Equal(1, PlayerPrefs.GetInt("playHuarongdaoTimes"));
        Shown(ui.success);
        Assert.True(ui.ps.isPlaying);
        Kit.NoErrors();
    }

    [Fact]
    public void Job25_SushiMaze_NoGoalIn60sFailsClosingHints()
    {
        Kit.Fresh();
        Scene();
        // After 15.5 s of 60 the label shows 00:44; at 59.5 s nothing has failed yet and the hints
        // stay on, and by 65.5 s the timer reads 00:00 with the fail sprite shown.
        Host.Seconds(15.5f);
        Assert.Equal("00:44", lm.textTime.text);
        Host.Seconds(44);
        Assert.False(ui.objUI.activeSelf);
        Assert.True(light.activeSelf);
        Host.Seconds(6);
        Assert.Equal("00:00", lm.textTime.text);
        Shown(ui.fail);
        HintsClosed();
        Kit.NoErrors();
    }

    [Fact]
    public void Job25_SushiMaze_LaterRunOnLastLevelClosesHintsAndWrapsToLevel1()
    {
        Kit.Fresh();
        // Presets a later run: level 2 of the two levels, three plays, hints already seen.
        PlayerPrefs.SetInt("huarongdaoLevel", 2);
        PlayerPrefs.SetInt("playHuarongdaoTimes", 3);
        PlayerPrefs.SetString("runHuarongdao", "true");
        Scene();
        Assert.Equal("当前难度:2", lm.textLevel.text);
        Assert.Equal("Level2(Clone)", level.name);
        HintsClosed();
        DragMainToGoal();
        Host.Seconds(2.1f);
        // Winning the last level wraps the saved level back to 1, while the play count stays at 3.
        Assert.Equal(1, PlayerPrefs.GetInt("huarongdaoLevel"));
        Assert.Equal(3, PlayerPrefs.GetInt("playHuarongdaoTimes"));
        Shown(ui.success);
        Kit.NoErrors();
    }
}
