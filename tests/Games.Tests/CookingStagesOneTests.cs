/*
 * Tests for several cooking stages, each built by hand on a fresh scene from Scene(): layers
 * stacked on slots, knife cuts in phases, apple taps, peeling, stain brushing and helpers that
 * play an animation, effect or bone clip and then post. Each test activates its objects, drives
 * them with Host presses, drags and time steps or with Kit.Post notifications, and checks
 * positions, animation names and times, the foods saved in DataManager and the order of
 * notifications. Posts and Kit.Listen collect notifications from MyNotificationCenter, so tests
 * can assert both how many posts arrived and in which order.
 */
using System.Collections.Generic;
using System.Linq;
using DragonBones;
using UnityEngine;
using Xunit;

public class CookingStagesOneTests
{
    /// <summary>
    /// Ignores z and allows 0.001 of error.
    /// </summary>
    static void Near(Vector2 want, GameObject go) { Assert.True((want - (Vector2)go.transform.position).magnitude < 1e-3f); }

    static Vector2 P(float x, float y) { return new Vector2(x, y); }

    static void Scene() { Kit.Fresh(); Kit.Managers(); Kit.Camera(); }

    // The scenes' Tips_Touch with its finger and arrow; gives the finger.
    static TipsFinger Tips()
    {
        var t = Kit.Obj("Tips");
        Kit.Add<Tips_Touch>(t);
        Kit.Add<TipsDirection>(Kit.Obj("Dir", t.transform), d => { d.boneTips = Kit.Bone(Kit.Obj("B", d.transform), "upNdown"); d.animator = Kit.Add<Animator>(Kit.Obj("A", d.transform)); });
        var f = Kit.Add<TipsFinger>(Kit.Obj("Finger", t.transform), c => c.boneFinger = Kit.Bone(Kit.Obj("F", c.transform), "click"));
        t.SetActive(true);
        return f;
    }

    /// <summary>
    /// One observer per type, all appending to the same list, so the list keeps arrival order
    /// across types; a type named twice would be recorded twice.
    /// </summary>
    static List<string> Posts(params string[] types)
    {
        var list = new List<string>();
        foreach (string t in types) MyNotificationCenter.GetInstance().RegisterObserver(t, e => list.Add(e.Type));
        return list;
    }

    [Fact]
    public void Job09_BurgerStacking_OnlyExpectedLayerOnItsSlotGlidesAndLastFinishes()
    {
        Scene();
        TipsFinger finger = Tips();
        var poses = new List<Vector2> { P(-3, -3), P(-3, 0), P(-3, 3) };
        var layers = new GameObject[3];
        var slots = new GameObject[3];
        // Slots stand at x = 3 with y = 3i - 3, that is -3, 0 and 3, each a trigger tagged "Slot".
        for (int i = 0; i < 3; i++)
        {
            var l = layers[i] = Kit.Obj("Layer" + i);
            Kit.Add<SpriteRenderer>(l); Kit.Box(l); Kit.Body(l);
            Kit.Add<FoldHamburge_Food>(l, f => { f.objTouch = l; f.mask = 1; f.hitTag = "Slot"; });
            slots[i] = Kit.Obj("Slot" + i, null, 3, 3 * i - 3);
            slots[i].tag = "Slot";
            Kit.Box(slots[i], 1, 1, true);
        }
        // The manager gets its own copy of poses; the test checks only that every pose is used,
        // not which layer takes which.
        var mgr = Kit.Add<FoldHamburge_Manager>(Kit.Obj("Manager"), m =>
        {
            m.objFoods = Enumerable.Range(0, 3).Select(i => new FoldHamburgeData { objMain = layers[i], objSet = slots[i] }).ToArray();
            m.listPoses = new List<Vector2>(poses);
        });
        var done = Kit.Listen("GAME_FINISHED");
        foreach (var g in layers.Concat(slots).Append(mgr.gameObject)) g.SetActive(true);
        Host.Frames();

        Vector2[] from = layers.Select(l => (Vector2)l.transform.position).ToArray();
        Assert.True(poses.All(from.Contains));
        // The finger first points at layer 0, the one expected first.
        Near(from[0], finger.gameObject);
        Assert.True(finger.boneFinger.gameObject.activeSelf);

        Vector2 slot0 = slots[0].transform.position;
        // A drop 0.3 off slot 0 still counts; the layer then glides there within 0.3 s instead of
        // jumping, loses its collider, and the finger moves on to layer 1.
        Host.Drag(from[0], slot0 + P(0.3f, 0.3f));
        Assert.False(slot0 == (Vector2)layers[0].transform.position);
        Host.Seconds(0.3f);
        Near(slot0, layers[0]);
        Assert.False(layers[0].GetComponent<Collider2D>().enabled);
        Near(from[1], finger.gameObject);

        // Layer 2 dropped out of turn returns to its start, the manager's index stays 1 and
        // nothing finishes.
        Host.Drag(from[2], slots[1].transform.position);
        Host.Seconds(0.5f);
        Near(from[2], layers[2]);
        Assert.Equal(1, Kit.Get<int>(mgr, "index"));
        Assert.Empty(done);

        // Taken in order, the last layer ends on slot 2 and GAME_FINISHED is posted once.
        Host.Drag(from[1], slots[1].transform.position);
        Host.Seconds(0.5f);
        Host.Drag(from[2], slots[2].transform.position);
        Host.Seconds(0.5f);
        Near(slots[2].transform.position, layers[2]);
        Assert.Single(done);
        Kit.NoErrors();
    }

