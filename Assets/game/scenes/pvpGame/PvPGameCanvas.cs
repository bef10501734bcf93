/*
 * Keeps one nickname label for each tracked transform, cloned from a template under this canvas.
 * Each LateUpdate moves every label above its target and copies the camera's rotation. Initialize
 * must set the camera before the first LateUpdate that has labels.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Assets.game.scenes.pvpGame
{
    /// <summary>
    /// World-space canvas with a nickname label held over each character, turned to the camera.
    /// </summary>
    public class PvPGameCanvas : MonoBehaviour
    {
        [SerializeField]
        private TMP_Text m_nickName = null;

        private readonly Dictionary<Transform, TMP_Text> m_labels = new Dictionary<Transform, TMP_Text>();
        private Camera m_camera;

        public void Initialize(Camera camera)
        {
            m_camera = camera;
        }

        public void AddPlayerNickName(Transform target, string nickname)
        {
            // A repeated call for the same target only changes the text, so a target never gets a
            // second label.
            if (!m_labels.TryGetValue(target, out TMP_Text label))
            {
                label = m_labels[target] = Instantiate(m_nickName, transform);
                label.gameObject.SetActive(true);
            }
            label.text = nickname;
        }

        private void LateUpdate()
        {
            foreach (KeyValuePair<Transform, TMP_Text> pair in m_labels)
            {
                // A destroyed target converts to false through Unity's object bool check, which
                // hides its label; the entry stays in the dictionary.
                pair.Value.gameObject.SetActive(pair.Key);
                if (pair.Key)
                {
                    // For example, a target at y = 1 puts its label at y = 3.
                    pair.Value.transform.position = pair.Key.position + Vector3.up * 2;
                    pair.Value.transform.rotation = m_camera.transform.rotation;
                }
            }
        }
    }
}
