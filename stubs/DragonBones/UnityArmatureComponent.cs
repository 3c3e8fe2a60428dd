// Stand-in for the DragonBones Unity runtime: an armature component whose animations (names and
// lengths) are data the scene gives; playing one counts its time and dispatches COMPLETE.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    // One animation of the exported armature: its name and length in seconds.
    [Serializable]
    public class AnimationData
    {
        public string name;
        public float duration;
    }

    public class UnityArmatureComponent : MonoBehaviour, IEventDispatcher<EventObject>
    {
        public List<AnimationData> animations = new List<AnimationData>();
        public List<string> slotNames = new List<string>();

        [NonSerialized] Animation _animation;
        [NonSerialized] Armature _armature;
        [NonSerialized] Dictionary<string, List<ListenerDelegate<EventObject>>> _listeners;

        public Animation animation { get { return _animation ?? (_animation = new Animation(this)); } }
        public Armature armature { get { return _armature ?? (_armature = new Armature(this)); } }

        // Host side: the exported armature's contents.
        public void AddAnimation(string name, float duration)
        {
            animations.Add(new AnimationData { name = name, duration = duration });
        }

        public void AddSlot(string name) { slotNames.Add(name); }

        void Update()
        {
            AnimationState state = animation.lastAnimationState;
            // Only the last played state advances, and only COMPLETE is sent, once at the end of
            // its final play. The DragonBones runtime also sends events such as START and
            // LOOP_COMPLETE.
            if (state != null && state.Advance(Time.deltaTime))
                DispatchDBEvent(EventObject.COMPLETE, new EventObject { animationState = state });
        }

        List<ListenerDelegate<EventObject>> Listeners(string type, bool make)
        {
            if (_listeners == null) _listeners = new Dictionary<string, List<ListenerDelegate<EventObject>>>();
            List<ListenerDelegate<EventObject>> list;
            if (!_listeners.TryGetValue(type, out list) && make) _listeners[type] = list = new List<ListenerDelegate<EventObject>>();
            return list;
        }

        public bool HasDBEventListener(string type)
        {
            var list = Listeners(type, false);
            return list != null && list.Count > 0;
        }

        public void DispatchDBEvent(string type, EventObject eventObject)
        {
            var list = Listeners(type, false);
            if (list == null) return;
            foreach (var listener in list.ToArray()) listener(type, eventObject);
        }

        public void AddDBEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            var list = Listeners(type, true);
            if (!list.Contains(listener)) list.Add(listener);
        }

        public void RemoveDBEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            var list = Listeners(type, false);
            if (list != null) list.Remove(listener);
        }

        public void AddEventListener(string type, ListenerDelegate<EventObject> listener) { AddDBEventListener(type, listener); }

        public void RemoveEventListener(string type, ListenerDelegate<EventObject> listener) { RemoveDBEventListener(type, listener); }
    }

    public class Animation
    {
        readonly UnityArmatureComponent owner;

        internal Animation(UnityArmatureComponent owner) { this.owner = owner; }

        public AnimationState lastAnimationState { get; private set; }
        public string lastAnimationName { get { return lastAnimationState == null ? null : lastAnimationState.name; } }
        public List<string> animationNames { get { return owner.animations.ConvertAll(a => a.name); } }

        AnimationData Find(string animationName) { return owner.animations.Find(a => a.name == animationName); }

        // playTimes 0 and -1 loop forever. An unknown name gives null and leaves the current state.
        public AnimationState Play(string animationName, int playTimes = -1)
        {
            AnimationData data = Find(animationName);
            if (data == null) return null;
            return lastAnimationState = new AnimationState(data.name, data.duration, playTimes);
        }

        public AnimationState GotoAndPlayByProgress(string animationName, float progress = 0, int playTimes = -1)
        {
            AnimationState state = Play(animationName, playTimes);
            if (state != null) state.elapsed = Mathf.Clamp01(progress) * state.totalTime;
            return state;
        }

        public AnimationState GotoAndStopByTime(string animationName, float time = 0)
        {
            AnimationState state = Play(animationName, 1);
            if (state != null)
            {
                state.elapsed = Mathf.Clamp(time, 0, state.totalTime);
                state.isPlaying = false;
            }
            return state;
        }

        public AnimationState GotoAndStopByProgress(string animationName, float progress = 0)
        {
            AnimationData data = Find(animationName);
            return data == null ? null : GotoAndStopByTime(animationName, Mathf.Clamp01(progress) * data.duration);
        }

        // null stops whatever plays.
        public void Stop(string animationName = null)
        {
            // A new Play replaces the only state this stub keeps, so a null name pauses just that
            // one state.
            if (lastAnimationState != null && (animationName == null || animationName == lastAnimationState.name))
                lastAnimationState.isPlaying = false;
        }
    }

    public class AnimationState
    {
        public readonly string name;
        public readonly float totalTime;
        public readonly int playTimes;
        internal float elapsed; // over all loops
        public bool isPlaying { get; internal set; }
        public bool isCompleted { get; private set; }

        internal AnimationState(string name, float totalTime, int playTimes)
        {
            this.name = name;
            this.totalTime = totalTime;
            this.playTimes = playTimes;
            isPlaying = true;
        }

        public float currentTime
        {
            get { return isCompleted ? totalTime : totalTime > 0 ? elapsed % totalTime : 0; }
        }

        // True on the update that ends its last play.
        internal bool Advance(float dt)
        {
            if (!isPlaying) return false;
            elapsed += dt;
            if (playTimes <= 0 || elapsed < totalTime * playTimes) return false;
            elapsed = totalTime * playTimes;
            isPlaying = false;
            isCompleted = true;
            return true;
        }
    }
}