    // A cut food prefab: phases of a downward knife cut from (x, y) over len units.
    static GameObject Food(string tag, params (float x, float y, float len)[] phases)
    {
        // The prefab carries its tag, which becomes the food name saved after cutting.
        var p = Kit.Prefab(tag);
        p.tag = tag;
        GameObject anim = Kit.Obj("Anim", p.transform), food = Kit.Obj("Food", p.transform), knife = Kit.Obj("Knife", p.transform);
        Kit.Add<CutFoodAnimatorControl>(anim);
        Kit.Box(food, 2, 2);
        Kit.Box(knife);
        knife.SetActive(false);
        var arm = Kit.Bone(food);
        Kit.Add<CutFood>(p, c =>
        {
            c.readyNotifyEvent = "CUT_READY";
            c.disappearNotifyEvent = "CUT_FOOD_DISAPPEAR";
            c.postNotifyEvent = "CUT_FOOD_FINISHED";
            c.isSave = true;
            c.animator = Kit.Add<Animator>(anim);
            c.food = arm;
            // Each phase adds a cut and an over animation of length 1 to the food armature and
            // shares the knife object; the knife starts inactive.
            c.cutPhaseData = phases.Select((ph, i) =>
            {
                arm.AddAnimation("cut" + i, 1);
                arm.AddAnimation("over" + i, 1);
                return new CutPhaseData { cutDirection = CutDirection.down, knifePos = P(ph.x, ph.y), cutLength = ph.len, cutAnimationName = "cut" + i, cutOverAnimationName = "over" + i, objWith = knife };
            }).ToArray();
        });
        return p;
    }

    /// <summary>
    /// Press at y0, a move at the press point, a move to y1 and release, all at x.
    /// </summary>
    static void Cut(float x, float y0, float y1)
    {
        Host.Press(P(x, y0));
        Host.Move(P(x, y0));
        Host.Move(P(x, y1));
        Host.Release(P(x, y1));
    }

    /// <summary>
    /// Sends the animation event by hand to the Anim child, the way the Animator would call it.
    /// </summary>
    static void Anim(GameObject food, string evt) { food.transform.Find("Anim").gameObject.SendMessage(evt); }

