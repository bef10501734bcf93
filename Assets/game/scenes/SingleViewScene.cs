/*
 * Base for a scene that owns one UIView of a given model type. CreateView either takes a fixed
 * model or wraps the model assignment in an AtomReaction, which runs the factory for the first
 * time straight away. Cached lets sub-models keep their identity across factory reruns, and OnDrop
 * disposes the reaction before it hides and drops the view.
 */
using System;
using System.Collections.Generic;
using DraneTro.Arch.View;
using DraneTro.Async;
using UnityEngine;

namespace Assets.game.scenes
{
    /// <summary>
    /// Scene with one view, shown from its creation until the scene is dropped. A view built from
    /// a factory gets a new model whenever an atom the factory read changes.
    /// </summary>
    public abstract class SingleViewScene<TView, TModel> : SceneBase, ISceneWithView where TView : UIView<TModel>
    {
        protected TView view { get; private set; }

        UIView ISceneWithView.view => view;

        /// <summary>
        /// Defaults to the runtime class name, for example "SetsScene".
        /// </summary>
        public virtual string analyticsName => GetType().Name;

        private AtomReaction m_build;
        private readonly Dictionary<string, object> m_cache = new Dictionary<string, object>();

        //--------------------------------------------------------------------------------------------------------------

        protected void CreateView(string viewName, TModel model, Transform parent = null)
        {
            view = UIViews.Resolve<TView, TModel>(viewName, model);
            if (parent != null)
                view.transform.SetParent(parent, false);
            view.gameObject.SetActive(true);
        }

        protected void CreateView(string viewName, Func<BuildContext, TModel> factory)
        {
            // The view is created with a default model first, so it exists before the reaction
            // assigns the first real model.
            CreateView(viewName, default(TModel));
            var buildContext = new BuildContext();
            m_build = new AtomReaction(() => view.model = factory(buildContext));
            m_build.Run();
        }

        protected T Cached<T>(string key, Func<T> factory)
        {
            object value;
            // Each key's factory runs once for this scene, and later calls return the stored
            // object. If the key already holds a value of another type, the cast to T throws
            // InvalidCastException.
            if (!m_cache.TryGetValue(key, out value))
                m_cache[key] = value = factory();
            return (T)value;
        }

        //--------------------------------------------------------------------------------------------------------------

        protected override void OnDrop()
        {
            // m_build is null when the view was created from a fixed model.
            if (m_build != null)
                m_build.Dispose();
            view.HideAndDrop();
        }
    }
}
