// Stand-in for Unity's renderers and media (UnityEngine): state only, nothing is drawn or heard.
// Animations, sounds and particles count as playing by Time.time against their lengths.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each component's settings as plain fields or dictionaries that scripts write and read
    /// back. Animation and AudioSource compare Time.time with the play start and the clip length,
    /// while a ParticleSystem stays playing until Stop.
    /// </summary>
    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        [NonSerialized] Material _material;
        public int sortingOrder { get; set; }
        // Like Unity's renderer.material: this renderer's own instance, made on first use.
        public Material material
        {
            // Unity's first access copies the shared material's settings. Here the instance is a
            // fresh Material that starts white and is named after this renderer.
            get { return _material ?? (_material = new Material { name = name + " (Instance)" }); }
            set { _material = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public int width { get; }
        public int height { get; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The pivot argument is ignored and not stored, while Unity keeps it as the sprite's
            // pivot.
            return new Sprite { texture = texture, rect = rect, name = texture.name };
        }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = { Vector3.zero, new Vector3(0, 0, 1) };
        public float startWidth { get; set; } = 1;
        public float endWidth { get; set; } = 1;

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, Math.Max(0, value)); }
        }

        // Out of range Unity logs an error and carries on; so does this.
        public void SetPosition(int index, Vector3 position)
        {
            if (index >= 0 && index < positions.Length) positions[index] = position;
            else Debug.LogError("LineRenderer.SetPosition index out of bounds: " + index);
        }

        public Vector3 GetPosition(int index)
        {
            return index >= 0 && index < positions.Length ? positions[index] : Vector3.zero;
        }
    }

    public class ParticleSystem : Component
    {
        float duration = 5, shapeRadius = 1;
        bool playing;

        public bool isPlaying => playing;
        public void Play() { playing = true; }
        public void Stop() { playing = false; }

        public MainModule main => new MainModule(this);
        public ShapeModule shape => new ShapeModule(this);

        // As in Unity, the modules are handles writing through to their system.
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float duration { get { return ps.duration; } set { ps.duration = value; } }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem ps;
            internal ShapeModule(ParticleSystem ps) { this.ps = ps; }
            public float radius { get { return ps.shapeRadius; } set { ps.shapeRadius = value; } }
        }
    }

    public class Animator : Behaviour
    {
        // No state machine: parameters are only held. A trigger reads back through GetBool, as in
        // Unity while it is unconsumed (nothing here consumes it).
        [NonSerialized] Dictionary<string, object> parameters;
        Dictionary<string, object> Params => parameters ?? (parameters = new Dictionary<string, object>());

        public void SetTrigger(string name) { Params[name] = true; }
        public void SetInteger(string name, int value) { Params[name] = value; }
        public int GetInteger(string name) => Params.TryGetValue(name, out var v) && v is int i ? i : 0;
        public bool GetBool(string name) => Params.TryGetValue(name, out var v) && v is bool b && b;
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    // Unity's legacy Animation component. Clips are added by the host (AddClip); the first is the default.
    public class Animation : Behaviour
    {
        List<AnimationClip> clips = new List<AnimationClip>();
        List<string> clipNames = new List<string>();
        AnimationClip playing;
        float playStart;

        public AnimationClip clip { get; set; }

        public void AddClip(AnimationClip clip, string newName)
        {
            clips.Add(clip);
            clipNames.Add(newName);
            if (this.clip == null) this.clip = clip;
        }

        public AnimationClip GetClip(string name)
        {
            int i = clipNames.IndexOf(name);
            return i < 0 ? null : clips[i];
        }

        public bool Play() => Begin(clip);
        public bool Play(string animation) => Begin(GetClip(animation));

        bool Begin(AnimationClip c)
        {
            if (c == null) return false;
            playing = c;
            playStart = Time.time;
            return true;
        }

        public bool isPlaying => playing != null && Time.time - playStart < playing.length;
        public bool IsPlaying(string name) => isPlaying && GetClip(name) == playing;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        internal AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        float playStart;
        bool playing;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        public void Play() { playing = true; playStart = Time.time; }
        public void Stop() { playing = false; }
        public bool isPlaying => playing && clip != null && (loop || Time.time - playStart < clip.length);
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }
}