    [Fact]
    public void Job10_CuttingFood_KnifeDragScrubsPhasesThenNextFoodOrFinish()
    {
        Scene();
        Tips();
        var dm = Singleton<DataManager>.Instance;
        // The saved dish selects the second CutFoodPhaseData entry, so pa is cut first and pb
        // second; pb alone in the other entry is never used.
        dm.SaveSelectDish("汉堡");
        GameObject pa = Food("番茄", (0, 2, 2), (1, 2, 1)), pb = Food("生菜", (0, 2, 1));
        var data = Kit.Obj("CutFoodData");
        Kit.Add<CutFoodData>(data, d => d.cutFoodPhaseData = new[]
        {
            new CutFoodPhaseData { dishName = "意粉", prefObject = new[] { pb } },
            new CutFoodPhaseData { dishName = "汉堡", prefObject = new[] { pa, pb } },
        });
        var prog = Kit.Obj("Progress");
        var icons = new[] { Kit.Add<SpriteRenderer>(Kit.Obj("I0", prog.transform)), Kit.Add<SpriteRenderer>(Kit.Obj("I1", prog.transform)) };
        Kit.Add<CutFood_CutProgress>(prog, c => { c.sr = icons; c.postEachPhaseEvent = "ICON_LIT"; c.postNotifyEventType = "ICONS_LIT"; });
        var posts = Posts("CUT_FOOD_FINISHED", "CUT_FOOD_DISAPPEAR", "GAME_FINISHED", "ICON_LIT", "ICONS_LIT");
        data.SetActive(true);
        prog.SetActive(true);
        Host.Frames();

        GameObject a = GameObject.Find("番茄(Clone)"), knife = a.transform.Find("Knife").gameObject;
        // Only the first food is instantiated at start.
        Assert.Null(GameObject.Find("生菜(Clone)"));
        var arm = a.GetComponentInChildren<UnityArmatureComponent>();
        Anim(a, "Appear");
        Assert.True(knife.activeSelf);
        Near(P(0, 2), knife);

        // A cut starting at y 0, 2 units from the knife, does not move it or start an animation.
        Cut(0, 0, -1);
        Near(P(0, 2), knife);
        Assert.Null(arm.animation.lastAnimationState);

        // Phase 0 is 2 long: dragging from y 2 to 1.5 covers 0.5 / 2 = 0.25 of the cut, so cut0
        // stands at 0.25 of its length of 1.
        Host.Press(P(0, 2));
        Host.Move(P(0, 2));
        Host.Move(P(0, 1.5f));
        Assert.Equal("cut0", arm.animation.lastAnimationName);
        Assert.Equal(0.25f, arm.animation.lastAnimationState.currentTime, 3);
        Host.Release(P(0, 1.5f));
        // A new drag resumes from the knife at 1.5; reaching y 1 covers 1 / 2 = 0.5.
        Cut(0, 1.5f, 1);
        Near(P(0, 1), knife);
        Assert.Equal(0.5f, arm.animation.lastAnimationState.currentTime, 3);
        // Reaching 2 units completes the phase and plays over0.
        Cut(0, 1, 0);
        Assert.Equal("over0", arm.animation.lastAnimationName);
        // Once a phase is over, further drags, upward or downward, change nothing.
        Cut(0, 0, 3);
        Cut(0, 0, -0.5f);
        Assert.Equal("over0", arm.animation.lastAnimationName);
        // About 1 s later the knife moves to phase 1's start at (1, 2).
        Host.Seconds(1.1f);
        Near(P(1, 2), knife);

        // Phase 1 is 1 long, so dragging 1.5 finishes the food; it is saved because isSave is set,
        // then CUT_FOOD_FINISHED and CUT_FOOD_DISAPPEAR are posted.
        Cut(1, 2, 0.5f);
        Host.Seconds(1.1f);
        Assert.Equal(new[] { "番茄" }, dm.GetGameData().listSkyFood);
        Assert.Equal(new[] { "CUT_FOOD_FINISHED", "CUT_FOOD_DISAPPEAR" }, posts);
        Assert.Equal(1, a.GetComponentInChildren<Animator>().GetInteger("state"));
        // The Disappear event destroys the clone; the next food appears only after about 1 s.
        Anim(a, "Disappear");
        Host.Frames();
        Assert.True(a == null);
        Assert.Null(GameObject.Find("生菜(Clone)"));
        Host.Seconds(1);

        GameObject b = GameObject.Find("生菜(Clone)");
        Anim(b, "Appear");
        // pb has one phase and is the last food, so it posts CUT_FOOD_FINISHED then GAME_FINISHED,
        // with no CUT_FOOD_DISAPPEAR.
        Cut(0, 2, 0);
        Host.Seconds(1.1f);
        Assert.Equal(new[] { "CUT_FOOD_FINISHED", "CUT_FOOD_DISAPPEAR", "CUT_FOOD_FINISHED", "GAME_FINISHED" }, posts);

        posts.Clear();
        // Each LIGHT_ICON lights the next icon white while the rest stay gray; after both, one
        // ICON_LIT and one ICONS_LIT have been posted, in that order.
        Kit.Post("LIGHT_ICON");
        Assert.Equal(new[] { Color.white, Color.gray }, icons.Select(s => s.color));
        Kit.Post("LIGHT_ICON");
        Assert.Equal(new[] { "ICON_LIT", "ICONS_LIT" }, posts);
        Kit.NoErrors();
    }

