using System.Collections.Generic;
using UnityEngine;

namespace DraneTro.Tweens {
    public static class TweenExtensions {
        /// <summary>
        /// Steps the tween once a frame for as long as the object lives, from the next frame on.
        /// </summary>
        public static void StartTween(this GameObject go, TweenBase tween) {
            var runner = go.GetComponent<TweenRunner>();
            if(runner == null)
                runner = go.AddComponent<TweenRunner>();
            runner.Add(tween);
        }
    }

    public class TweenRunner : MonoBehaviour {
        internal void Add(TweenBase tween) => m_tweens.Add(tween);

        void Update() {
            foreach(var tween in m_tweens.ToArray())
                tween.Step(Time.deltaTime);
            m_tweens.RemoveAll(o => o.finished);
        }

        readonly List<TweenBase> m_tweens = new List<TweenBase>();
    }
}
