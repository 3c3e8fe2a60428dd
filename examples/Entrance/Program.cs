// The host's part for the entrance scene (游戏入口): builds the objects the scene holds the way
// Unity loads them (inactive, fields filled, activated), runs frames until the intro cartoon ends
// and prints what happened.
using System;
using System.IO;
using System.Reflection;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    // A private [SerializeField] field, filled as the scene file would.
    static void Set(object target, string field, object value)
    {
        // GetField gives null for a name the type does not declare as a private instance field,
        // and SetValue then throws, so each name must match the script's field exactly.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static GameObject Obj(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        // Roots start inactive so AddComponent does not run Awake before Set fills the fields;
        // children stay active and wake with their root when it is activated.
        if (parent == null) go.SetActive(false);
        else go.transform.SetParent(parent, false);
        return go;
    }

    static void Main()
    {
        Host.Reset("游戏入口");
        Host.SetPersistentDataPath(Path.Combine(Directory.GetCurrentDirectory(), "persistent"));

        GameObject managers = Obj("Managers");
        foreach (Type t in new[] { typeof(DataManager), typeof(AudioManager), typeof(SceneLoader), typeof(WaitToDoSomething),
                                   typeof(SushiMakeTimer), typeof(UI_ShowAd), typeof(AudioSource), typeof(VoiceManager) })
            managers.AddComponent(t);
        // The loop below watches this source's clip to print each narration line.
        AudioSource voice = managers.GetComponent<AudioSource>();
        // Activating here runs the managers' Awake before any scene object below is built.
        managers.SetActive(true);

        GameObject cam = Obj("Main Camera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();
        cam.SetActive(true);

        GameObject tg = Obj("TGCanvas"), xy = Obj("XYCanvas");

        GameObject role = Host.MarkPrefab(new GameObject("Role"));
        GameObject creatorGo = Obj("RoleCreator");
        var creator = creatorGo.AddComponent<Title_RoleCreator>();
        creator.prefRoles = new[] { role };
        creatorGo.SetActive(true);

        GameObject cartoon = Obj("CartoonCanvas");
        GameObject skipGo = Obj("BtnSkip", cartoon.transform);
        skipGo.AddComponent<Image>();
        var skip = skipGo.AddComponent<Button>();
        Obj("Cartoon", cartoon.transform).AddComponent<UnityArmatureComponent>().AddAnimation("Step", 3f);
        var ui = cartoon.AddComponent<UICartoonMgr>();
        Set(ui, "_tgCanvas", tg);
        Set(ui, "_xyCanvas", xy);
        Set(ui, "_btnSkip", skip);
        Set(ui, "_roleCreator", creator);
        Set(ui, "_colors", new[] { Color.white, Color.green });

        GameObject entranceGo = Obj("EntranceMgr");
        var entrance = entranceGo.AddComponent<EntranceMgr>();
        Set(entrance, "_tgCanvas", tg);
        Set(entrance, "_xyCanvas", xy);
        Set(entrance, "_cartoonCanvas", cartoon);
        Set(entrance, "_roleCreator", creator);
        entranceGo.SetActive(true);
        Console.WriteLine("Cartoon canvas shown: " + cartoon.activeSelf);

        AudioClip last = null;
        // The loop ends when the cartoon canvas is hidden, or after 600 steps, so a cartoon that
        // never ends cannot hang the run.
        for (int frame = 0; frame < 60 * 10 && cartoon.activeSelf; frame++)
        {
            Host.Frames();
            // Only a change of clip prints; a clip that comes back after a null frame prints
            // again.
            if (voice.clip != null && voice.clip != last)
                Console.WriteLine($"{Time.time,5:0.00}s narration: {voice.clip.name} ({voice.clip.length:0.0#} s)");
            last = voice.clip;
        }
        Console.WriteLine($"{Time.time,5:0.00}s cartoon ended: cartoon canvas shown {cartoon.activeSelf}, TGCanvas shown {tg.activeSelf}, XYCanvas shown {xy.activeSelf}");

        // Instantiate names a copy after its original with "(Clone)" appended, which is the name
        // looked up here.
        GameObject created = GameObject.Find(role.name + "(Clone)");
        Console.WriteLine("Role created: " + (created == null ? "none" : created.name + " at " + created.transform.position));
        foreach (Dish dish in Singleton<DataManager>.Instance.GetGameData().playerMenu)
            Console.WriteLine($"Dish: {dish.name} (price {dish.price}, {(dish.isLock ? "locked" : "unlocked")}, phase {dish.curPhase})");
        if (Host.Errors.Count > 0) Environment.Exit(1);
    }
}
