/*
 * Keeps one view per item key under a container. A view is reused across builds when its key
 * reappears and it is still alive and parented there; otherwise a new one is instantiated from a
 * prefab path. Views whose keys are absent from the latest item list are destroyed at the end of
 * each build.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace DraneTro.Arch.View {
    /// <summary>
    /// Build is meant to be called from a view's Render, so the items are listed again once an atom
    /// they read changes. An item with no view path gets no view.
    /// </summary>
    public class CollectionViewModel : ICollectionViewModel {
        public CollectionViewModel(Func<IHasKey[]> items, IViewResolver resolver = null) {
            m_items = items;
            m_resolver = resolver;
        }

        public void Build(Transform container) {
            var views = new Dictionary<Key, UIView>();
            foreach(var item in m_items()) {
                // Remove takes the old view out of the map, so the views left after the loop
                // belong to keys that are no longer listed. A destroyed or reparented view is
                // replaced.
                if(!m_views.Remove(item.key, out var view) || !view || view.transform.parent != container) {
                    var type = item.GetType();
                    var attached = type.GetCustomAttribute<AttachViewResolverAttribute>();
                    // An explicit resolver is used before the type's attached resolver. If the
                    // chosen resolver is missing or yields null, the AttachView prefab path is
                    // used.
                    var path = (m_resolver ?? (attached == null ? null : (IViewResolver)Activator.CreateInstance(attached.resolverType)))?.Resolve(item)
                        ?? type.GetCustomAttribute<AttachViewAttribute>()?.prefabPath;
                    if(path == null)
                        continue;
                    view = UIViews.Instantiate<UIView>(path, container);
                }
                // Moving each kept view to last makes the sibling order follow the item order.
                view.transform.SetAsLastSibling();
                view.Bind(item);
                views[item.key] = view;
            }
            foreach(var view in m_views.Values)
                if(view)
                    UnityEngine.Object.Destroy(view.gameObject);
            m_views = views;
        }

        readonly Func<IHasKey[]> m_items;
        readonly IViewResolver m_resolver;
        Dictionary<Key, UIView> m_views = new Dictionary<Key, UIView>();
    }
}
