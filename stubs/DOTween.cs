// A small working replacement for the tween package DOTween (DG.Tweening), written from the calls that the
// game makes: linear tweens of one value on scaled time, each reading its start value when it is made,
// driven every frame by a hidden MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear
    }

    /// <summary>
    /// Fast turns each angle the shortest way.
    /// </summary>
    public enum RotateMode
    {
        Fast
    }

    public class Tween
    {
        static readonly List<Tween> running = new List<Tween>();
        static GameObject runner;
        readonly UnityEngine.Object target;
        readonly float from, to, duration;
        readonly Action<float> apply;
        float elapsed;
        bool complete;
        Action onComplete;

        internal Tween(UnityEngine.Object target, float from, float to, float duration, Action<float> apply)
        {
            (this.target, this.from, this.to, this.duration, this.apply) = (target, from, to, duration, apply);
            if (runner == null)
            {
                runner = new GameObject("[DOTween]");
                runner.AddComponent<Runner>();
                UnityEngine.Object.DontDestroyOnLoad(runner);
            }
            running.Add(this);
        }

        /// <summary>
        /// Linear is the only ease, and every tween moves linearly.
        /// </summary>
        public Tween SetEase(Ease ease) => this;

        public Tween OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        public IEnumerator WaitForCompletion()
        {
            while (!complete)
                yield return null;
        }

        /// <summary>
        /// Ends on exactly the end value, then calls OnComplete once; a tween whose target is destroyed stops.
        /// </summary>
        void Step()
        {
            if (target == null)
            {
                running.Remove(this);
                return;
            }
            elapsed += Time.deltaTime;
            float f = duration > 0 ? Math.Min(elapsed / duration, 1) : 1;
            // Values move at an even rate even when SetEase is never called, unlike DOTween, whose
            // default ease is OutQuad.
            apply(from * (1 - f) + to * f);
            if (f < 1)
                return;
            running.Remove(this);
            complete = true;
            onComplete?.Invoke();
        }

        class Runner : MonoBehaviour
        {
            void Update()
            {
                foreach (var tween in running.ToArray())
                {
                    tween.Step();
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// The snapping argument is ignored here, unlike DOTween, which rounds the tweened values
        /// to whole numbers when it is true.
        /// </summary>
        public static Tween DOMoveX(this Transform t, float endValue, float duration, bool snapping = false) => Axis(t, 0, endValue, duration, () => t.position, v => t.position = v);
        public static Tween DOMoveY(this Transform t, float endValue, float duration, bool snapping = false) => Axis(t, 1, endValue, duration, () => t.position, v => t.position = v);
        public static Tween DOMoveZ(this Transform t, float endValue, float duration, bool snapping = false) => Axis(t, 2, endValue, duration, () => t.position, v => t.position = v);
        public static Tween DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false) => Axis(t, 0, endValue, duration, () => t.localPosition, v => t.localPosition = v);
        public static Tween DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false) => Axis(t, 1, endValue, duration, () => t.localPosition, v => t.localPosition = v);
        public static Tween DOLocalMoveZ(this Transform t, float endValue, float duration, bool snapping = false) => Axis(t, 2, endValue, duration, () => t.localPosition, v => t.localPosition = v);
        public static Tween DOScaleX(this Transform t, float endValue, float duration) => Axis(t, 0, endValue, duration, () => t.localScale, v => t.localScale = v);
        public static Tween DOScaleY(this Transform t, float endValue, float duration) => Axis(t, 1, endValue, duration, () => t.localScale, v => t.localScale = v);
        public static Tween DOScaleZ(this Transform t, float endValue, float duration) => Axis(t, 2, endValue, duration, () => t.localScale, v => t.localScale = v);
        public static Tween DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) => Turn(t, endValue, duration, () => t.eulerAngles, v => t.eulerAngles = v);
        public static Tween DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) => Turn(t, endValue, duration, () => t.localEulerAngles, v => t.localEulerAngles = v);
        public static Tween DOFillAmount(this Image image, float endValue, float duration) => new Tween(image, image.fillAmount, endValue, duration, v => image.fillAmount = v);

        /// <summary>
        /// Moves one axis and leaves the other two as they are each frame, so two tweens can share a transform.
        /// </summary>
        static Tween Axis(Transform t, int axis, float endValue, float duration, Func<Vector3> get, Action<Vector3> set)
        {
            return new Tween(t, get()[axis], endValue, duration, value =>
            {
                var v = get();
                v[axis] = value;
                set(v);
            });
        }

        static Tween Turn(Transform t, Vector3 endValue, float duration, Func<Vector3> get, Action<Vector3> set)
        {
            var start = get();
            var turn = new Vector3(Shortest(endValue.x - start.x), Shortest(endValue.y - start.y), Shortest(endValue.z - start.z));
            return new Tween(t, 0, 1, duration, f => set(start + turn * f));
        }

        static float Shortest(float angle) => (angle % 360 + 540) % 360 - 180;
    }
}
