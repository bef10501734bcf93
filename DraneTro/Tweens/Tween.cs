using System;

namespace DraneTro.Tweens {
    public static class Tween {
        /// <summary>
        /// Goes from from to to over duration seconds once started, eased by ease (linear when
        /// null).
        /// </summary>
        public static TweenBase fromTo(float from, float to, float duration, Func<float, float> ease, Action<float> onUpdate) =>
            new TweenBase(from, to, duration, ease, onUpdate);

        /// <summary>
        /// A tween that does nothing, to hold the place of one not started yet.
        /// </summary>
        public static TweenBase idle() => new TweenBase(0f, 0f, 0f, null, null);
    }
}
