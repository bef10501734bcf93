using UnityEngine;

namespace _GetOverIt.Content._Programmers.Scripts.Character
{
    /// <summary>
    /// The level's camera; the last one awake is the default.
    /// </summary>
    public class CameraFollow : MonoBehaviour
    {
        public static CameraFollow Default { get; private set; }

        public Camera Camera => GetComponent<Camera>();

        private void Awake()
        {
            Default = this;
        }
    }
}
