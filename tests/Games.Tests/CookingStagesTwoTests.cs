/*
 * Exercises cooking-stage components in a synthetic scene. Scene rebuilds the managers, a camera
 * and a tips object whose finger and direction hints the static fields expose. Each test wires one
 * component, drives pointer input and time through Host, and asserts on armature animation names
 * and times, hint visibility and position, and posted events. Small helpers turn angles into
 * unit-circle points and build phase data. Every test calls Scene first, because the static hint
 * fields are reassigned there, and ends with Kit.NoErrors.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CookingStagesTwoTests
{
    /// <summary>
    /// Set by Scene and read by FinOn and Fin, so they always point at the hints of the most
    /// recently built scene.
    /// </summary>
    static TipsFinger finger;
    static TipsDirection dir;

    /// <summary>
    /// Kit.Fresh must run before Managers so the new scene starts empty. The hint bones and the
    /// animator are created inactive through Off, so later assertions can detect the components
    /// switching them on. The Tips object is activated only after both hint children are attached.
    /// </summary>
    static Camera Scene()
    {
        Kit.Fresh();
        Kit.Managers();
        var cam = Kit.Camera();
        var t = Kit.Obj("Tips");
        Kit.Add<Tips_Touch>(t);
        // The finger hint's armature carries only a "click" animation, and the direction hint
        // carries "upNdown" and "Clockwise".
        finger = Kit.Add<TipsFinger>(Kit.Obj("F", t.transform), f => f.boneFinger = Kit.Bone(Off(Kit.Obj("FB", f.transform)), "click"));
        dir = Kit.Add<TipsDirection>(Kit.Obj("D", t.transform), d =>
        {
            d.boneTips = Kit.Bone(Off(Kit.Obj("DB", d.transform)), "upNdown", "Clockwise");
            d.animator = Kit.Add<Animator>(Off(Kit.Obj("DA", d.transform)));
        });
        t.SetActive(true);
        return cam;
    }

    /// <summary>
    /// Returns the same object so deactivation can be chained inside other constructor calls.
    /// </summary>
    static GameObject Off(GameObject g) { g.SetActive(false); return g; }

    /// <summary>
    /// Creates an object at (x, y) with an s-by-s box collider; trigger is set for drop targets
    /// such as the pot and the slot.
    /// </summary>
    static GameObject Hit(string n, Transform p, float x, float y, float s = 1, bool trigger = false)
    {
        var g = Kit.Obj(n, p, x, y);
        Kit.Box(g, s, s, trigger);
        return g;
    }

    /// <summary>
    /// Presses and releases at the same point with no move in between, the input the tap-driven
    /// components respond to.
    /// </summary>
    static void Tap(Vector2 p) { Host.Press(p); Host.Release(p); }
    static string Name(DragonBones.UnityArmatureComponent a) => a.animation.lastAnimationName;
    /// <summary>
    /// Time of the last started animation state, which the gesture and charge tests use to check
    /// scrubbing progress.
    /// </summary>
    static float Cur(DragonBones.UnityArmatureComponent a) => a.animation.lastAnimationState.currentTime;
    static bool FinOn => finger.boneFinger.gameObject.activeSelf;
    static AddSoyPhaseData Soy(GameObject p, string n) => new AddSoyPhaseData { prefSoy = p, animationName = n };
    static Vector2 V(float x, float y) => new Vector2(x, y);
    /// <summary>
    /// Compares exactly against z = 0, so hint positions must match to float equality.
    /// </summary>
    static void Fin(float x, float y) { Assert.Equal(new Vector3(x, y, 0), finger.transform.position); }
    /// <summary>
    /// Point on the unit circle at deg degrees, e.g. At(90) gives roughly (0, 1) and At(0) gives
    /// (1, 0).
    /// </summary>
    static Vector2 At(float deg) => V((float)System.Math.Cos(deg * Mathf.Deg2Rad), (float)System.Math.Sin(deg * Mathf.Deg2Rad));

    /// <summary>
    /// Presses at angle from, then makes n moves, each step degrees further; Crank(10, 3, 30) ends
    /// at 100°. It never releases, so callers release or keep moving themselves.
    /// </summary>
    static void Crank(float from, float step, int n)
    {
        Host.Press(At(from));
        for (int i = 1; i <= n; i++) Host.Move(At(from + step * i));
    }

    /// <summary>
    /// The finished animation is the gesture name plus "End", and each gesture needs 2 world units
    /// of travel.
    /// </summary>
    static FoodMakeTouchData Gesture(GameObject o, string n, MoveType t) =>
        new FoodMakeTouchData { objTouch = o, animationName = n, finishedAnimationName = n + "End", moveLength = 2, moveType = t };

    [Fact]
    public void Job13_Gestures_UpAndLeftRightScrubThenPost()
    {
        Scene();
        var go = Kit.Obj("Touch");
        // Both targets start hidden; the component shows only the target of the current gesture.
        GameObject a = Off(Hit("A", go.transform, 0, 0)), b = Off(Hit("B", go.transform, 3, 0));
        var arm = Kit.Bone(Kit.Obj("Food", go.transform), "up", "upEnd", "lr", "lrEnd");
        Kit.Add<FoodMake_Touch>(go, f =>
        {
            f.mask = 1; f.bone = arm; f.destroyOnFinished = true;
            f.listenNotifyEventType = "T_GO"; f.postNotifyEventType = "T_DONE";
            f.touchData = new[] { Gesture(a, "up", MoveType.up), Gesture(b, "lr", MoveType.leftRight) };
        });
        var done = Kit.Listen("T_DONE");
        go.SetActive(true);
        Kit.Post("T_GO");
        Assert.True(a.activeSelf && dir.animator.gameObject.activeSelf);
        // For the up gesture the direction hint is turned to 270°.
        Assert.Equal(270f, dir.transform.eulerAngles.z, 2);
        Host.Press(V(0, 0));
        // Moving against the gesture direction leaves progress at 0 rather than going negative.
        Host.Move(V(0, -1));
        Assert.Equal(0f, Cur(arm));
        Host.Move(V(0, 0));
        // After dipping to y = -1, the climb back to y = 0 is 1 unit of the 2-unit length, giving
        // 0.5. Progress is therefore measured from the lowest point reached.
        Assert.True(Name(arm) == "up" && Cur(arm) == 0.5f);
        Host.Move(V(0, 1));
        Host.Release(V(0, 1));
        // Reaching y = 1 covers the full 2 units, so the end animation plays and both the target
        // and the animator hint are hidden.
        Assert.True(Name(arm) == "upEnd" && !a.activeSelf && !dir.animator.gameObject.activeSelf);
        Host.Seconds(1f);
        Assert.True(b.activeSelf && dir.boneTips.gameObject.activeSelf && Name(dir.boneTips) == "upNdown");
        // After the delay, the left-right gesture uses the armature hint "upNdown" turned to 90°.
        Assert.Equal(90f, dir.transform.eulerAngles.z, 2);
        Host.Press(V(3, 0));
        Host.Move(V(3, 1));
        // Vertical movement adds nothing to a left-right gesture.
        Assert.Equal(0f, Cur(arm));
        Host.Move(V(4, 1));
        Assert.Equal(0.5f, Cur(arm));
        Host.Move(V(3, 1));
        Host.Release(V(3, 1));
        // Going back left adds another unit, so 2 units of horizontal travel finish the gesture.
        // T_DONE is still held back at that point.
        Assert.True(Name(arm) == "lrEnd" && !b.activeSelf && !dir.boneTips.gameObject.activeSelf && done.Count == 0);
        Host.Seconds(1f);
        // One second later T_DONE is posted once and destroyOnFinished has removed the object.
        Assert.True(done.Count == 1 && go == null);
        Kit.NoErrors();
    }

    [Fact]
    public void Job14_Chopping_TapsCutRockAndFinishOnce()
    {
        Scene();
        var go = Kit.Obj("Cut");
        var food = Kit.Bone(Kit.Obj("Food", go.transform), "f1", "f2");
        var knife = Kit.Bone(Kit.Obj("Knife", go.transform), "k1", "k2");
        // One particle system per cutting phase; phase n plays effect fx[n - 1].
        var fx = new[] { "E1", "E2" }.Select(n => Kit.Add<ParticleSystem>(Kit.Obj(n, go.transform))).ToArray();
        Kit.Box(go, 2, 2);
        CutFoodPhase Phase(int n, int times) => new CutFoodPhase { foodAnimationName = "f" + n, knifeAnimationName = "k" + n, cutTimes = times, effect = fx[n - 1] };
        Kit.Add<FoodMake_CutFood>(go, c =>
        {
            c.objTouch = go; c.mask = 1; c.boneFood = food; c.boneKnife = knife;
            // 9 + 8 = 17 taps in total complete both phases.
            c.cutFoodPhases = new[] { Phase(1, 9), Phase(2, 8) };
        });
        var empty = Hit("Empty", null, 5, 0);
        // A second cutter with an empty phase list, used to check that it does not add an extra
        // GAME_FINISHED.
        Kit.Add<FoodMake_CutFood>(empty, c => { c.objTouch = empty; c.mask = 1; c.cutFoodPhases = new CutFoodPhase[0]; });
        var fin = Kit.Listen("GAME_FINISHED");
        go.SetActive(true);
        empty.SetActive(true);
        var z = new int[17];
        for (int i = 0; i < 17; i++)
        {
            Tap(V(0, 0));
            // Records the knife's z rotation after each tap, rounded and wrapped to 0 to 359.
            z[i] = (int)System.Math.Round(knife.transform.eulerAngles.z) % 360;
            // The first tap starts phase 1 animations and only the first effect.
            if (i == 0) Assert.True(Name(food) == "f1" && Name(knife) == "k1" && fx[0].isPlaying && !fx[1].isPlaying);
            // The tenth tap, after 9 cuts, switches to phase 2 animations and its effect.
            if (i == 9) Assert.True(Name(food) == "f2" && Name(knife) == "k2" && fx[1].isPlaying);
            // After 16 of the 17 required cuts, no finish has been posted yet.
            if (i == 15) Assert.Empty(fin);
        }
        // The knife rocks 5° per tap up to 40°, back down to 0°, then starts up again at 5°.
        Assert.Equal(new[] { 5, 10, 15, 20, 25, 30, 35, 40, 35, 30, 25, 20, 15, 10, 5, 0, 5 }, z);
        Tap(V(0, 0));
        Tap(V(5, 0));
        // An extra tap on the finished cutter and a tap on the empty cutter still leave exactly
        // one GAME_FINISHED.
        Assert.Single(fin);
        Kit.NoErrors();
    }

    [Fact]
    public void Job15_Sauce_BottlesPourOnTarget()
    {
        Scene();
        var pref = Kit.Prefab("Soy");
        // Bottles spawn from this prefab at (-3, 0); pullPos (3, 2) is where a bottle is placed
        // while pouring.
        pref.transform.position = new Vector3(-3, 0, 0);
        Kit.Body(pref);
        Kit.Box(pref);
        Kit.Add<FoodMake_SoyBottle>(pref, s =>
        {
            s.objTouch = pref; s.mask = 1; s.hitTag = "Pot"; s.pullPos = V(3, 2);
            // The pour clip lasts 0.5 s.
            s.animationSoyBottle = Kit.Add<UnityEngine.Animation>(pref, an => an.AddClip(new AnimationClip { length = 0.5f }, "pour"));
            s.psEffect = Kit.Add<ParticleSystem>(pref);
        });
        // Trigger pot of size 2 at (3, 0); only the "Pot" tag counts as a hit.
        var pot = Hit("Pot", null, 3, 0, 2, true);
        pot.tag = "Pot";
        var go = Kit.Obj("AddSoy");
        var arm = Kit.Bone(go, "s1", "s2", "Idle");
        // Both phases use the same bottle prefab and differ only in armature animation.
        var soy = Kit.Add<FoodMake_AddSoy>(go, a => { a.bone = arm; a.phaseData = new[] { Soy(pref, "s1"), Soy(pref, "s2") }; });
        var adds = Kit.Listen("ADD_SOY");
        var done = Kit.Listen("ADD_SOY_COMPLETED");
        pot.SetActive(true);
        go.SetActive(true);
        for (int i = 0; i < 2; i++)
        {
            // Reads the private field holding the bottle spawned for the current phase.
            var b = Kit.Get<GameObject>(soy, "objSoy");
            Assert.True(FinOn);
            // The finger hint sits 2 units above the bottle.
            Fin(-3, 2);
            Host.Drag(V(-3, 0), V(0, 3));
            Host.Seconds(0.5f);
            // A drop off the pot sends the bottle back to its start within 0.5 s.
            Assert.Equal(V(-3, 0), (Vector2)b.transform.position);
            Host.Drag(V(-3, 0), V(3, 0));
            // A drop on the pot snaps the bottle to pullPos and starts the pour clip and
            // particles.
            Assert.Equal(V(3, 2), (Vector2)b.transform.position);
            Assert.True(b.GetComponent<UnityEngine.Animation>().isPlaying && b.GetComponent<ParticleSystem>().isPlaying);
            Host.Seconds(0.7f);
            Assert.Equal(i, adds.Count);
            Host.Seconds(0.2f);
            // ADD_SOY for this phase arrives between 0.7 and 0.9 s after the pour starts, together
            // with the phase's armature animation.
            Assert.True(adds.Count == i + 1 && Name(arm) == "s" + (i + 1) && done.Count == 0);
            Host.Seconds(1f);
            // Within another second the bottle is destroyed, and the next iteration reads a
            // freshly spawned one.
            Assert.True(b == null);
        }
        // After both phases the armature returns to Idle, completion is posted once, and the
        // object is deactivated.
        Assert.True(Name(arm) == "Idle" && done.Count == 1 && !go.activeSelf);
        Kit.NoErrors();
    }

    [Fact]
    public void Job16_Dumplings_HoldChargesPinchesAndPosts()
    {
        var cam = Scene();
        // CameraScale is expected to zoom the orthographic size in from 5 while a pinch is held.
        Kit.Add<CameraScale>(cam.gameObject);
        var go = Kit.Obj("Dumpling");
        // The touch targets' parent stays hidden until D_GO arrives.
        var pos = Off(Kit.Obj("Pos", go.transform));
        GameObject t1 = Hit("T1", pos.transform, 0, 0), t2 = Hit("T2", pos.transform, 3, 0);
        var arm = Kit.Bone(Kit.Obj("Food", go.transform), "p1", "p2");
        var md = Kit.Add<FoodMake_MakeDumpling>(go, m =>
        {
            // maxCharge 1 means roughly one second of holding completes a pinch.
            m.mask = 1; m.listenEventType = "D_GO"; m.postEventType = "D_DONE"; m.objMakePos = pos; m.boneFood = arm; m.maxCharge = 1;
            m.phaseData = new[] { t1, t2 }.Select((t, i) => new MakeDumplingPhaseData { objTouch = t, animationName = "p" + (i + 1) }).ToArray();
        });
        var done = Kit.Listen("D_DONE");
        go.SetActive(true);
        Kit.Post("D_GO");
        Assert.True(pos.activeSelf && FinOn);
        // The finger hint appears 1 unit above the current target.
        Fin(0, 1);
        Host.Press(V(0, 0));
        Host.Seconds(0.5f);
        // After half a second of holding, the pinch animation time is about 0.5 and the camera has
        // zoomed partway.
        Assert.True(Name(arm) == "p1" && Cur(arm) > 0.45f && Cur(arm) < 0.55f);
        Assert.InRange(cam.orthographicSize, 4.6f, 4.9f);
        Host.Release(V(0, 0));
        // Releasing early resets the charge and rewinds the animation to 0.
        Assert.Equal(0f, Cur(arm));
        Host.Seconds(1.1f);
        // The camera returns to size 5 once the hold is abandoned.
        Assert.Equal(5f, cam.orthographicSize, 3);
        Host.Press(V(0, 0));
        Host.Seconds(1.1f);
        // A full hold counts one pinch and moves on to the second target, with the hint above it
        // and the camera at 4.5.
        Assert.True(md.makeTimes == 1 && md.objTouch == t2);
        Fin(3, 1);
        Assert.Equal(4.5f, cam.orthographicSize, 3);
        Host.Release(V(0, 0));
        Host.Press(V(3, 0));
        Host.Seconds(1.1f);
        // The second pinch completes the job: targets and hint are hidden.
        Assert.True(Name(arm) == "p2" && !pos.activeSelf && !FinOn);
        Host.Release(V(3, 0));
        Host.Seconds(0.7f);
        Assert.Empty(done);
        Host.Seconds(0.3f);
        // D_DONE is posted once within the following second, after which the object is gone.
        Assert.True(done.Count == 1 && go == null);
        Kit.NoErrors();
    }

    [Fact]
    public void Job17_Frying_PhasesWaitForFireAndSauce()
    {
        Scene();
        // A 90-pixel-wide sprite; the bar sprite's rect width tracks progress, so it reaches 90 at
        // completion.
        var spr = Sprite.Create(new Texture2D(90, 10), new Rect(0, 0, 90, 10), V(0.5f, 0.5f));
        var ui = Kit.Obj("UI");
        var img = Kit.Add<Image>(Kit.Obj("Bar", ui.transform), i => i.sprite = spr);
        var tips = Off(Kit.Obj("Tip", ui.transform));
        var imgs = Enumerable.Range(0, 5).Select(i => Kit.Add<Image>(Kit.Obj("F" + i, ui.transform))).ToArray();
        // Each phase stops progress at `at` until the fire size matches `size`, and optionally
        // spawns a sauce prefab.
        FryPhaseData Ph(int size, float at, GameObject soy) => new FryPhaseData { obj = Kit.Obj("M", ui.transform), sprite = spr, fireSize = size, progress = at, prefSoy = soy };
        var fp = Kit.Add<Fry_Progress>(ui, f =>
        {
            // dumplingCount 2 means two SetupDumpling calls are needed before the fire can start.
            f.img = img; f.maxProgress = 3; f.objTips = tips; f.imgTips = Kit.Add<Image>(tips); f.IsFry = true; f.dumplingCount = 2;
            f.phaseData = new[] { Ph(5, 1, null), Ph(5, 1.5f, null), Ph(4, 2, Kit.Prefab("Soy")), Ph(3, 2.5f, Kit.Prefab("Soy2")) };
        });
        var fire = Kit.Add<Fry_FireProgress>(ui, f => f.imgs = imgs);
        // Asserts that progress does not move over half a second, which is how waiting is checked.
        void Stays() { float p = fp.GetProgress(); Host.Seconds(0.5f); Assert.Equal(p, fp.GetProgress()); }
        var btn = Kit.Obj("OpenFire", null, 2, -3);
        var flame = Kit.Obj("Fire");
        var ps = Kit.Add<ParticleSystem>(flame);
        Kit.Add<Fry_OpenFire>(flame);
        var fin = Kit.Listen("GAME_FINISHED");
        var close = Kit.Listen("CLOSE_FIRE");
        foreach (var g in new[] { ui, btn, flame }) g.SetActive(true);
        fp.OpenFire();
        Host.Frames(10);
        // Opening the fire before any dumplings are placed starts neither the flame nor the frying
        // sound.
        Assert.True(!ps.isPlaying && fp.GetProgress() == 0);
        Assert.DoesNotContain(Singleton<AudioManager>.Instance.GetComponents<AudioSource>(), s => s.isPlaying && s.clip?.name == "煎");
        fp.SetupDumpling();
        Assert.False(FinOn);
        fp.SetupDumpling();
        // With both dumplings placed, the finger hint moves 1 unit above the OpenFire button at
        // (2, -3).
        Fin(2, -2);
        fp.OpenFire();
        var fry = Singleton<AudioManager>.Instance.GetComponents<AudioSource>().Single(s => s.clip?.name == "煎");
        Assert.True(ps.isPlaying && fry.isPlaying);
        fire.AddFire();
        // Fire size 3 gives radius 1 and activates the first three fire icons; the radius rises by
        // 0.5 per size step.
        Assert.True(fire.GetFireSize() == 3 && ps.shape.radius == 1 && imgs[2].gameObject.activeSelf && !imgs[3].gameObject.activeSelf);
        Host.Seconds(0.5f);
        // Half a second at 1 unit per second of maxProgress 3 is 1/6 of the bar: 90 / 6 = 15 px.
        Assert.InRange(img.sprite.rect.width, 14f, 16f);
        Host.Seconds(0.6f);
        // At progress 1 the first phase needs size 5 while the fire is 3, so progress stops and
        // the tip shows that phase's sprite.
        Assert.True(fp.IsWait() && tips.activeSelf && fp.imgTips.sprite == spr);
        Fin(5.1f, 3.75f);
        Stays();
        fire.AddFire();
        Assert.True(fp.IsWait() && ps.shape.radius == 1.5f);
        fire.AddFire();
        // Size 5 meets the requirement, so the tip hides and waiting ends.
        Assert.True(fire.GetFireSize() == 5 && imgs[4].gameObject.activeSelf && !tips.activeSelf && !fp.IsWait());
        Assert.Equal(2f, ps.shape.radius);
        var done = Kit.Listen("Fry_PhaseFinished");
        Host.Seconds(1.1f);
        // After one phase finishes, progress stops at 2 of 3 (0.66 normalised) because the next
        // phase wants size 4 and sauce.
        Assert.True(done.Count == 1 && fp.IsWait() && tips.activeSelf && fp.GetProgress() > 0.66f);
        // Renames the spawned sauce bottle so a later search can tell whether another one was
        // spawned.
        GameObject.Find("Soy(Clone)").name = "Bottle";
        Fin(5.1f, -0.2f);
        Kit.Post("Fry_NextPhase");
        // Fry_NextPhase alone does not resume progress while the fire size still differs from the
        // phase's size 4.
        Stays();
        Assert.True(tips.activeSelf && GameObject.Find("Soy(Clone)") == null);
        fire.ReduceFire();
        // Reducing to size 4 hides the tip.
        Assert.True(ps.shape.radius == 1.5f && !tips.activeSelf);
        Host.Seconds(0.6f);
        // At 2.5 the last phase waits and spawns its own sauce prefab.
        Assert.True(fp.IsWait() && GameObject.Find("Soy2(Clone)") != null);
        fire.ReduceFire();
        Assert.True(tips.activeSelf && !fp.IsWait());
        // The fire now matches, but progress stays put until the sauce step is confirmed.
        Stays();
        Kit.Post("Fry_NextPhase");
        Assert.False(tips.activeSelf);
        Host.Seconds(0.4f);
        Assert.Empty(fin);
        Host.Seconds(0.2f);
        // The remaining 0.5 units take about 0.5 s. The finish and CLOSE_FIRE are posted once
        // each, and the bar is full.
        Assert.True(fin.Count == 1 && close.Count == 1 && fp.GetProgress() == 1 && img.sprite.rect.width == 90);
        Assert.False(ps.isPlaying || fry.isPlaying);
        Kit.NoErrors();
    }

    [Fact]
    public void Job18_Blender_CrankFillsExplodesAndResets()
    {
        Scene();
        var ui = Kit.Obj("UI");
        var bar = Kit.Add<Image>(Kit.Obj("Bar", ui.transform));
        var gauge = Kit.Add<Image>(Kit.Obj("Gauge", ui.transform));
        // maxProgress is set after construction, so the bar fills to 1.
        Kit.Add<Blender_Progress>(ui, b => b.imgProgress = bar).maxProgress = 1;
        Kit.Add<UI_Charge>(ui, c => c.imgCharge = gauge);
        var go = Kit.Obj("Blender");
        var arm = Kit.Bone(go, "slow", "fast", "boom");
        var h = Hit("Handle", go.transform, 0, 0, 4);
        Kit.Add<Blender_Handle>(go, b =>
        {
            b.objTouch = h; b.mask = 1; b.bone = arm; b.prefCover = Kit.Prefab("Cover"); b.startAngle = 10; b.explodeAnimationName = "boom";
            // A step of 3° per move falls in the slow band and 8° in the fast band; 30° exceeds
            // the fast band's maximum and triggers the explosion.
            b.forceData = new[] { Band(0, 5, "slow"), Band(5, 20, "fast") };
        });
        BlenderForceData Band(float min, float max, string n) => new BlenderForceData { minSpeed = min, maxSpeed = max, animationName = n };
        var piece = Hit("Piece", null, -4, 0);
        Kit.Body(piece);
        Kit.Add<Blender_HandleDrop>(piece, d => { d.objTouch = piece; d.mask = 1; d.hitTag = "Slot"; });
        var slot = Hit("Slot", null, 4, 4, 1, true);
        slot.tag = "Slot";
        var fin = Kit.Listen("GAME_FINISHED");
        var setup = Kit.Listen("SETUP_BLENDER_HANDLE");
        foreach (var g in new[] { ui, go, piece, slot }) g.SetActive(true);
        Crank(10, 3, 30);
        Assert.True(Name(arm) == "slow" && bar.fillAmount > 0.4f && bar.fillAmount < 0.55f);
        Assert.Equal(0.15f, gauge.fillAmount, 3);
        // Cranking ended at 10 + 3 × 30 = 100°, and the handle is expected at 90°.
        Assert.Equal(90f, h.transform.eulerAngles.z, 2);
        Host.Move(At(108));
        Assert.Equal("fast", Name(arm));
        Host.Frames();
        float f = bar.fillAmount;
        Host.Frames(10);
        // When the pointer stops moving, the fill holds and the charge gauge drops to 0.
        Assert.True(bar.fillAmount == f && gauge.fillAmount == 0);
        Host.Move(At(138));
        // The 30° jump plays "boom", empties the bar and hides the handle.
        Assert.True(Name(arm) == "boom" && bar.fillAmount == 0 && !h.activeSelf);
        Host.Release(At(138));
        Assert.Null(GameObject.Find("Cover(Clone)"));
        Host.Seconds(1f);
        // The cover prefab is spawned about one second after release, not immediately.
        Assert.NotNull(GameObject.Find("Cover(Clone)"));
        Host.Drag(V(-4, 0), V(4, 4));
        // Dropping the piece on the slot at (4, 4) posts the setup event once, consumes the piece
        // and shows the handle again.
        Assert.True(setup.Count == 1 && piece == null && h.activeSelf);
        Assert.Equal(100f, h.transform.eulerAngles.z, 1);
        Crank(10, 2, 70);
        // Seventy 2° steps stay in the slow band and fill the bar, posting the finish once and
        // stopping the armature.
        Assert.True(fin.Count == 1 && bar.fillAmount == 1 && !arm.animation.lastAnimationState.isPlaying);
        Host.Release(At(150));
        Crank(10, 3, 5);
        // Cranking after completion still updates the gauge.
        Assert.Equal(0.1f, gauge.fillAmount, 3);
        Kit.NoErrors();
    }

    [Fact]
    public void Job19_ApplePie_PiecesMakePieBrushLights()
    {
        Scene();
        var cheek = Kit.Obj("Cheek");
        var dest = Kit.Obj("Dest", null, 0, 3);
        var pie = Kit.Prefab("Pie");
        pie.transform.position = new Vector3(0, -3, 0);
        var bonePie = Kit.Bone(pie);
        // The oil renderer is registered as a slot of the pie armature; its alpha is raised by
        // brushing.
        var oil = Kit.Add<MeshRenderer>(Kit.Obj("Oil", pie.transform));
        bonePie.AddSlot(oil.name);
        // The brushing area is a size-2 collider under a "Brushing" child of the pie prefab.
        var sw = Hit("Sweep", Kit.Obj("Brushing", pie.transform).transform, 0, 0, 2);
        var brush = Kit.Bone(Kit.Obj("Brush", sw.transform.parent), "s1", "s2");
        Kit.Add<MakePie_Sweep>(sw, s => { s.objTouch = sw; s.mask = 1; s.boneBrush = brush; s.bonePie = bonePie; s.mr = oil; s.stepNames = new[] { "s1", "s2" }; });
        var mgr = Kit.Obj("Mgr");
        Kit.Add<MakePie_Manager>(mgr, m => { m.objCheek = cheek; m.prefApplePie = pie; });
        // Adds a tappable source at x that spawns prefab "P" + x (carrying MakePie_Item) toward
        // dest and listens for the given event.
        void Source(string ev, float x)
        {
            var g = Hit("Src" + x, null, x, 0);
            var p = Kit.Prefab("P" + x);
            Kit.Add<MakePie_Item>(p);
            Kit.Add<MakePie_PrefCreator>(g, c => { c.objTouch = g; c.mask = 1; c.listenEventType = ev; c.prefObj = p; c.objDest = dest; });
            g.SetActive(true);
        }
        var food = Kit.Listen("MAKE_PIE_ADD_FOOD");
        var mince = Kit.Listen("MAKE_PIE_ADD_MINCE");
        var light = Kit.Listen("LIGHT_ICON");
        dest.SetActive(true);
        Source("MAKE_PIE_COMPLETED", -4);
        Source("MAKE_PIE_ADD_MINCE", 4);
        mgr.SetActive(true);
        Host.Frames();
        Assert.True(cheek.activeSelf && FinOn);
        // The first hint points at the source at x = -4.
        Fin(-4, 0);
        Tap(V(4, 0));
        Tap(V(-4, 0));
        Tap(V(-4, 0));
        Host.Seconds(0.6f);
        // Of the three taps, only one counts as food, and it also produces the mince event.
        Assert.True(food.Count == 1 && mince.Count == 1);
        var crust = GameObject.Find("P-4(Clone)");
        // The spawned crust moves onto the destination.
        Assert.Equal(dest.transform.position, crust.transform.position);
        Fin(4, 0);
        Tap(V(4, 0));
        Host.Seconds(0.6f);
        var pc = GameObject.Find("Pie(Clone)");
        // The second food completes the pie: the cheek hides, both spawned pieces are destroyed,
        // and a pie clone appears.
        Assert.True(food.Count == 2 && !cheek.activeSelf && crust == null && GameObject.Find("P4(Clone)") == null && pc != null);
        var sweep = pc.GetComponentInChildren<MakePie_Sweep>();
        // Before pressing, the brush is hidden and the oil is fully transparent.
        Assert.True(!sweep.boneBrush.gameObject.activeSelf && sweep.mr.material.color.a == 0);
        Kit.Post("MAKE_PIE_PRESSED");
        // MAKE_PIE_PRESSED shows the brush and puts the hint on the pie at (0, -3).
        Assert.True(sweep.boneBrush.gameObject.activeSelf && FinOn);
        Fin(0, -3);
        for (int i = 1; i <= 2; i++)
        {
            Tap(V(0, -3));
            Assert.Equal("s" + i, Name(sweep.boneBrush));
            Host.Seconds(1.1f);
            // Each brush step raises the oil alpha by 0.5, so two steps reach 1.
            Assert.Equal(0.5f * i, sweep.mr.material.color.a, 3);
        }
        Assert.Empty(light);
        Host.Seconds(1f);
        // About a second later LIGHT_ICON is posted and the sweep component is removed, while the
        // pie stays.
        Assert.True(light.Count == 1 && sweep == null && pc != null);
        Kit.NoErrors();
    }
}
