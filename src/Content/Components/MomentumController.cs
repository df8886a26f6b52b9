/*
 * Builds up momentum while the main state asks for it. Each tick that shouldCalc is set,
 * desiredMomentum climbs toward 1 over one second while the body sprints, and the request is used
 * up; on ticks without a request it falls back toward 0 at the same rate.
 */
using RoR2;
using UnityEngine;

namespace MonsterHunter.Content.Components
{
    public class MomentumController : MonoBehaviour
    {
        public bool shouldCalc;
        public float desiredMomentum;
        private CharacterBody characterBody;

        private void Awake()
        {
            characterBody = GetComponent<CharacterBody>();
        }

        private void FixedUpdate()
        {
            float target = shouldCalc && characterBody && characterBody.isSprinting ? 1f : 0f;
            desiredMomentum = Mathf.MoveTowards(desiredMomentum, target, Time.fixedDeltaTime);
            shouldCalc = false;
        }
    }
}
