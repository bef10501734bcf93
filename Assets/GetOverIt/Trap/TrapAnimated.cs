using UnityEngine;

namespace GetOverIt.Trap
{
    /// <summary>
    /// A moving trap whose animation can be held still.
    /// </summary>
    public class TrapAnimated : MonoBehaviour
    {
        public void Stop()
        {
            GetComponent<Animator>().speed = 0;
        }

        public void Play()
        {
            GetComponent<Animator>().speed = 1;
        }
    }
}
