/*
 * Marks a hunter body for the controller, which keeps it as its tracker; it holds no state of its
 * own.
 */
using UnityEngine;

namespace MonsterHunter.Content.Components
{
    public class MonsterHunterTracker : MonoBehaviour
    {
    }
}
