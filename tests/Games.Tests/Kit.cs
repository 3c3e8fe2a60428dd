using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using DragonBones;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds scenes the way Unity loads them: objects inactive, fields filled, then activated.
/// </summary>
static class Kit
{
    /// <summary>An empty world with a fresh save folder.</summary>
    public static void Fresh(string scene = "Scene")
    {
        Host.Reset(scene);
        Host.SetPersistentDataPath(Path.Combine(Path.GetTempPath(), "games-tests", Guid.NewGuid().ToString("N")));
    }

    /// <summary>A root object built inactive, or a child placed under a parent.</summary>
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        if (parent == null) go.SetActive(false);
        else go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    public static T Add<T>(GameObject go, Action<T> fill = null) where T : Component
    {
        T c = go.AddComponent<T>();
        fill?.Invoke(c);
        return c;
    }

    /// <summary>A prefab asset: its scripts never run, its clones do.</summary>
    public static GameObject Prefab(string name) { return Host.MarkPrefab(new GameObject(name)); }

    public static BoxCollider2D Box(GameObject go, float w = 1, float h = 1, bool trigger = false)
    {
        return Add<BoxCollider2D>(go, b => { b.size = new Vector2(w, h); b.isTrigger = trigger; });
    }

    public static Rigidbody2D Body(GameObject go, float gravity = 0)
    {
        return Add<Rigidbody2D>(go, r => r.gravityScale = gravity);
    }

    public static UnityArmatureComponent Bone(GameObject go, params string[] anims)
    {
        var arm = go.AddComponent<UnityArmatureComponent>();
        foreach (string a in anims) arm.AddAnimation(a, 1f);
        return arm;
    }

    /// <summary>The main camera at z -10, active.</summary>
    public static Camera Camera(float size = 5)
    {
        var go = Obj("Main Camera");
        go.tag = "MainCamera";
        go.transform.position = new Vector3(0, 0, -10);
        var cam = Add<Camera>(go, c => c.orthographicSize = size);
        go.SetActive(true);
        return cam;
    }

    /// <summary>The persistent managers that the entrance scene holds.</summary>
    public static GameObject Managers()
    {
        var go = Obj("Managers");
        Add<DataManager>(go);
        Add<AudioManager>(go);
        Add<SceneLoader>(go);
        Add<WaitToDoSomething>(go);
        Add<SushiMakeTimer>(go);
        Add<UI_ShowAd>(go);
        Add<AudioSource>(go);
        Add<VoiceManager>(go);
        go.SetActive(true);
        return go;
    }

    static FieldInfo Field(object target, string name)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null) return f;
        }
        throw new ArgumentException(name);
    }

    /// <summary>Fills a serialized field, as the scene file would.</summary>
    public static void Set(object target, string name, object value) { Field(target, name).SetValue(target, value); }
    public static T Get<T>(object target, string name) { return (T)Field(target, name).GetValue(target); }

    public static void Post(string type, object sender = null)
    {
        MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent(type, sender));
    }

    /// <summary>Counts the posts of an event type.</summary>
    public static List<NotifyEvent> Listen(string type)
    {
        var list = new List<NotifyEvent>();
        MyNotificationCenter.GetInstance().RegisterObserver(type, list.Add);
        return list;
    }

    public static void NoErrors() { Assert.Empty(Host.Errors); }
}
