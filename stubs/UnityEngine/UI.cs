// Stand-in for Unity's UI components (UnityEngine.UI) and UnityEvent (UnityEngine.Events):
// state only, no layout or drawing; Button clicks come from the host, as Unity's EventSystem would.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        // Runtime listeners are not serialized: a clone made by Instantiate starts with none.
        [NonSerialized] List<UnityAction> _calls;
        List<UnityAction> calls => _calls ?? (_calls = new List<UnityAction>());

        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void RemoveAllListeners() { calls.Clear(); }

        // Over a copy, so a listener may add or remove listeners.
        public void Invoke()
        {
            foreach (var call in calls.ToArray()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        float _fillAmount = 1;

        public Sprite sprite { get; set; }
        public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp01(value); } }

        // No layout here: the native size is the sprite's rect, which the sprite already holds.
        public void SetNativeSize() { }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public override Color color { get; set; } = new Color(50 / 255f, 50 / 255f, 50 / 255f, 1);
    }

    public class Button : UIBehaviour
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Scrollbar : UIBehaviour
    {
        float _size = 0.2f;

        public float size { get { return _size; } set { _size = Mathf.Clamp01(value); } }
    }
}
