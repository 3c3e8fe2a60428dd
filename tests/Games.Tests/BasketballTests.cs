/*
 * Drives both variants of the basketball drawing game through one hand-built scene: Build creates
 * 15 level roots with balls, hoops, timg children and panels, picking each game component by name
 * with a "Li_" prefix when li is set and wiring it through dynamic, and Go switches the scene on.
 * Each test then presses, moves and releases the pointer through Host, advances frames or seconds,
 * and checks ball bodies, the stroke children under the brush, hoop animations, the pass and fail
 * panels, the level text and the level saved under "TestInt". Because types and members are bound
 * at run time, a renamed class or field fails only when the test runs. Build overwrites every
 * scene field, so a test can call it again to start a new scene.
 */
using System;
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BasketballTests
{
    bool li;
    GameObject root, brush, pass, fail;
    GameObject[] lv = new GameObject[15];
    /// <summary>
    /// Held as dynamic because its type is only known once T has resolved it; every member access
    /// is bound at run time and throws if the member is absent.
    /// </summary>
    dynamic level;
    Text t;
    ParticleSystem fx, tx;
    SpriteRenderer bg;
    /// <summary>
    /// Ten sprites named bg0 to bg9; the level-change test expects the background from the first
    /// five and its icon from the one five further on.
    /// </summary>
    Sprite[] bgs = Enumerable.Range(0, 10).Select(i => new Sprite { name = "bg" + i }).ToArray();
    /// <summary>
    /// Basket sprites handed to every Li ball; the index of the one a ball shows selects which of
    /// the Orange, Red and Yellow particle systems in ps must play.
    /// </summary>
    Sprite[] pics = { new Sprite { name = "竹篮_2" }, new Sprite { name = "竹篮_5" }, new Sprite { name = "竹篮_7" } };
    ParticleSystem[] ps;
    /// <summary>
    /// Filled by Build with the hoop armatures of the start level (index k of the ball above each)
    /// and given to Li balls as lq.
    /// </summary>
    UnityArmatureComponent[] arm = new UnityArmatureComponent[2];

    static Vector2 V(float x, float y) { return new Vector2(x, y); }
    /// <summary>
    /// Compares all three axes within 0.01; the failure message shows only x and y.
    /// </summary>
    static void At(Vector3 want, Vector3 got) { Assert.True((want - got).magnitude < .01f, got.x + "," + got.y); }
    /// <summary>
    /// Calls Host.Frames at most 600 times, stopping once f holds, then asserts f, so a condition
    /// that never turns true fails the test.
    /// </summary>
    static void Until(Func<bool> f) { for (int n = 0; n < 600 && !f(); n++) Host.Frames(); Assert.True(f()); }
    /// <summary>
    /// With li set, "Basketball" resolves to "Li_Basketball"; the name is looked up without a
    /// namespace in the assembly that holds Level.
    /// </summary>
    Type T(string n) { return typeof(Level).Assembly.GetType((li ? "Li_" : "") + n); }
    GameObject O(string n, float x = 0, float y = 0, GameObject p = null) { return Kit.Obj(n, (p ?? root).transform, x, y); }
    /// <summary>
    /// k = 0 gives "Basketball" and k = 2 gives "Basketball2", the same names Build gives the
    /// balls.
    /// </summary>
    Transform B(int i, int k = 0) { return lv[i].transform.Find("Basketball" + (k > 0 ? k + "" : "")); }

    void Stroke(params Vector2[] p)
    {
        Host.Press(p[0]);
        foreach (Vector2 q in p.Skip(1)) Host.Move(q);
        Host.Release(p[^1]);
    }

    /// <summary>
    /// A trigger box w wide and 1 high whose tag equals its name; the returned armature lets tests
    /// read which animation the trigger played.
    /// </summary>
    UnityArmatureComponent Trigger(GameObject p, string tag, float x, float y, float w = 1)
    {
        var g = O(tag, x, y, p);
        g.tag = tag;
        Kit.Box(g, w, 1, true);
        return Kit.Bone(g, "newAnimation");
    }

    /// <summary>
    /// maxballcount is the number of balls in the level; boolPlayer is false only for the bomb
    /// template.
    /// </summary>
    void Ball(GameObject g, int max)
    {
        Kit.Add<SpriteRenderer>(g);
        Kit.Body(g, 1);
        Kit.Box(g, .5f, .5f);
        dynamic s = g.AddComponent(T("Basketball"));
        s.level = level;
        s.tx = tx;
        s.maxballcount = max;
        if (li) { s.picture = pics; s.lq = arm; s.boolPlayer = g.tag != "bomb"; }
    }

    // The level scene: 15 level roots with their balls and timg children, hoops under the balls of
    // the saved level when asked, a downwall below all, the panels, the brush, the bomb template.
    void Build(bool li, int start, bool hoops)
    {
        this.li = li;
        Kit.Fresh();
        Kit.Managers();
        Kit.Camera();
        // The level to open is seeded through "TestInt", the key the tests later read back as the
        // saved level index.
        PlayerPrefs.SetInt("TestInt", start);
        root = Kit.Obj("Scene");
        level = O("Level").AddComponent(T("Level"));
        brush = O("画笔");
        dynamic br = brush.AddComponent(T("Brush"));
        var line = Kit.Prefab("line");
        Kit.Add<LineRenderer>(line);
        var txo = Kit.Prefab("tx");
        txo.AddComponent(T("TX"));
        tx = Kit.Add<ParticleSystem>(txo);
        fx = Kit.Add<ParticleSystem>(O("fx"));
        br.target = line;
        br.TX = fx;
        br.level = level;
        pass = O("pass");
        fail = O("fail");
        pass.SetActive(false);
        fail.SetActive(false);
        t = Kit.Add<Text>(O("t"));
        // A 100-wide trigger 8 units below the origin, under every ball and hoop.
        Trigger(root, "downwall", 0, -8, 100);
        var b = O("bomb");
        b.tag = "bomb";
        b.SetActive(false);
        Ball(b, 1);
        // Inactive child of the bomb template; the bomb test finds its clone by name once a bomb
        // clone is gone.
        Kit.Add<ParticleSystem>(O("FlyDeadEffect", 0, 0, b)).gameObject.SetActive(false);
        for (int i = 0; i < 15; i++)
        {
            var g = lv[i] = O("L" + i);
            g.SetActive(false);
            // Level 10 gets three balls, levels 5 and 9 two, the rest one; timg counts are 0 for
            // level 0, 3 for level 10, 2 for levels 5, 6, 8 and 9, else 1. At level 5 ball k sits
            // at (2k - 1, 3 + k), so (-1, 3) and (1, 4).
            int nb = i == 10 ? 3 : i == 5 || i == 9 ? 2 : 1;
            int nt = i == 0 ? 0 : i == 10 ? 3 : i == 5 || i == 6 || i == 8 || i == 9 ? 2 : 1;
            for (int k = 0; k < nb; k++)
            {
                Ball(O("Basketball" + (k > 0 ? k + "" : ""), 2 * k - 1, 3 + k, g), nb);
                // Hoops go only under the balls of the start level, straight below at y = -2, so
                // any later level has no hoop and ends in a miss.
                if (i == start && hoops) arm[k] = Trigger(g, k > 0 ? "Hoop1" : "Hoop", 2 * k - 1, -2);
            }
            for (int k = 0; k < nt; k++) O("timg" + (k > 0 ? k + "" : ""), 0, 0, g).AddComponent(T("Timg"));
        }
        level.nextLevel = lv;
        level.nextLevelUI = new[] { pass, fail };
        level.bomb = new[] { b };
        level.t = t;
        // Always the level 0 ball, whatever the start level.
        br.basketballrb = B(0).GetComponent<Rigidbody2D>();
        if (!li) return;
        // Same order as pics, so ps[n] belongs to pics[n].
        ps = new[] { "Orange", "Red", "Yellow" }.Select(c => Kit.Add<ParticleSystem>(O(c + "Particle"))).ToArray();
        var bo = O("bg");
        bg = Kit.Add<SpriteRenderer>(bo);
        Kit.Add<SpriteRenderer>(O("icon", 0, 0, bo));
        var lb = Kit.Add<Li_BG>(bo);
        lb.do_bg = bgs;
        level.bg = lb;
    }

    /// <summary>
    /// The single Host.Frames lets the scene run once before a test asserts on it.
    /// </summary>
    void Go()
    {
        root.SetActive(true);
        Host.Frames();
    }

    [Fact]
    public void Job26_LiBasketball_StrokesFreeTheBallIntoTheHoopAndPass()
    {
        Build(true, 0, true);
        Go();
        var ball = B(0);
        var rb = ball.GetComponent<Rigidbody2D>();
        // The text is the one-based level number: index 0 shows "1".
        Assert.Equal("1", t.text);
        Assert.True(lv[0].activeSelf && ball.gameObject.activeSelf);
        // After 1.5 s the ball is still at its start (-1, 3): it waits for the first stroke, which
        // turns its body on.
        Host.Seconds(1.5f);
        At(new Vector3(-1, 3), ball.position);
        // The brush's first child is the tutorial line, cleared as soon as the player draws.
        var tut = brush.transform.GetChild(0).GetComponent<LineRenderer>();
        Assert.True(tut.positionCount > 3);
        At(new Vector3(3.79f, 1.73f, 2), tut.GetPosition(1));

        Stroke(V(-2, 2), V(-1.5f, 2.5f), V(-1.45f, 2.5f), V(-.5f, 2.5f), V(.5f, 2));
        Assert.Equal(0, tut.positionCount);
        Assert.True(rb.simulated && !fx.isPlaying);
        // After release the effect sits at the stroke's last point and is not playing.
        At(new Vector3(.5f, 2), fx.transform.position);
        var s1 = brush.transform.GetChild(1);
        var l1 = s1.GetComponent<LineRenderer>();
        Assert.Equal(5, l1.positionCount);
        At(new Vector3(-1.45f, 2.5f, 5), l1.GetPosition(2));
        var cs = s1.GetComponentsInChildren<BoxCollider2D>();
        Assert.All(cs, c => Assert.True(c.GetComponent<Li_Line>() != null && c.size.y == .2f));
        // One collider per kept segment: (-2,2)-(-1.5,2.5) gives midpoint (-1.75,2.25), 45° and
        // length 0.7071; the point (-1.45,2.5), only 0.05 from its neighbour, stays in the line
        // but is skipped for colliders, so the next segment is (-1.5,2.5)-(-0.5,2.5), midpoint
        // (-1,2.5), length 1; the last is (-0.5,2.5)-(0.5,2), midpoint (0,2.25), length 1.118,
        // angle -26.565°, read back as 333.435.
        float[] want = { -1.75f, 2.25f, 45, .7071f, -1, 2.5f, 0, 1, 0, 2.25f, 333.435f, 1.118f };
        Assert.Equal(want, cs.SelectMany(c => new[] { c.transform.position.x, c.transform.position.y, c.transform.eulerAngles.z, c.size.x }),
            (a, b) => Math.Abs(a - b) < .01f);

        Host.Drag(V(-2.5f, 4), V(2.5f, -4));
        var s2 = brush.transform.GetChild(2);
        Assert.Equal(9, s2.GetComponent<LineRenderer>().positionCount);
        At(new Vector3(1.5f, -2.4f, 5), s2.GetComponent<LineRenderer>().GetPosition(8));
        Assert.Equal(8, s2.GetComponentsInChildren<BoxCollider2D>().Length);
        // A stroke over UI is ignored, so the count stays at the tutorial line plus two strokes.
        Host.PointerOverUI(true);
        Stroke(V(0, 0));
        Host.PointerOverUI(false);
        Assert.Equal(3, brush.transform.childCount);
        // These two taps leave only one more child between them.
        Stroke(V(1, 1));
        Stroke(V(1, 0));
        Assert.Equal(4, brush.transform.childCount);

        // A ball that reaches the hoop has its body switched off, the hoop plays its animation,
        // the ball fades to alpha 0.2 and a tx clone is spawned.
        Until(() => !rb.simulated);
        Assert.Equal("newAnimation", arm[0].animation.lastAnimationName);
        Assert.Equal(.2f, ball.GetComponent<SpriteRenderer>().color.a, 3);
        var spark = GameObject.Find("tx(Clone)");
        Assert.NotNull(spark);
        // The pass panel shows between 1.9 and 2.1 s after the score.
        Host.Seconds(1.9f);
        Assert.False(pass.activeSelf);
        Host.Seconds(.2f);
        Assert.True(pass.activeSelf);
        // Another 8 s bring no fail panel, and the tx clone is destroyed, which Unity's null
        // comparison reports as null.
        Host.Seconds(8);
        Assert.True(!fail.activeSelf && spark == null);

        // Cleared so the check below proves the level change assigned a new background.
        bg.sprite = null;
        level.NextLeveButton(true);
        Host.Frames();
        Assert.True(!pass.activeSelf && !lv[0].activeSelf && lv[1].activeSelf);
        Assert.Equal("2", t.text);
        Assert.Equal(1, PlayerPrefs.GetInt("TestInt"));
        Assert.Equal(0, brush.transform.childCount);
        int i = Array.IndexOf(bgs, bg.sprite);
        // For example bg3 as background requires bg8 on the icon child.
        Assert.InRange(i, 0, 4);
        Assert.Same(bgs[i + 5], bg.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite);
        // On the new level the timg shows for about 1 s while the ball is hidden; then the ball
        // appears and falls at once, with no stroke needed.
        var timg = lv[1].transform.Find("timg").gameObject;
        Assert.True(timg.activeSelf && !B(1).gameObject.activeSelf);
        Host.Seconds(1);
        Assert.True(!timg.activeSelf && B(1).gameObject.activeSelf);
        Host.Seconds(.2f);
        Assert.True(B(1).position.y < 3);
        // With false the index stays at 1.
        level.NextLeveButton(false);
        Assert.Equal(1, (int)level.index);
        Kit.NoErrors();
    }

    [Fact]
    public void Job26_LiBasketball_MissWindPauseFailOnceAndWrap()
    {
        // Start at the last level with no hoops; the Wind trigger sits 3 units under the ball.
        Build(true, 14, false);
        Trigger(lv[14], "Wind", -1, 0);
        Go();
        var ball = B(14);
        Assert.True(lv[14].activeSelf && t.text == "15");
        // The ball appears between 1.9 and 2.1 s and then falls.
        Host.Seconds(1.9f);
        Assert.False(ball.gameObject.activeSelf);
        Host.Seconds(.2f);
        Assert.True(ball.gameObject.activeSelf && ball.position.y < 3);
        // Pausing sets Time.timeScale to 0: the ball stays where it was and strokes add nothing
        // until unpaused.
        level.PauseButton(true);
        var at = ball.position;
        Host.Seconds(1);
        Stroke(V(0, 0));
        Assert.True(Time.timeScale == 0 && brush.transform.childCount == 0);
        At(at, ball.position);
        level.PauseButton(false);
        Stroke(V(0, 0));
        Assert.Equal(1, brush.transform.childCount);

        // The miss ends with the ball hidden, fail shown and the ball pushed right of x = 0, past
        // its start at -1.
        Until(() => !ball.gameObject.activeSelf);
        Assert.True(fail.activeSelf && ball.position.x > 0);
        // Only the particle system whose index matches the ball's basket sprite plays, placed at
        // the ball.
        int c = Array.IndexOf(pics, ball.GetComponent<SpriteRenderer>().sprite);
        for (int n = 0; n < 3; n++) Assert.Equal(n == c, ps[n].isPlaying);
        At(ball.position, ps[c].transform.position);

        // From level 14 this wraps to level 0, saves 0, clears strokes and leaves the level 0 ball
        // hidden.
        level.NextLeveButton(false);
        Host.Frames();
        Assert.True(lv[0].activeSelf && !lv[14].activeSelf && !fail.activeSelf && !B(0).gameObject.activeSelf);
        Assert.Equal("1", t.text);
        Assert.Equal(0, PlayerPrefs.GetInt("TestInt"));
        Assert.Equal(0, brush.transform.childCount);
        Stroke(V(0, 0));
        Stroke(V(0, 0));
        Stroke(V(0, 0));
        Assert.Equal(3, brush.transform.childCount);
        // With no score, fail shows between 7.9 and 8.1 s into the level, counted from the level
        // change.
        Host.Seconds(7.9f);
        Assert.False(fail.activeSelf);
        Host.Seconds(.2f);
        Assert.True(fail.activeSelf);
        // Hidden by hand, fail does not come back within 1 s.
        fail.SetActive(false);
        Host.Seconds(1);
        Assert.False(fail.activeSelf);

        // In this variant LastLeveButton at level 0 stays at 0; the classic test shows the other
        // variant wrapping to 14.
        level.LastLeveButton();
        Host.Frames();
        Assert.True(lv[0].activeSelf && (int)level.index == 0 && brush.transform.childCount == 0);
        level.AgainLeveButton();
        Assert.True(B(0).gameObject.activeSelf);
        Kit.NoErrors();
    }

    [Fact]
    public void Job26_LiBasketball_TwoHoopsBombsAndBack()
    {
        // Both hoops are built; the lower ball scores first and each hoop plays only when its own
        // ball lands, and pass follows the second score after 1.9 to 2.1 s.
        Build(true, 5, true);
        Go();
        Rigidbody2D r0 = B(5).GetComponent<Rigidbody2D>(), r1 = B(5, 1).GetComponent<Rigidbody2D>();
        Until(() => !r0.simulated);
        Assert.True(r1.simulated && arm[1].animation.lastAnimationName == null);
        Assert.Equal("newAnimation", arm[0].animation.lastAnimationName);
        Until(() => !r1.simulated);
        Assert.Equal("newAnimation", arm[1].animation.lastAnimationName);
        Host.Seconds(1.9f);
        Assert.False(pass.activeSelf);
        Host.Seconds(.2f);
        Assert.True(pass.activeSelf);
        Kit.NoErrors();

        // A new Build resets the scene; at level 6 the bomb clone appears between 2.9 and 3.0 s.
        Build(true, 6, false);
        Go();
        Host.Seconds(2.9f);
        Assert.Null(GameObject.Find("bomb(Clone)"));
        Host.Seconds(.1f);
        var bo = GameObject.Find("bomb(Clone)");
        Assert.NotNull(bo);
        Until(() => bo == null);
        var fly = GameObject.Find("FlyDeadEffect(Clone)");
        // The ball moves off its start x of -1 by 0.4 times the effect's x: an effect at x = 2.5
        // leaves the ball at x = 0.
        Assert.Equal(-1 + .4f * fly.transform.position.x, B(6).position.x, 3);
        Kit.NoErrors();

        // The extra hoop at (-2.8, -5) is not under the ball at (-1, 3).
        Build(true, 8, false);
        Trigger(lv[8], "Hoop", -2.8f, -5);
        Go();
        Host.Seconds(3.1f);
        Assert.True(fail.activeSelf && B(8).GetComponent<Rigidbody2D>().simulated);
        Assert.False(GameObject.Find("bomb(Clone)").GetComponent<Rigidbody2D>().simulated);
        // Back loads the entry scene named in the assertion below.
        level.Back();
        Host.Frames();
        Assert.Equal("游戏入口", SceneManager.GetActiveScene().name);
        Kit.NoErrors();

        Build(true, 14, false);
        Go();
        // From level 14 this wraps to level 0 and shows its ball.
        level.NextLeveButton(true);
        Assert.True(B(0).gameObject.activeSelf);
        Kit.NoErrors();
    }

    [Fact]
    public void Job27_Basketball_StrokeHoopMissAndLevels()
    {
        Build(false, 0, true);
        Go();
        // Points spaced 1 apart give three colliders, all kept; the third spans (0,2)-(1,2.5):
        // midpoint (0.5,2.25), angle atan(0.5) = 26.57°.
        Stroke(V(-2, 2), V(-1, 2), V(0, 2), V(1, 2.5f));
        var cs = brush.transform.GetChild(1).GetComponentsInChildren<BoxCollider2D>();
        Assert.Equal(3, cs.Length);
        Assert.All(cs, c => Assert.NotNull(c.GetComponent<Line>()));
        At(new Vector3(.5f, 2.25f), cs[2].transform.position);
        Assert.Equal(26.57f, cs[2].transform.eulerAngles.z, 1);
        Until(() => pass.activeSelf);
        Assert.Equal(.2f, B(0).GetComponent<SpriteRenderer>().color.a, 3);
        Assert.NotNull(GameObject.Find("tx(Clone)"));
        level.NextLeveButton(true);
        Host.Frames();
        Assert.Equal(1, PlayerPrefs.GetInt("TestInt"));
        var timg = lv[1].transform.Find("timg").gameObject;
        Assert.True(timg.activeSelf);
        // Level 1 has no hoop, so fail follows with the ball's body off and the timg hidden.
        Until(() => fail.activeSelf);
        Assert.False(B(1).GetComponent<Rigidbody2D>().simulated || timg.activeSelf);
        // In the classic variant Last wraps: 1, then 0, then 14, with fail hidden and 14 saved.
        level.LastLeveButton();
        level.LastLeveButton();
        Assert.True(lv[14].activeSelf && !fail.activeSelf && t.text == "15");
        Assert.Equal(14, PlayerPrefs.GetInt("TestInt"));
        // Next from 14 wraps to 0 and saves it, even with false.
        level.NextLeveButton(false);
        Assert.Equal(0, PlayerPrefs.GetInt("TestInt"));
        Host.Seconds(5);
        Assert.Null(GameObject.Find("tx(Clone)"));
        // From 0 Last wraps to 14 and Next comes back to 0 with its ball shown.
        level.LastLeveButton();
        level.NextLeveButton(true);
        Assert.True(B(0).gameObject.activeSelf);
        Kit.NoErrors();
    }
}