    static GameObject Apple(string name)
    {
        var p = Kit.Prefab(name);
        // Placed at (1, 1), where the taps below land.
        p.transform.position = new Vector3(1, 1, 0);
        Kit.Box(p);
        var a = Kit.Add<UnityEngine.Animation>(p);
        a.AddClip(new AnimationClip { length = 0.5f }, "CenterToDown");
        Kit.Add<CutApple_Food>(p, f => { f.objTouch = p; f.mask = 1; f.bone = Kit.Bone(p, "cut1", "cut2"); f.animationFood = a; f.cutNames = new[] { "cut1", "cut2" }; });
        return p;
    }

    [Fact]
    public void Job11_CutApple_EachTapCutsThenFinishedAndSlidesDown()
    {
        Scene();
        var holder = Kit.Obj("Apple");
        Kit.Add<CutApple_Apple>(holder, c => c.prefApples = new[] { Apple("AppleA"), Apple("AppleB") });
        var fin = Kit.Listen("Cut_Apple_Finished");
        holder.SetActive(true);
        // Within two frames one of the two prefabs is instantiated and the holder is destroyed.
        Host.Frames(2);
        Assert.True(holder == null);
        var food = Object.FindObjectOfType<CutApple_Food>();
        Assert.Contains(food.name, new[] { "AppleA(Clone)", "AppleB(Clone)" });
        var slide = food.GetComponent<UnityEngine.Animation>();
        Vector2 at = food.transform.position;

        Host.Press(at);
        Host.Release(at);
        Assert.Equal("cut1", food.bone.animation.lastAnimationName);
        Host.Press(at);
        Host.Release(at);
        var last = food.bone.animation.lastAnimationState;
        Assert.Equal("cut2", last.name);
        // A third tap after the last cut starts no new animation state.
        Host.Press(at);
        Host.Release(at);
        Assert.Same(last, food.bone.animation.lastAnimationState);

        // Cut_Apple_Finished is posted between 0.9 and 1.1 s after the last cut.
        Host.Seconds(0.9f);
        Assert.Empty(fin);
        Host.Seconds(0.2f);
        Assert.Single(fin);
        Assert.False(slide.isPlaying);
        // The CenterToDown slide starts within the next 0.5 s.
        Host.Seconds(0.5f);
        Assert.True(slide.IsPlaying("CenterToDown"));
        Kit.NoErrors();
    }

