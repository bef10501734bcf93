/*
 * Creates views from Resources prefabs. Resolve parents each view under a shared root, made once
 * and kept across scene loads, binds the model and returns the view inactive so the caller decides
 * when to show it.
 */
using UnityEngine;

namespace DraneTro.Arch.View {
    /// <summary>
    /// Views are created under the UI root, an object kept across scene loads and made on first
    /// use.
    /// </summary>
    public static class UIViews {
        public static TView Resolve<TView, TModel>(string prefabPath, TModel model) where TView : UIView<TModel> {
            if(!s_root) {
                s_root = new GameObject("UI", typeof(RectTransform)).transform;
                Object.DontDestroyOnLoad(s_root);
            }
            var view = Instantiate<TView>(prefabPath, s_root);
            view.model = model;
            view.gameObject.SetActive(false);
            return view;
        }

        /// <summary>
        /// A null or already destroyed view is ignored. Deactivating first hides the view at once,
        /// because Destroy takes effect only at frame end.
        /// </summary>
        public static void HideAndDrop(this UIView view) {
            if(!view)
                return;
            view.gameObject.SetActive(false);
            Object.Destroy(view.gameObject);
        }

        internal static T Instantiate<T>(string prefabPath, Transform parent) where T : Component =>
            Object.Instantiate(Resources.Load<T>(prefabPath), parent);

        static Transform s_root;
    }
}
