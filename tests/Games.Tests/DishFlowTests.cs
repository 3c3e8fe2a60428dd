/*
 * Checks the dish-level flow around the cooking stages. Kitchen builds a GameManager configured
 * with one dish of two phases; the tests post GAME_FINISHED and follow scene loads, game state,
 * phase counters, recorded Android calls and camera zoom. Later tests cover the end-of-dish
 * animation sequence and its narration, gold saving, pause and resume, the single ad component,
 * and small timed effects. Until polls frame by frame with a cap, so a stalled sequence fails
 * instead of hanging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObvaRo.FireBundle01;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class DishFlowTests
{
    static string Scene() => SceneManager.GetActiveScene().name;
    static DataManager Data => Singleton<DataManager>.Instance;
    static Dish Burger => Data.GetDishData("汉堡");

    /// <summary>
    /// Advances one frame at a time until done holds, failing after 900 frames.
    /// </summary>
    static void Until(Func<bool> done) { for (int i = 0; !done(); i++) { Assert.True(i < 900); Host.Frames(); } }

    /// <summary>
    /// The dish is configured as phase 1 (scene S0, animation A0) then phase 2 (S1, A1). The bone
    /// and Go objects start inactive, and one frame runs before the manager is returned.
    /// </summary>
    static GameManager Kitchen()
    {
        Kit.Camera();
        Kit.Add<GameUI>(Kit.Obj("GameUI")).gameObject.SetActive(true);
        var go = Kit.Obj("GameManager");
        var ps = Kit.Add<ParticleSystem>(Kit.Obj("Ef", go.transform));
        var main = ps.main;
        // A one-second effect, so its restart can be timed.
        main.duration = 1;
        var bone = Kit.Bone(Kit.Obj("Bone", go.transform), "A0", "A1");
        var objGo = Kit.Obj("Go", go.transform);
        bone.gameObject.SetActive(false);
        objGo.SetActive(false);
        var gm = Kit.Add<GameManager>(go, g =>
        {
            g.ps = ps; g.bone = bone; g.objGo = objGo;
            g.phaseData = new[] { new DishPhaseData { dishName = "汉堡", phaseData = new[] {
                new PhaseData { sceneName = "S0", animationName = "A0" }, new PhaseData { sceneName = "S1", animationName = "A1" } } } };
        });
        go.SetActive(true);
        Host.Frames();
        return gm;
    }

    [Fact]
    public void Job07_DishCookingFlow_PlaysPhasesZoomsRecordsAndEndsAtTable()
    {
        Kit.Fresh();
        Kit.Managers();
        // Clears earlier recorded Android calls so the ad call can be counted exactly.
        AndroidJavaObject.Calls.Clear();
        Data.SaveSelectDish("汉堡");
        var gm = Kitchen();
        Kit.Post("GAME_FINISHED");
        Assert.Equal(new[] { "ShowOppoAD" }, AndroidJavaObject.Calls);
        Assert.Equal(GameState.onGame, Data.GetGameData().gameState);
        Assert.Equal("A0", gm.bone.animation.lastAnimationName);
        // The first finish shows an ad, marks the game as running, plays A0 and advances the dish
        // to phase 1.
        Assert.Equal(1, Burger.curPhase);
        Host.Seconds(1.9f);
        Assert.Equal("Scene", Scene());
        Host.Seconds(0.2f);
        // The scene named "Scene" is current until about 2 s, then S0 loads.
        Assert.Equal("S0", Scene());

        // The manager is rebuilt for the newly loaded scene.
        gm = Kitchen();
        var timer = Singleton<SushiMakeTimer>.Instance;
        timer.StartTimer();
        Host.Seconds(3);
        Kit.Post("GAME_FINISHED");
        // The timer's 3 seconds are stored as the make time on finish.
        Assert.Equal(3f, Data.GetGameData().makeTime, 1);
        Assert.NotNull(Camera.main.GetComponent<CameraScale>());
        Host.Seconds(0.9f);
        Assert.False(gm.ps.isPlaying);
        Host.Seconds(0.2f);
        Assert.True(gm.ps.isPlaying);
        // The effect starts between 0.9 and 1.1 s after the finish, and the camera zooms to 4.25.
        Assert.Equal(4.25f, Camera.main.orthographicSize, 3);
        Host.Seconds(1.8f);
        Assert.Null(gm.bone.animation.lastAnimationName);
        Host.Seconds(0.2f);
        Assert.Equal("A1", gm.bone.animation.lastAnimationName);
        // A1 starts about 2 s later, and the phase counter reaches 2.
        Assert.Equal(2, Burger.curPhase);
        // Entering the phase scene is triggered by hand here, unlike the first phase.
        gm.EnterCurPhaseScene();
        Host.Frames();
        Assert.Equal("S1", Scene());

        gm = Kitchen();
        Kit.Post("GAME_FINISHED");
        Host.Seconds(3.1f);
        Assert.Equal(GameState.onGameFinished, Data.GetGameData().gameState);
        Assert.False(gm.bone.gameObject.activeSelf);
        Host.Seconds(2);
        Assert.Equal("餐桌", Scene());
        Assert.Equal(3f, Data.GetGameData().makeTime, 1);
        // Finishing after the last phase ends at the table scene without changing the make time or
        // the phase counter.
        Assert.Equal(2, Burger.curPhase);
        // The only recorded ad call is the one from the first finish.
        Assert.Single(AndroidJavaObject.Calls);
        Kit.NoErrors();
    }

    [Fact]
    public void Job07_DishCookingFlow_UnknownDishChangesNothing()
    {
        Kit.Fresh();
        Kit.Managers();
        var gm = Kitchen();
        // Neither name matches the configured dish, so each finish must leave scene, state, phases
        // and bone untouched.
        foreach (string dish in new[] { "寿司", "肉丸" })
        {
            Data.SaveSelectDish(dish);
            Kit.Post("GAME_FINISHED");
            Host.Seconds(7);
            Assert.Equal("Scene", Scene());
            Assert.Equal(GameState.onTitle, Data.GetGameData().gameState);
            Assert.All(Data.GetGameData().playerMenu, d => Assert.Equal(0, d.curPhase));
            Assert.False(gm.bone.gameObject.activeSelf);
        }
        Kit.NoErrors();
    }

    /// <summary>
    /// The prefab has inactive left and right sides, each with a 0.02-length armature animation and
    /// a 5-second clip, a transparent hidden title, and a skip button. Private fields are filled
    /// through Kit.Set.
    /// </summary>
    static GameObject DishPrefab(string name)
    {
        var p = Kit.Prefab(name);
        UnityEngine.Animation Side(string side, string anim)
        {
            var g = Kit.Obj(side, p.transform);
            g.SetActive(false);
            Kit.Bone(g).AddAnimation(anim, 0.02f);
            return Kit.Add<UnityEngine.Animation>(g, a => a.AddClip(new AnimationClip { length = 5 }, side));
        }
        var title = Kit.Add<Text>(Kit.Obj("Title", p.transform), t => t.color = new Color(1, 1, 1, 0));
        title.gameObject.SetActive(false);
        var skip = Kit.Obj("Skip", p.transform);
        Kit.Add<Image>(skip);
        Kit.Add<Game_Animations>(p, a =>
        {
            a.animationLeft = Side("Left", "Step");
            a.animationRight = Side("Right", "newAnimation");
            a.imgs = new[] { Kit.Add<Image>(Kit.Obj("Img", p.transform)) };
            Kit.Set(a, "_btnSkip", Kit.Add<Button>(skip));
            Kit.Set(a, "_txtTitle", title);
        });
        return p;
    }

    /// <summary>
    /// Instantiates the prefab for the dish from a list of four names and returns its
    /// Game_Animations, or null when none was created.
    /// </summary>
    static Game_Animations PlayDish(string dish)
    {
        var end = Kit.Add<GameEnd>(Kit.Obj("GameEnd"), g =>
        {
            g.colors = new[] { Color.red };
            g.BtnColors = new[] { Color.green };
            g.prefAnimations = new[] { "汉堡", "肉丸", "意粉", "苹果派" }.Select(DishPrefab).ToArray();
        });
        end.gameObject.SetActive(true);
        end.PlayDishAnim(dish);
        return end.GetComponentInChildren<Game_Animations>();
    }

    [Fact]
    public void Job08_DishEnd_TitleThenLeftThenRightAndNarrationEndsIt()
    {
        Kit.Fresh();
        Kit.Managers();
        var a = PlayDish("肉丸");
        Assert.Equal("肉丸(Clone)", a.name);
        // The end screen colours its images and the skip button from GameEnd's colour arrays.
        Assert.Equal(Color.red, a.imgs[0].color);
        Assert.Equal(Color.green, Kit.Get<Button>(a, "_btnSkip").GetComponent<Image>().color);
        var title = Kit.Get<Text>(a, "_txtTitle");
        var voice = VoiceManager.Instance.GetComponent<AudioSource>();
        var heard = new List<string> { voice.clip.name };
        // Records each distinct narration clip in the order it is first heard, passing the
        // condition through unchanged.
        bool Hear(bool r) { if (!heard.Contains(voice.clip.name)) heard.Add(voice.clip.name); return r; }
        var left = a.animationLeft.GetComponent<DragonBones.UnityArmatureComponent>();
        var right = a.animationRight.GetComponent<DragonBones.UnityArmatureComponent>();

        Host.Seconds(0.5f);
        Assert.True(title.gameObject.activeSelf);
        Assert.Equal(1f, title.color.a);
        // At 0.5 s the title is visible and opaque but still scaling.
        Assert.NotEqual(Vector3.one, title.transform.localScale);
        Until(() => Hear(a.animationLeft.gameObject.activeSelf));
        Assert.Equal(Vector3.one, title.transform.localScale);
        Assert.True(a.animationLeft.isPlaying);
        Assert.Equal("Step", left.animation.lastAnimationName);
        Assert.False(a.animationRight.gameObject.activeSelf);
        Until(() => Hear(a.animationRight.gameObject.activeSelf));
        Assert.True(a.animationRight.isPlaying);
        Assert.Equal("newAnimation", right.animation.lastAnimationName);
        // Once the right side starts, the left armature state reports playTimes -1.
        Assert.Equal(-1, left.animation.lastAnimationState.playTimes);
        Until(() => Hear(Scene() == "游戏入口"));
        // Three clips in sequence: the dish introduction, then one per side.
        Assert.Equal(new[] { "肉丸文化", "肉丸_1", "肉丸_2" }, heard);

        a = PlayDish("肉丸");
        Host.Frames(10);
        Kit.Get<Button>(a, "_btnSkip").onClick.Invoke();
        Host.Frames();
        // Skipping destroys the animation object and stops the narration.
        Assert.True(a == null);
        Assert.False(voice.isPlaying);
        Host.Seconds(1);
        Assert.Null(voice.clip);
        // The clip is cleared a second later, and no finish effect is flagged.
        Assert.False(VoiceManager.Instance.IsFinishEffect);
        // A name not in the prefab list produces nothing and leaves the voice silent.
        Assert.Null(PlayDish("意面"));
        Assert.Null(voice.clip);
        Kit.NoErrors();
    }

    [Fact]
    public void Job22_Gold_ShowsSavedAndAddsSavesPosts()
    {
        Kit.Fresh();
        Kit.Managers();
        Data.SaveGold(7);
        var go = Kit.Obj("Gold");
        var text = Kit.Add<Text>(Kit.Obj("Text", go.transform));
        var gold = Kit.Add<Gold_Manager>(go, g => { g.textGold = text; g.postNotifyEvent = "GOLD_ADDED"; });
        go.SetActive(true);
        Host.Frames();
        // The saved value 7 is shown after the first frame.
        Assert.Equal("7", text.text);
        var posts = Kit.Listen("GOLD_ADDED");
        gold.AddGold(5);
        Assert.Equal("12", text.text);
        Assert.Equal(12, Data.GetGameData().gold);
        // Adding 5 updates the text, saves 12 and posts the event once.
        Assert.Single(posts);
        Kit.NoErrors();
    }

    [Fact]
    public void Job23_Pause_StopsTimeResumesReplaysAndReturns()
    {
        // Starts in a scene named "Fry" so Replay can be checked against it.
        Kit.Fresh("Fry");
        Kit.Managers();
        GameUI Build()
        {
            var go = Kit.Obj("GameUI");
            var overlay = Kit.Obj("Overlay", go.transform);
            overlay.SetActive(false);
            var ui = Kit.Add<GameUI>(go, u => { u.objUI = overlay; u.objPauseButton = Kit.Obj("Pause", go.transform); });
            go.SetActive(true);
            return ui;
        }
        var ui = Build();
        bool done = false;
        Singleton<WaitToDoSomething>.Instance.DoThis(0.5f, () => done = true);
        ui.Pause();
        Host.Seconds(1);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(ui.objUI.activeSelf);
        Assert.False(ui.objPauseButton.activeSelf);
        // With timeScale 0, the 0.5 s delayed action does not run during a second of pause.
        Assert.False(done);
        ui.Continue();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(ui.objUI.activeSelf);
        Assert.True(ui.objPauseButton.activeSelf);
        Host.Seconds(0.55f);
        // After Continue, the delay completes within 0.55 s of game time.
        Assert.True(done);

        ui.Pause();
        ui.Replay();
        Host.Frames();
        Assert.True(ui == null);
        Assert.Equal("Fry", Scene());
        // Replay reloads the current scene, destroys the UI and restores the time scale.
        Assert.Equal(1f, Time.timeScale);
        ui = Build();
        ui.Pause();
        ui.Return("Menu");
        Host.Frames();
        Assert.Equal("Menu", Scene());
        Assert.Equal(1f, Time.timeScale);
        Kit.NoErrors();
    }

    [Fact]
    public void Job30_Ads_OneInstanceAsksActivityUnlessOff()
    {
        Kit.Fresh();
        // The managers object already carries the first ad component.
        var ad = Kit.Managers().GetComponent<UI_ShowAd>();
        AndroidJavaObject.Calls.Clear();
        var later = Kit.Obj("Ad");
        Kit.Add<UI_ShowAd>(later);
        later.SetActive(true);
        Host.Frames();
        // A second ad component is destroyed, leaving one instance.
        Assert.True(later == null);
        Singleton<SceneLoader>.Instance.LoadScene("Next");
        Host.Frames();
        // The first instance survives a scene load.
        Assert.True(ad != null);
        ad.Show(false);
        ad.Show(true);
        // Show asks the activity once per call whichever flag is passed.
        Assert.Equal(new[] { "ShowOppoAD", "ShowOppoAD" }, AndroidJavaObject.Calls);
        ad.isShowAd = false;
        ad.Show(false);
        ad.Show(true);
        // With isShowAd cleared, neither call reaches the activity.
        Assert.Equal(2, AndroidJavaObject.Calls.Count);
        Kit.NoErrors();
    }

    [Fact]
    public void Job31_SmallEffects_TurnShakeRemoveAndHide()
    {
        Kit.Fresh();
        var rot = Kit.Obj("Rot");
        rot.transform.rotation = Quaternion.Euler(0, 180, 0);
        // 90° per second about z, starting from a 180° turn about y.
        Kit.Add<Rotating>(rot, r => r.rotationSpeed = new Vector3(0, 0, 90));
        var shaker = Kit.Obj("Test");
        var target = Kit.Obj("Target", shaker.transform).transform;
        Kit.Add<Test>(shaker, t => Kit.Set(t, "_tran", target));
        var gone = new[] { Kit.Add<TX>(Kit.Obj("TX"), t => t.time = 0.5f).gameObject, Kit.Add<Li_TX>(Kit.Obj("Li_TX"), t => t.time = 0.5f).gameObject };
        var hid = new[] { Kit.Add<Timg>(Kit.Obj("Timg"), t => t.settime = 0.5f).gameObject, Kit.Add<Li_Timg>(Kit.Obj("Li_Timg"), t => t.settime = 0.5f).gameObject };
        foreach (var g in new[] { rot, shaker }.Concat(gone).Concat(hid)) g.SetActive(true);

        Host.Seconds(0.35f);
        Assert.NotEqual(Vector3.one, target.localScale);
        Assert.All(gone, g => Assert.True(g != null));
        Assert.All(hid, g => Assert.True(g.activeSelf));
        Host.Seconds(0.1f);
        // The removers destroy their objects between 0.35 and 0.45 s.
        Assert.All(gone, g => Assert.True(g == null));
        Assert.All(hid, g => Assert.False(g.activeSelf));
        foreach (var g in hid) g.SetActive(true);
        Host.Seconds(0.35f);
        Assert.All(hid, g => Assert.True(g.activeSelf));
        Host.Seconds(0.1f);
        // Hidden objects that are re-enabled hide again after the same delay, so the timer
        // restarts on enable.
        Assert.All(hid, g => Assert.False(g.activeSelf));
        // The shaken target has returned to unit scale by the end.
        Assert.Equal(Vector3.one, target.localScale);
        Host.Seconds(0.1f);
        // One second in total at 90°/s turns the up vector from (0, 1, 0) to (1, 0, 0), which with
        // the 180° y turn matches a 90° turn about the object's own z axis.
        Assert.True(Vector3.Distance(Vector3.right, rot.transform.up) < 1e-3f);
        Kit.NoErrors();
    }
}
