/*
 * Feeds the aiming reticle's animator the stored charge of the hunter controller on the reticle's
 * target body. The controller is looked up each tick until it is found, so the gauge starts moving
 * one tick after a target body appears.
 */
using RoR2;
using RoR2.UI;
using System.Collections.Concurrent;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace MonsterHunter.Content.Components.UI
{
    public class TackleGauge : MonoBehaviour
    {
        private Animator animator;
        private CrosshairController crosshair;
        private MonsterHunterController monsterHunter;

        private void Start()
        {
            animator = GetComponent<Animator>();
            crosshair = GetComponentInParent<CrosshairController>();
        }
        private void FixedUpdate()
        {
            if (animator && crosshair)
            {
                if (monsterHunter)
                {
                    // The value is clamped to 0.01–0.99, so a charge of 0 drives 0.01 and a charge
                    // of 1.5 drives 0.99.
                    animator.SetFloat("charge", Mathf.Clamp(monsterHunter.storedChargeValue, 0.01f, 0.99f));
                }
                else
                {
                    if (crosshair.hudElement && crosshair.hudElement.targetBodyObject)
                    {
                        monsterHunter = crosshair.hudElement.targetBodyObject.GetComponent<MonsterHunterController>();
                    }
                }
            }
        }
    }
}
