// Stand-in for the Unity engine, written to run these scripts without Unity.
namespace UnityEngine {
    public class Camera : Behaviour { }

    public class Animator : Behaviour {
        public float speed { get; set; } = 1f;
    }
}
