/*
 * The non-generic base lets a collection bind an untyped model. The generic view calls
 * WillModelReset before replacing a non-null model and DidModelSet after a non-null one, then
 * reruns its render reaction.
 */
using DraneTro.Async;
using UnityEngine;

namespace DraneTro.Arch.View {
    [RequireComponent(typeof(RectTransform))]
    public abstract class UIView : MonoBehaviour {
        public RectTransform rectTransform => (RectTransform)transform;

        internal abstract void Bind(object model);
    }

    /// <summary>
    /// Render runs while a model is set, in a tracking scope: once an atom it read changes it runs
    /// again after that frame's updates.
    /// </summary>
    public class UIView<T> : UIView {
        public T model {
            get => m_model;
            set {
                if(m_model != null)
                    WillModelReset();
                m_model = value;
                if(value != null)
                    DidModelSet();
                (m_render ??= new AtomReaction(() => {
                    if(m_model != null)
                        Render();
                })).Run();
            }
        }

        public Mem<T> source {
            set => model = value;
        }

        /// <summary>
        /// A model that is not a T throws InvalidCastException.
        /// </summary>
        internal override void Bind(object model) => this.model = (T)model;

        protected virtual void Awake() {
        }

        protected virtual void Start() {
        }

        protected virtual void DidModelSet() {
        }

        protected virtual void WillModelReset() {
        }

        protected virtual void Render() {
        }

        /// <summary>
        /// Clearing the model on destroy calls WillModelReset and ends the render subscriptions.
        /// </summary>
        void OnDestroy() => model = default;

        T m_model;
        AtomReaction m_render;
    }
}
