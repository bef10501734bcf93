using UnityEngine;

namespace Assets.game.views.game
{
    /// <summary>
    /// Hint popup: shows the hint object whose index is the hint id.
    /// </summary>
    public class GameQueryView : MonoBehaviour
    {
        public GameObject[] m_hints;

        public void Show(int id)
        {
            for(int i = 0; i < m_hints.Length; i++)
                m_hints[i].SetActive(i == id);
            gameObject.SetActive(true);
        }

        public void Hide() => gameObject.SetActive(false);
    }
}
