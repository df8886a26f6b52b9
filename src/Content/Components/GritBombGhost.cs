/*
 * Plays the "sfx_mh_grit_prebomb" sound on this object once, when it starts.
 */
using RoR2;
using UnityEngine;

namespace MonsterHunter.Content.Components
{
    public class GritBombGhost : MonoBehaviour
    {
        private void Start()
        {
            Util.PlaySound("sfx_mh_grit_prebomb", gameObject);
        }
    }
}
