/*
 * Adds Show and Hide, which only activate or deactivate the view's GameObject.
 */
namespace DraneTro.Arch.View {
    public class UIAnimatedView<T> : UIView<T> {
        public void Show() => gameObject.SetActive(true);

        public void Hide() => gameObject.SetActive(false);
    }
}
