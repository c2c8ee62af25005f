// Replacement for the DG.Tweening (DOTween) library, written here from the game's calls: tweens of
// scale, position and alpha that the engine stand-in advances each frame, and killing a target's tweens.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, OutQuint }

    public delegate void TweenCallback();

    // Moves a value from where it stood when the tween was made to its end over the duration;
    // at the end the exact end value is set and OnComplete runs once.
    public class Tweener
    {
        internal object target;
        internal Action<float> apply;
        internal float duration, elapsed;
        internal Ease ease;
        internal TweenCallback onComplete;

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        internal bool Advance(float deltaTime)
        {
            elapsed += deltaTime;
            float t = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
            apply(ease == Ease.OutQuint ? 1 - (float)Math.Pow(1 - t, 5) : t);
            return t >= 1;
        }
    }

    public static class ShortcutExtensions
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();

        internal static void Update(float deltaTime)
        {
            foreach (Tweener tween in tweens.ToArray())
                if (tween.Advance(deltaTime))
                {
                    tweens.Remove(tween);
                    if (tween.onComplete != null) Host.Guard(() => tween.onComplete());
                }
        }

        static Tweener Start(object target, float duration, Action<float> apply)
        {
            Tweener tween = new Tweener { target = target, duration = duration, apply = apply };
            tweens.Add(tween);
            return tween;
        }

        // Stops the target's running tweens where they stand, without their OnComplete.
        public static int DOKill(this Transform target) { return tweens.RemoveAll(t => t.target == target); }

        static float Lerp(float from, float to, float t) { return from * (1 - t) + to * t; }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 from = target.localScale;
            return Start(target, duration, t => target.localScale = new Vector3(Lerp(from.x, endValue, t), Lerp(from.y, endValue, t), Lerp(from.z, endValue, t)));
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            float from = target.position.x;
            return Start(target, duration, t => { Vector3 p = target.position; p.x = Lerp(from, endValue, t); target.position = p; });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            float from = target.localPosition.x;
            return Start(target, duration, t => target.localPosition.x = Lerp(from, endValue, t));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float from = target.localPosition.y;
            return Start(target, duration, t => target.localPosition.y = Lerp(from, endValue, t));
        }

        public static Tweener DOFade(this Image target, float endValue, float duration) { return Fade(target, endValue, duration); }

        public static Tweener DOFade(this Text target, float endValue, float duration) { return Fade(target, endValue, duration); }

        static Tweener Fade(Graphic target, float endValue, float duration)
        {
            float from = target.color.a;
            return Start(target, duration, t => target.color.a = Lerp(from, endValue, t));
        }
    }
}
