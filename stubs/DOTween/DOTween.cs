// Stand-in for the DOTween tween library (DG.Tweening): the tweens the scripts start, eased OutQuad
// (DOTween's default) on scaled time by one updater object kept across scenes.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        readonly UnityEngine.Object target;
        readonly float duration;
        readonly Action<float> apply; // takes the linear progress 0..1; 1 must write the end value
        float elapsed;
        TweenCallback onComplete;

        internal Tween(UnityEngine.Object target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        // False once it has ended or its target is gone.
        internal bool Step(float dt)
        {
            if (target == null) return false;
            elapsed += dt;
            float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1f;
            apply(t);
            if (t < 1f) return true;
            if (onComplete != null) onComplete();
            return false;
        }
    }

    // The "[DOTween]" object: advances every tween by Time.deltaTime each frame.
    internal class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent updater;
        static readonly List<Tween> tweens = new List<Tween>();

        internal static Tween Add(Tween tween)
        {
            if (updater == null)
            {
                tweens.Clear(); // the old updater went with its world, and its tweens with it
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                updater = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(tween);
            return tween;
        }

        void Update()
        {
            // Tweens added while these run wait for the next frame.
            foreach (var tween in tweens.ToArray())
                if (!tween.Step(Time.deltaTime)) tweens.Remove(tween);
        }
    }

    public static class ShortcutExtensions
    {
        static float Ease(float t) { return t * (2f - t); }

        static float Lerp(float a, float b, float t) { return t >= 1f ? b : a + (b - a) * Ease(t); }

        static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return t >= 1f ? b : a + (b - a) * Ease(t); }

        static Tween Run(UnityEngine.Object target, float duration, Action<float> apply)
        {
            return DOTweenComponent.Add(new Tween(target, duration, apply));
        }

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localPosition;
            return Run(target, duration, t => target.localPosition = Lerp(from, endValue, t));
        }

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float from = target.localPosition.y;
            return Run(target, duration, t =>
            {
                Vector3 p = target.localPosition;
                p.y = Lerp(from, endValue, t);
                target.localPosition = p;
            });
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localScale;
            return Run(target, duration, t => target.localScale = Lerp(from, endValue, t));
        }

        // A new random offset of up to strength on each axis vibrato times over the tween, shrinking
        // to nothing; it ends on the start scale. (randomness, the angle spread, is not modelled.)
        public static Tween DOShakeScale(this Transform target, float duration, float strength = 1,
            int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            Vector3 from = target.localScale;
            Vector3 offset = Vector3.zero;
            int shake = -1;
            return Run(target, duration, t =>
            {
                int n = (int)(t * Math.Max(vibrato, 1));
                if (n != shake)
                {
                    shake = n;
                    offset = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f),
                        UnityEngine.Random.Range(-1f, 1f)) * strength;
                }
                target.localScale = t >= 1f ? from : from + offset * (fadeOut ? 1f - t : 1f);
            });
        }

        public static Tween DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            float from = target.anchoredPosition.x;
            return Run(target, duration, t =>
            {
                Vector2 p = target.anchoredPosition;
                p.x = Lerp(from, endValue, t);
                target.anchoredPosition = p;
            });
        }

        public static Tween DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tween DOFade(this Text target, float endValue, float duration)
        {
            return Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }

        // SpriteRenderer and Text share no colour base, so each hands in its colour's get and set.
        static Tween Fade(UnityEngine.Object target, Func<Color> get, Action<Color> set, float endValue, float duration)
        {
            float from = get().a;
            return Run(target, duration, t =>
            {
                Color c = get();
                c.a = Lerp(from, endValue, t);
                set(c);
            });
        }
    }
}
