using UnityEngine;

namespace GetOverIt.Trap
{
    /// <summary>
    /// A moving trap whose animation can be held still.
    /// </summary>
    public class TrapAnimated : MonoBehaviour
    {
        [SerializeField]
        private Animator m_animator = null;

        public void Stop()
        {
            m_animator.speed = 0;
        }

        public void Play()
        {
            m_animator.speed = 1;
        }
    }
}