    [Fact]
    public void Job12_PeelFood_FogRemoveSavesAndPostsThenDisappears()
    {
        Scene();
        TipsFinger finger = Tips();
        var peel = Kit.Obj("Peel");
        peel.tag = "土豆";
        var anim = Kit.Obj("Anim", peel.transform, 2, 1);
        var animator = Kit.Add<Animator>(anim);
        Kit.Add<PeelFood_Animator>(anim);
        // The object's tag is the food name saved on peeling.
        Kit.Add<PeelFood>(peel, p => { p.disappearNotifyEvent = "PEEL_OUT"; p.postNotifyEvent = "PEELED"; p.animator = animator; p.isSave = true; });
        var peeled = Kit.Listen("PEELED");
        peel.SetActive(true);
        Host.Frames();

        anim.SendMessage("Appear");
        Near(P(2, 1), finger.gameObject);
        // FOG_REMOVE saves the tag and posts PEELED.
        Kit.Post("FOG_REMOVE");
        Assert.Equal(new[] { "土豆" }, Singleton<DataManager>.Instance.GetGameData().listSkyFood);
        Assert.Single(peeled);
        // PEEL_OUT sets the animator's state to 1.
        Kit.Post("PEEL_OUT");
        Assert.Equal(1, animator.GetInteger("state"));
        anim.SendMessage("Disappear");
        Host.Frames();
        Assert.True(peel == null);
        // Once the peel is destroyed, another FOG_REMOVE posts nothing.
        Kit.Post("FOG_REMOVE");
        Assert.Single(peeled);
        Kit.NoErrors();
    }

    [Fact]
    public void Job20_BrushingStains_EachCountsDownThenPictureFadesInAndPostsOnce()
    {
        Scene();
        Tips();
        var brush = Kit.Obj("Brush", null, -5);
        var pic = Kit.Obj("Clean");
        var sr = Kit.Add<SpriteRenderer>(pic);
        Kit.Box(brush, 1, 1, true);
        Kit.Body(brush);
        // stainCount must match the number of stains: the fade starts only after it reaches 0.
        var h = Kit.Add<HandlerCollider>(brush, c => { c.stainCount = 3; c.sr = sr; c.postFinished = "BRUSHED"; });
        // Stains at x = 0, 2 and 4, tagged "Stain"; the brush starts away from them at x = -5.
        var stains = Enumerable.Range(0, 3).Select(i => { var s = Kit.Obj("Stain" + i, null, 2 * i); s.tag = "Stain"; Kit.Box(s); return s; }).ToArray();
        var posted = Kit.Listen("BRUSHED");
        foreach (var g in stains.Append(pic).Append(brush)) g.SetActive(true);
        Host.Frames();

        // Each touched stain is deactivated and the count drops: 2, 1, 0.
        for (int i = 0; i < 3; i++)
        {
            brush.transform.position = stains[i].transform.position;
            Host.Frames(2);
            Assert.False(stains[i].activeSelf);
            Assert.Equal(2 - i, h.stainCount);
        }
        // Halfway through, the picture's material alpha is between 0.4 and 0.7; after about 1 s
        // BRUSHED is posted and the picture hidden.
        Host.Seconds(0.5f);
        Assert.InRange(sr.material.color.a, 0.4f, 0.7f);
        Assert.True(pic.activeSelf);
        Assert.Empty(posted);
        Host.Seconds(0.5f);
        Assert.Single(posted);
        Assert.False(pic.activeSelf);
        // A further second brings no second post.
        Host.Seconds(1);
        Assert.Single(posted);
        Kit.NoErrors();
    }

