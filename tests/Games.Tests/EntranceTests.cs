/*
 * Checks the game's entrance flow. Begin resets a static EntranceMgr flag by reflection and starts
 * the managers. Entrance builds the title canvases, role creator and cartoon canvas, filling
 * private fields through Fill, and Run steps frames while recording each new voice clip name. One
 * test lets the cartoon narrate to the end; another skips it, checks the saved role is restored,
 * reloads and expects no cartoon. The last test drives the menu's page-turn animations.
 */
using System.Collections.Generic;
using System.Reflection;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EntranceTests
{
    GameObject tg, xy, cartoon;
    Button skip;
    UnityArmatureComponent arm;
    AudioSource voice;
    readonly List<string> heard = new List<string>();

    void Begin()
    {
        Kit.Fresh();
        // The flag is static, so Kit.Fresh does not reset it. Clearing it here keeps one test from
        // changing whether the next one plays the cartoon.
        typeof(EntranceMgr).GetField("_isPlayCartoon", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        // Run samples this AudioSource's clip as the voice.
        voice = Kit.Managers().GetComponent<AudioSource>();
    }

    void Entrance()
    {
        tg = Kit.Obj("TGCanvas");
        xy = Kit.Obj("XYCanvas");
        var roles = Kit.Add<Title_RoleCreator>(Kit.Obj("RoleCreator"), r => r.prefRoles = new[] { Kit.Prefab("Boy"), Kit.Prefab("Girl") });
        roles.gameObject.SetActive(true);
        cartoon = Kit.Obj("CartoonCanvas");
        var sk = Kit.Obj("Skip", cartoon.transform);
        Kit.Add<Image>(sk);
        skip = Kit.Add<Button>(sk);
        arm = Kit.Bone(Kit.Obj("Cartoon", cartoon.transform));
        // A 2-second Step animation on the cartoon armature.
        arm.AddAnimation("Step", 2f);
        // Both managers get the same canvases and role creator. The cartoon manager also gets the
        // skip button and a one-colour list, and the skip image is asserted to take that colour.
        Kit.Add<UICartoonMgr>(cartoon, c => Fill(c, roles, ("_btnSkip", skip), ("_colors", new[] { Color.green })));
        var mgr = Kit.Add<EntranceMgr>(Kit.Obj("EntranceMgr"), m => Fill(m, roles, ("_cartoonCanvas", cartoon)));
        mgr.gameObject.SetActive(true);
    }

    void Fill(object o, Title_RoleCreator roles, params (string, object)[] more)
    {
        Kit.Set(o, "_tgCanvas", tg);
        Kit.Set(o, "_xyCanvas", xy);
        Kit.Set(o, "_roleCreator", roles);
        foreach (var (n, v) in more) Kit.Set(o, n, v);
    }

    /// <summary>
    /// Steps seconds × 60 frames (1.9 s gives 114). A clip name is added only when it differs from
    /// the last one recorded, so a clip playing across many frames counts once, and frames with no
    /// clip add nothing.
    /// </summary>
    void Run(float seconds)
    {
        for (int i = 0; i < seconds * 60; i++)
        {
            Host.Frames();
            string n = voice.clip?.name;
            if (n != null && (heard.Count == 0 || heard[^1] != n)) heard.Add(n);
        }
    }

    /// <summary>
    /// Entrance shown means cartoon hidden, both title canvases on, and the role clone at the given
    /// position.
    /// </summary>
    void Shown(string role, Vector3 at)
    {
        Assert.False(cartoon.activeSelf);
        Assert.True(tg.activeSelf && xy.activeSelf);
        Assert.Equal(at, GameObject.Find(role + "(Clone)").transform.position);
    }

    [Fact]
    public void Job02_Entrance_CartoonNarratesThenShowsEntranceAndRole()
    {
        Begin();
        Entrance();
        Assert.True(cartoon.activeSelf);
        // After 1.9 s the four narration clips have played in order and Step has played once, but
        // the title canvases are still hidden.
        Run(1.9f);
        Assert.Equal(new[] { "入口_大家好", "入口1", "入口2", "入口3" }, heard);
        Assert.True(VoiceManager.Instance.IsFinishEffect);
        Assert.Equal("Step", arm.animation.lastAnimationName);
        Assert.Equal(1, arm.animation.lastAnimationState.playTimes);
        Assert.False(tg.activeSelf || xy.activeSelf);
        Assert.Equal(Color.green, skip.GetComponent<Image>().color);
        // 0.2 s more closes the cartoon and clones the first role prefab, Boy, at the origin.
        Run(0.2f);
        Shown("Boy", Vector3.zero);
        Assert.Null(GameObject.Find("Girl(Clone)"));
        Kit.NoErrors();
    }

    [Fact]
    public void Job02_Entrance_SkipStopsNarrationAndSecondLoadSkipsCartoon()
    {
        Begin();
        var dm = Singleton<DataManager>.Instance;
        // A saved role and transform, which must come back when the role is created.
        dm.SaveSelectRole("Girl");
        dm.SaveRoleTransform(new Vector3(1, 2, 0), Vector3.one, Quaternion.Euler(0, 0, 250));
        Entrance();
        Run(0.4f);
        Assert.Equal("入口1", voice.clip.name);
        // Skip clears the voice clip at once and shows the entrance, with the saved Girl at (1,2)
        // turned 250 degrees.
        skip.onClick.Invoke();
        Assert.Null(voice.clip);
        Shown("Girl", new Vector3(1, 2, 0));
        Assert.Equal(250f, GameObject.Find("Girl(Clone)").transform.eulerAngles.z, 2);
        // No narration resumes after the skip.
        Run(2f);
        Assert.Equal(new[] { "入口_大家好", "入口1" }, heard);
        Assert.Null(GameObject.Find("Boy(Clone)"));

        // Reloading destroys the built objects. A second Managers object is destroyed while the
        // first DataManager lives on.
        Singleton<SceneLoader>.Instance.LoadScene("游戏入口");
        Host.Frames();
        Assert.True(tg == null);
        heard.Clear();
        var again = Kit.Managers();
        Entrance();
        Host.Frames();
        Assert.True(again == null && dm != null);
        Shown("Girl", new Vector3(1, 2, 0));
        // On this second load the cartoon is passed over: no voice and no animation state.
        Run(1f);
        Assert.Empty(heard);
        Assert.Null(arm.animation.lastAnimationState);
        Kit.NoErrors();
    }

    [Fact]
    public void Job03_MenuPages_TurnAndShowDishes()
    {
        Kit.Fresh();
        Kit.Managers();
        var go = Kit.Obj("Menu");
        // The armature carries the five page animations the menu plays.
        var bone = Kit.Bone(Kit.Obj("MenuBone", go.transform), "Page1", "Page1_Finish", "NextPage", "Page2_Locked_Finish", "PreviousPage");
        bone.gameObject.SetActive(false);
        GameObject dish = Kit.Obj("Dish", go.transform), dish2 = Kit.Obj("Dish2", go.transform), pageBtn = Kit.Obj("PageBtn", go.transform);
        Button pre = Kit.Add<Button>(Kit.Obj("Pre", pageBtn.transform)), next = Kit.Add<Button>(Kit.Obj("Next", pageBtn.transform));
        foreach (var g in new[] { dish, dish2, pageBtn }) g.SetActive(false);
        var menu = Kit.Add<MenuMgr>(go);
        foreach (var (n, v) in new (string, object)[] { ("_menubone", bone), ("_goDish", dish), ("_goDish2", dish2), ("_goPageBtn", pageBtn), ("_btnPrePage", pre), ("_btnNextPage", next) })
            Kit.Set(menu, n, v);
        go.SetActive(true);
        Host.Frames();

        // Show_Menu activates the armature and plays Page1. About a second later Page1_Finish is
        // playing and the first dish and page buttons are shown.
        Kit.Post("Show_Menu");
        Assert.True(bone.gameObject.activeSelf);
        Assert.Equal("Page1", bone.animation.lastAnimationName);
        Host.Seconds(1.1f);
        Assert.Equal("Page1_Finish", bone.animation.lastAnimationName);
        Assert.True(dish.activeSelf && pageBtn.activeSelf);
        Assert.False(dish2.activeSelf);

        // A page button plays its turn animation, then its finish one, and sets the second dish. A
        // second click on the same button leaves the animation state unchanged, so it does nothing
        // once that page is reached.
        void Turn(Button b, string first, string then, bool dish2Shown)
        {
            b.onClick.Invoke();
            Assert.Equal(first, bone.animation.lastAnimationName);
            Host.Seconds(1.1f);
            Assert.Equal(then, bone.animation.lastAnimationName);
            Assert.Equal(dish2Shown, dish2.activeSelf);
            var state = bone.animation.lastAnimationState;
            b.onClick.Invoke();
            Host.Seconds(1.1f);
            Assert.Same(state, bone.animation.lastAnimationState);
        }
        Turn(next, "NextPage", "Page2_Locked_Finish", true);
        Turn(pre, "PreviousPage", "Page1_Finish", false);
        Kit.NoErrors();
    }
}
