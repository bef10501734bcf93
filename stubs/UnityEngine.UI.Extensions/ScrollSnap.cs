// Stand-in for the UI Extensions scroll snap: its pages are the children of its container; moving
// to another page raises onPageChange. Nothing is drawn or swiped.
namespace UnityEngine.UI.Extensions {
    [RequireComponent(typeof(RectTransform))]
    public class ScrollSnap : MonoBehaviour {
        public delegate void PageSnapChange(int page);

        public event PageSnapChange onPageChange;

        public RectTransform containerTransform;

        int m_pages, m_page = -1;

        public void Start() => UpdateList();

        public void UpdateList() => m_pages = containerTransform.childCount;

        public int CurrentPage() => m_page;

        public void SetPage(int page) => ChangePage(page);

        public void ChangePage(int page) {
            page = Mathf.Clamp(page, 0, m_pages - 1);
            if (page == m_page) return;
            m_page = page;
            onPageChange?.Invoke(page);
        }
    }
}