    [Fact]
    public void Job21_SceneEventHelpers_PlayThenPostAfterTheirTime()
    {
        Scene();
        var go = Kit.Obj("Helpers");
        var clip = Kit.Add<UnityEngine.Animation>(go);
        clip.AddClip(new AnimationClip { length = 0.5f }, "Open");
        var ps = Kit.Add<ParticleSystem>(go);
        var main = ps.main;
        main.duration = 0.5f;
        Kit.Add<Animation_ListenPlayAndPost>(go, c => c.playData = new[] { new AnimationPlayData { listenNotifyEvent = "A_GO", postNotifyEvent = "A_DONE", animName = "Open", audioName = "", anim = clip } });
        var ef = Kit.Add<Ef_ListenPlayAndPost>(go, c => c.playData = new[] { new EfPlayData { listenNotifyEvent = "E_GO", postNotifyEvent = "E_DONE", audioName = "", ps = ps } });
        var bone = Kit.Obj("Bone");
        var arm = Kit.Bone(bone, "Jump");
        // Both entries use the same armature; playTimes 0 loops the clip, yet B_LOOPED is still
        // posted later.
        Kit.Add<Bone_ListenAndPost>(bone, c => c.playData = new[]
        {
            new BonePlayData { bone = arm, listenNotifyEvent = "B_GO", postNotifyEvent = "B_DONE", animationName = "Jump", audioName = "", playTimes = 2, destroyOnPost = true },
            new BonePlayData { bone = arm, listenNotifyEvent = "B_LOOP", postNotifyEvent = "B_LOOPED", animationName = "Jump", audioName = "", playTimes = 0 },
        });
        var tip = Kit.Obj("Tip");
        tip.transform.localScale = new Vector3(2, 2, 1);
        var tipSr = Kit.Add<SpriteRenderer>(Kit.Obj("S", tip.transform), s => s.color = new Color(1, 1, 1, 0));
        var hide = Kit.Obj("Hide");
        var set = Kit.Obj("Setter");
        Kit.Add<Active_ListenAndSet>(set, c => c.playData = new[]
        {
            new ActiveSetData { obj = tip, listenNotifyEvent = "Show_Apple_Tips", postNotifyEvent = "TIP_SHOWN", isActive = true },
            new ActiveSetData { obj = hide, listenNotifyEvent = "HIDE", postNotifyEvent = "HIDDEN", isActive = false },
        });
        var posts = Posts("A_DONE", "E_DONE", "B_DONE", "B_LOOPED", "TIP_SHOWN", "HIDDEN");
        // tip stays inactive; only Show_Apple_Tips switches it on.
        foreach (var g in new[] { go, bone, hide, set }) g.SetActive(true);
        Host.Frames();

        Kit.Post("A_GO");
        Kit.Post("E_GO");
        Kit.Post("B_LOOP");
        Assert.True(clip.IsPlaying("Open"));
        Assert.True(ps.isPlaying);
        Assert.Equal(0, arm.animation.lastAnimationState.playTimes);
        Host.Seconds(0.45f);
        Assert.Empty(posts);
        Host.Seconds(0.1f);
        Assert.Equal(new[] { "A_DONE" }, posts);
        Host.Seconds(0.5f);
        Assert.Equal(new[] { "A_DONE", "B_LOOPED" }, posts);
        // The effect helper disables itself once it has posted E_DONE.
        Assert.True(ef.enabled);
        Host.Seconds(0.5f);
        Assert.Equal(new[] { "A_DONE", "B_LOOPED", "E_DONE" }, posts);
        Assert.False(ef.enabled);

        posts.Clear();
        Kit.Post("B_GO");
        Host.Seconds(1.9f);
        Assert.Empty(posts);
        Host.Seconds(0.2f);
        Assert.Equal(new[] { "B_DONE" }, posts);
        // destroyOnPost removed the Bone object after B_DONE, so both of its entries stop, and
        // later B_GO and B_LOOP post nothing.
        Assert.True(bone == null);
        Kit.Post("B_GO");
        Kit.Post("B_LOOP");
        Host.Seconds(2.1f);
        Assert.Equal(new[] { "B_DONE" }, posts);

        posts.Clear();
        // The tip is activated and TIP_SHOWN posted at once; its sprite then fades from alpha 0 to
        // 1 and its scale moves away from (2, 2, 1) and returns to it within about 0.5 s.
        Kit.Post("Show_Apple_Tips");
        Assert.True(tip.activeSelf);
        Assert.Equal(new[] { "TIP_SHOWN" }, posts);
        Host.Frames(3);
        Assert.InRange(tipSr.color.a, 0.01f, 0.99f);
        Assert.False(tip.transform.localScale == new Vector3(2, 2, 1));
        Host.Seconds(0.5f);
        Assert.Equal(1f, tipSr.color.a);
        Assert.True(tip.transform.localScale == new Vector3(2, 2, 1));
        // An entry with isActive false deactivates its object and posts at once.
        Kit.Post("HIDE");
        Assert.False(hide.activeSelf);
        Assert.Equal(new[] { "TIP_SHOWN", "HIDDEN" }, posts);
        Kit.NoErrors();
    }
}
