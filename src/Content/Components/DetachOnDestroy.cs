/*
 * Lets a particle effect outlive its parent. It unparents itself and follows the former root's
 * position and rotation each physics step; once the root is gone, it stops emitting and destroys
 * itself after 8 seconds.
 */
using UnityEngine;

namespace MonsterHunter.Content.Components
{
    public class DetachOnDestroy : MonoBehaviour
    {
        private ParticleSystem main;
        private GameObject root;
        private bool destroying = false;

        private void Awake()
        {
            main = GetComponent<ParticleSystem>();
            // The root is read before unparenting, because afterwards transform.root would be this
            // object.
            root = transform.root.gameObject;
            transform.parent = null;
        }

        private void FixedUpdate()
        {
            if (root)
            {
                transform.position = root.transform.position;
                transform.rotation = root.transform.rotation;
            }
            else
            {
                if (!destroying)
                {
                    destroying = true;
                    Destroy(gameObject, 8f);
                    main.Stop();
                }
            }
        }
    }
}
