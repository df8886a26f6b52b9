/*
 * Moves this object onto the target's position every LateUpdate while the target exists; rotation
 * is left untouched.
 */
using UnityEngine;

namespace MonsterHunter.Content.Components
{
    public class AnchorToTransform : MonoBehaviour
    {
        public Transform target;

        private void LateUpdate()
        {
            if (target) transform.position = target.position;
        }
    }
}
