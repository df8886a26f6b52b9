/*
 * Caches the ChildLocator on its own object in Awake; Update does no work.
 */
using RoR2;
using UnityEngine;

namespace MonsterHunter.Content.Components
{
    public class MonsterHunterCSS : MonoBehaviour
    {
        private ChildLocator childLocator;

        private void Awake()
        {
            childLocator = GetComponent<ChildLocator>();
        }

        private void Update()
        {
            
        }
    }
}
