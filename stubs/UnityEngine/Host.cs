// Stand-in for the Unity player's host side: what the engine itself does around the scripts (the
// frame loop, the mouse, the EventSystem's pointer calls, prefab assets, screen and data path),
// called by the example program and the tests in place of Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 1f / 60f;

        /// <summary>Exceptions the scripts threw (logged and skipped, as Unity does).</summary>
        public static IReadOnlyList<Exception> Errors { get { return World.errors; } }

        /// <summary>Empties the world: every object destroyed (OnDestroy called), time, input, prefs and physics reset.</summary>
        public static void Reset(string sceneName = "Scene")
        {
            World.Reset();
            SceneManager.Reset(sceneName);
            Input.down = Input.up = Input.held = false;
            Input.mousePosition = Vector3.zero;
            EventSystem.overUI = false;
            PlayerPrefs.DeleteAll();
            Physics2D.ResetWorld();
        }

        public static void Frames(int count = 1, float dt = FrameTime)
        {
            for (int i = 0; i < count; i++) World.Frame(dt);
        }

        /// <summary>Runs frames of FrameTime until that many seconds of real time have passed.</summary>
        public static void Seconds(float seconds) { Frames(Mathf.CeilToInt(seconds / FrameTime - 1e-3f)); }

        /// <summary>A prefab asset: kept out of the world (its scripts never run, Find does not see it).</summary>
        public static GameObject MarkPrefab(GameObject go)
        {
            go.prefab = true;
            return go;
        }

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static void SetPersistentDataPath(string path) { Application.persistentDataPath = path; }

        public static void PointerOverUI(bool over) { EventSystem.overUI = over; }

        static void Aim(Vector2 world)
        {
            Vector3 s = Camera.main.WorldToScreenPoint(world);
            Input.mousePosition = new Vector3(s.x, s.y, 0f);
        }

        /// <summary>Presses the left button at a world point and runs one frame.</summary>
        public static void Press(Vector2 world)
        {
            Aim(world);
            Input.down = Input.held = true;
            Frames();
        }

        /// <summary>Moves the pointer to a world point and runs one frame.</summary>
        public static void Move(Vector2 world)
        {
            Aim(world);
            Frames();
        }

        /// <summary>Releases the left button at a world point and runs one frame.</summary>
        public static void Release(Vector2 world)
        {
            Aim(world);
            Input.held = false;
            Input.up = true;
            Frames();
        }

        /// <summary>Press, drag in steps to the end point, release.</summary>
        public static void Drag(Vector2 from, Vector2 to, int steps = 10)
        {
            Press(from);
            for (int i = 1; i <= steps; i++) Move(Vector2.Lerp(from, to, (float)i / steps));
            Release(to);
        }

        static void Pointer<T>(GameObject go, Vector2 world, Action<T, PointerEventData> call)
        {
            Aim(world);
            var data = new PointerEventData(EventSystem.current) { position = Input.mousePosition };
            foreach (T h in go.GetComponents<T>().ToList()) call(h, data);
        }

        public static void PointerDown(GameObject go, Vector2 world) { Pointer<IPointerDownHandler>(go, world, (h, d) => h.OnPointerDown(d)); }
        public static void PointerUp(GameObject go, Vector2 world) { Pointer<IPointerUpHandler>(go, world, (h, d) => h.OnPointerUp(d)); }
        public static void PointerExit(GameObject go, Vector2 world) { Pointer<IPointerExitHandler>(go, world, (h, d) => h.OnPointerExit(d)); }
        public static void PointerClick(GameObject go) { Pointer<IPointerClickHandler>(go, go.transform.position, (h, d) => h.OnPointerClick(d)); }
    }
}
