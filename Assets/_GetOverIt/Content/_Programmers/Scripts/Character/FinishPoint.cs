/*
 * Has no members; it only attaches to a game object as a component.
 */
using UnityEngine;

namespace _GetOverIt.Content._Programmers.Scripts.Character
{
    public class FinishPoint : MonoBehaviour
    {
    }
}
