/*
 * Drives the dumbbell mini-game end to end inside a simulated Unity host. Scene builds a two-level
 * game with its managers, background, canvas and buttons, and each test then feeds taps and frame
 * steps. The tests check the bar's angle, end positions, tints, coin text, scrollbar drain and
 * saved prefs. Level lays out each level in a fixed child order, and In and the position checks
 * depend on that order. Scene rebuilds every field, so a test must call it before touching them.
 * The last test builds its own scene from the un-prefixed components.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DumbbellTests
{
    /// <summary>
    /// All presses and releases use this same point, the origin.
    /// </summary>
    static readonly Vector2 P = Vector2.zero;
    Do_LevelManager lm;
    Do_UIManager ui;
    Scrollbar sb;
    Text num, coins;
    GameObject win, fail, fx, fx1;
    GameObject[] lv;
    Animator anim;
    SpriteRenderer bgr;
    Sprite[] sp;

    /// <summary>
    /// Places a tagged child at local (x, y) with a w by 0.5 collider. It is a trigger by default,
    /// so overlaps are reported without physically pushing the bar.
    /// </summary>
    static GameObject Box(GameObject p, string n, string tag, float x, float y, float w = .5f, bool trig = true)
    {
        var g = Kit.Obj(n, p.transform, x, y);
        g.tag = tag;
        Kit.Box(g, w, .5f, trig);
        return g;
    }

    /// <summary>
    /// One bar end: a solid collider at local x on the bar, a sprite whose colour Tint reads, and
    /// the end script T.
    /// </summary>
    static GameObject End<T>(GameObject d, string n, string tag, float x) where T : Component
    {
        var g = Box(d, n, tag, x, 0, .5f, false);
        Kit.Add<SpriteRenderer>(g);
        Kit.Add<T>(g);
        return g;
    }

    /// <summary>
    /// A target trigger of width w with Left and Right markers one unit to each side. For the
    /// target at (-2,-2) the markers sit at (-3,-2) and (-1,-2), the spots the bar ends are
    /// asserted to reach.
    /// </summary>
    static GameObject Ends(GameObject p, string n, float x, float y, float w)
    {
        var t = Box(p, n, "target", x, y, w);
        Kit.Obj("Left", t.transform, -1);
        Kit.Obj("Right", t.transform, 1);
        return t;
    }

    /// <summary>
    /// Children are created in a fixed order: 0 bar, 1 and 2 targets at (-2,-2) and (-4,-4), 3
    /// coin, 4 clock, then the wall. In(level, index) relies on this order.
    /// </summary>
    GameObject Level(int n)
    {
        var l = Kit.Obj("L" + n);
        var d = Kit.Obj("Dumbbell", l.transform);
        Kit.Body(d);
        End<Do_dumbbell1>(d, "Left", "dumbbell", -1);
        End<Do_dumbbell1>(d, "Right", "dumbbelr", 1);
        Kit.Add<Do_Dumbbell>(d);
        // i = 1 and 2 give the two targets, and each is told its level needs two. The win panel
        // appears only after the second one is cleared.
        for (int i = 1; i < 3; i++)
            Kit.Add<Do_Target>(Ends(l, "target", -2 * i, -2 * i, 2.5f), c => { c.levelManager = lm; c.targetcount = 2; });
        // The coin at (0.414,-1.414) is two units from (-1,0) at 45 degrees below, on the arc the
        // right end sweeps when the bar pivots on its left end. The clock mirrors it above.
        Box(l, "coin", "coin", .414f, -1.414f);
        Box(l, "clock", "clock", .414f, 1.414f);
        Box(l, "Wall", "Wall", -3.6f, 0, 1, false);
        return l;
    }

    static Button Btn(GameObject p) { return Kit.Add<Button>(Kit.Obj("Btn", p.transform)); }

    static GameObject Effect(string n)
    {
        var e = Kit.Obj(n);
        Kit.Add<ParticleSystem>(e);
        e.SetActive(true);
        return e;
    }

    /// <summary>
    /// Seeds the saved level and coin count before the managers read them and wires every field
    /// while the roots are inactive. It then activates background, canvas and level root together,
    /// so their start-up code sees all references set.
    /// </summary>
    void Scene(int level = 0, int coin = 0)
    {
        Kit.Fresh();
        PlayerPrefs.SetInt("Do_Level", level);
        PlayerPrefs.SetInt("Do_coin", coin);
        Kit.Managers();
        var cam = Kit.Camera();
        cam.name = "Camera";
        anim = Kit.Add<Animator>(cam.gameObject);
        fx = Effect("PlayerRespawn");
        fx1 = Effect("PlayerRespawn1");
        var b = Kit.Obj("BG");
        bgr = Kit.Add<SpriteRenderer>(b);
        Kit.Add<SpriteRenderer>(Kit.Obj("Icon", b.transform));
        // Ten sprites: the background is expected to pick one of the first five, and the icon the
        // one five places later.
        sp = Enumerable.Range(0, 10).Select(_ => new Sprite()).ToArray();
        var bg = Kit.Add<Do_BG>(b, x => x.do_bg = sp);
        var c = Kit.Obj("Canvas");
        coins = Kit.Add<Text>(Kit.Obj("Text", c.transform));
        num = Kit.Add<Text>(Kit.Obj("Num", c.transform));
        sb = Kit.Add<Scrollbar>(Kit.Obj("Scrollbar", c.transform), s => s.size = 1);
        fail = Kit.Obj("AgainLevel", c.transform);
        win = Kit.Obj("Win", c.transform);
        fail.SetActive(false);
        win.SetActive(false);
        // speed 0.25 is the rate the score check uses: one frame is expected to take 0.25/60 off
        // the bar.
        ui = Kit.Add<Do_UIManager>(c, u => { u.speed = .25f; u.nextLevelbtn = Btn(win); u.againLevelbtn = Btn(fail); u.next = Btn(c); u.last = Btn(c); });
        var g = Kit.Obj("Level");
        lm = Kit.Add<Do_LevelManager>(g);
        lv = new[] { Level(1), Level(2) };
        lm.Do_Level = lv;
        lm.nextLevelUI = new[] { win };
        lm.t = num;
        lm.bg = bg;
        foreach (var r in new[] { b, c, g }) r.SetActive(true);
        Host.Frames();
    }

    GameObject In(int l, int i) { return lv[l].transform.GetChild(i).gameObject; }
    static GameObject Of(GameObject g, string n) { return g.transform.Find(n).gameObject; }
    static float Z(GameObject g) { return g.transform.eulerAngles.z; }
    static void At(GameObject g, float x, float y) { Assert.True(Vector3.Distance(g.transform.position, new Vector3(x, y)) < 1e-3f, g.name + g.transform.position); }
    static void Tint(GameObject g, Color c) { Assert.True(g.GetComponent<SpriteRenderer>().color == c); }
    /// <summary>
    /// Press and release, then 27 frames, which in these layouts is enough for a quarter turn to
    /// land on the next marker.
    /// </summary>
    static void Tap(int frames = 27) { Host.Press(P); Host.Release(P); Host.Frames(frames); }

    [Fact]
    public void Job28_Dumbbell_TapsWalkTheBarOntoBothTargetsToTheWinThenNext()
    {
        Scene(0, 3);
        Assert.Equal("1", num.text);
        Assert.Equal("3", coins.text);
        Assert.True(lv[0].activeSelf && !lv[1].activeSelf);
        int v = System.Array.IndexOf(sp, bgr.sprite);
        var icon = bgr.transform.GetChild(0).GetComponent<SpriteRenderer>();
        // The background index must be 0 to 4, with the icon at index + 5 and 40% alpha.
        Assert.InRange(v, 0, 4);
        Assert.Same(sp[v + 5], icon.sprite);
        Assert.Equal(.4f, icon.color.a);
        GameObject d = In(0, 0), l = Of(d, "Left"), r = Of(d, "Right"), t1 = In(0, 1), t2 = In(0, 2);
        Host.Frames();
        Assert.Equal(0f, Z(d));
        Assert.Equal(1f, sb.size);
        // The press starts a turn about the left end: 354 degrees (6 below zero) with the left end
        // held at (-1,0); the release adds 3 more, to 351.
        Host.Press(P);
        Assert.Equal(354f, Z(d), 2);
        At(l, -1, 0);
        Host.Release(P);
        Assert.Equal(351f, Z(d), 2);
        Host.Frames(27);
        // The right end has swung a quarter turn about (-1,0), from (1,0) to (-1,-2), passing the
        // coin on the way (coins 3 to 4).
        At(r, -1, -2);
        Tint(r, Color.green);
        Assert.Equal("4", coins.text);
        Assert.False(In(0, 3).activeSelf);
        // The bar rests at 270 after the quarter turn. This press turns it the other way, to 276,
        // while the right end stays fixed, so each tap swaps both the pivot end and the direction.
        Host.Press(P);
        Assert.Equal(276f, Z(d), 2);
        At(r, -1, -2);
        Host.Release(P);
        Host.Frames(27);
        At(l, -3, -2);
        Tint(l, Color.green);
        // With both ends on the first target's markers, a press clears it: the target hides and
        // both respawn effects play at the ends. The bar grows by 0.2 less one frame of drain,
        // e.g. 0.5 becomes 0.5 + 0.2 - 0.25/60 ≈ 0.6958.
        float s = sb.size;
        Host.Press(P);
        Assert.False(t1.activeSelf);
        At(fx, -3, -2);
        At(fx1, -1, -2);
        Assert.True(fx.GetComponent<ParticleSystem>().isPlaying && fx1.GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(s + .2f - .25f / 60, sb.size, 3);
        Assert.False(win.activeSelf);
        Host.Release(P);
        Host.Frames(27);
        // One more turn puts the left end on (-5,-4). The next press clears the second target and
        // shows the win panel.
        Tap();
        At(l, -5, -4);
        Host.Press(P);
        Assert.False(t2.activeSelf);
        Assert.True(win.activeSelf);
        // While the win panel is up, 30 frames change neither the angle nor the bar.
        float z = Z(d);
        s = sb.size;
        Host.Frames(30);
        Assert.Equal(z, Z(d));
        Assert.Equal(s, sb.size);
        // Again hides the win panel, and after another tap the bar is draining again.
        ui.againLevelbtn.onClick.Invoke();
        Assert.False(win.activeSelf);
        Tap();
        Assert.True(sb.size < 1);

        // Next saves the coin count (4) and level index 1, then shows level 2 with a full bar.
        ui.nextLevelbtn.onClick.Invoke();
        Host.Frames(10);
        Assert.Equal(4, PlayerPrefs.GetInt("Do_coin"));
        Assert.Equal(1, PlayerPrefs.GetInt("Do_Level"));
        Assert.Equal("2", num.text);
        Assert.True(!win.activeSelf && !lv[0].activeSelf && lv[1].activeSelf);
        Assert.Equal(1f, sb.size);
        // Both levels must be back in their built layout: every child active, bar at the origin
        // with zero angle, first target at (-2,-2).
        foreach (int i in new[] { 0, 1 })
        {
            Assert.Equal(5 + i, lv[i].transform.childCount);
            Assert.All(Enumerable.Range(0, 5 + i), c => Assert.True(In(i, c).activeSelf));
            At(In(i, 0), 0, 0);
            At(In(i, 1), -2, -2);
            Assert.Equal(0f, Z(In(i, 0)));
        }
        Kit.NoErrors();
    }

    [Fact]
    public void Job28_Dumbbell_CoinClockWallThenTheBarDrainsToFailOnceAndAgainRestores()
    {
        Scene();
        GameObject d = In(0, 0), r = Of(d, "Right"), coin = In(0, 3), clock = In(0, 4);
        // The first tap collects the coin on the sweep. The right end is green right after the tap
        // and white again 20 frames later.
        Tap();
        Tint(r, Color.green);
        Assert.Equal("1", coins.text);
        Assert.False(coin.activeSelf);
        Host.Frames(20);
        Tint(r, Color.white);
        float z = Z(d);
        Host.Frames(15);
        // The angle keeps rising with no input, so the bar turns on its own.
        Assert.True(Z(d) > z);
        Host.Frames(60);
        // About 122 frames have run, so at 0.25 per second the bar would have lost about half.
        // Staying above 0.9 shows the clock pickup refilled it.
        Assert.False(clock.activeSelf);
        Assert.True(sb.size > .9f);
        // The camera animator's Camera flag stays off until the bar drops below 0.25, and is on
        // from then.
        while (sb.size >= .25f) { Assert.False(anim.GetBool("Camera")); Host.Frames(); }
        Assert.True(anim.GetBool("Camera"));
        while (!fail.activeSelf) Host.Frames();
        // Once the fail panel shows, the bar stops turning, and exactly one AudioSource holds the
        // clip with this name.
        z = Z(d);
        Host.Frames(10);
        Assert.Equal(z, Z(d));
        Assert.Single(Singleton<AudioManager>.Instance.GetComponents<AudioSource>(), a => a.clip?.name == "失败");

        // Again restores the level: full bar, the shown coin count back to the saved 0, coin and
        // clock shown, bar at the origin with zero angle. The first press again pivots on the left
        // end.
        ui.againLevelbtn.onClick.Invoke();
        Host.Frames(10);
        Assert.False(fail.activeSelf);
        Assert.Equal(1f, sb.size);
        Assert.Equal("0", coins.text);
        Assert.True(coin.activeSelf && clock.activeSelf);
        At(d, 0, 0);
        Assert.Equal(0f, Z(d));
        Host.Press(P);
        Assert.Equal(354f, Z(d), 2);
        At(Of(d, "Left"), -1, 0);
        Kit.NoErrors();
    }

    [Fact]
    public void Job28_Dumbbell_LastOpensThePreviousLevelWithoutSavingOrCountingCoins()
    {
        // Starts at saved level index 1 with 2 coins. The 12-frame tap collects this level's coin,
        // so the text shows 3.
        Scene(1, 2);
        Assert.Equal("2", num.text);
        Assert.Equal("2", coins.text);
        Assert.True(lv[1].activeSelf && !lv[0].activeSelf);
        Tap(12);
        Assert.Equal("3", coins.text);
        // Last opens level 1 without writing prefs (still 1 and 2) and re-shows level 2's coin.
        ui.last.onClick.Invoke();
        Host.Frames();
        Assert.Equal("1", num.text);
        Assert.Equal(1, PlayerPrefs.GetInt("Do_Level"));
        Assert.Equal(2, PlayerPrefs.GetInt("Do_coin"));
        Assert.True(lv[0].activeSelf && !lv[1].activeSelf && In(1, 3).activeSelf);
        // After level 1's coin the text reads 3 rather than 4, because Last reset the shown count
        // to the saved 2.
        Tap(12);
        Assert.False(In(0, 3).activeSelf);
        Assert.Equal("3", coins.text);
        // After Next and Again, level 2's clock and wall are at their built positions.
        ui.next.onClick.Invoke();
        Host.Frames();
        ui.againLevelbtn.onClick.Invoke();
        Host.Frames();
        Assert.True(lv[0].transform.childCount == 5 && lv[1].transform.childCount == 5);
        At(Of(lv[1], "clock"), .414f, 1.414f);
        At(Of(lv[1], "Wall"), -3.6f, 0);
        Kit.NoErrors();
    }

    /// <summary>
    /// Uses the un-prefixed Dumbbell, dumbbell1, Target and UIManager in one world with no level
    /// manager, and both ends share one tag.
    /// </summary>
    [Fact]
    public void Job29_DumbbellFirstVersion_TurnsReversesOnTapPicksUpAndClearsTheTarget()
    {
        Kit.Fresh();
        Kit.Managers();
        Kit.Camera();
        var c = Kit.Obj("Canvas");
        var s = Kit.Add<Scrollbar>(Kit.Obj("Scrollbar", c.transform), x => x.size = 1);
        Kit.Add<UIManager>(c);
        var d = Kit.Obj("Dumbbell");
        Kit.Body(d);
        GameObject l = End<dumbbell1>(d, "Left", "dumbbell", -1), r = End<dumbbell1>(d, "Right", "dumbbell", 1);
        Kit.Add<Dumbbell>(d);
        var w = Kit.Obj("World");
        GameObject coin = Box(w, "coin", "coin", -.414f, -1.414f), clock = Box(w, "clock", "clock", 2.414f, -.586f), t = Ends(w, "Target", 2, -2, 2.5f);
        Kit.Add<Target>(t);
        foreach (var g in new[] { c, d, w }) g.SetActive(true);
        // With no input, after 45 frames the bar has turned about its right end (1,0), taking the
        // left end to (1,-2). On the way it destroyed the coin at (-0.414,-1.414), which lies on
        // that arc.
        Host.Frames(45);
        At(l, 1, -2);
        At(r, 1, 0);
        Assert.True(coin == null);
        Assert.Equal(1f, s.size);
        // The press reverses the turn: the angle goes from 90 to 86 with the left end held at
        // (1,-2).
        Host.Press(P);
        Assert.Equal(86f, Z(d), 2);
        At(l, 1, -2);
        Host.Release(P);
        Host.Frames(10);
        Assert.True(s.size < .81f && clock != null);
        Host.Frames(32);
        // The right end reaches (3,-2), the target's right marker. The clock at (2.414,-0.586), 45
        // degrees along that arc, is gone, and the bar is back above 0.4.
        At(r, 3, -2);
        Assert.True(clock == null && s.size > .4f);
        float b = s.size;
        // A press with both ends on the markers destroys the target and adds 0.2, less one frame
        // at 1/60.
        Host.Press(P);
        Assert.True(t == null);
        Assert.Equal(b + .2f - 1 / 60f, s.size, 3);
        Kit.NoErrors();
    }
}
