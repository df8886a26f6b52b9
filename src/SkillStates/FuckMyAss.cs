/*
 * A death state that turns the model into a ragdoll instead of playing a death animation. The
 * ragdoll is launched with the body's last velocity plus an upward push. The state keeps the
 * object from being destroyed automatically; the server destroys it four seconds in. Only Death
 * priority can interrupt it.
 */
using EntityStates.Commando.CommandoWeapon;
using EntityStates;
using RoR2;
using UnityEngine;
using UnityEngine.AddressableAssets;
using RoR2.Skills;
using MonsterHunter.Modules;
using System.Runtime.CompilerServices;
using RoR2.Projectile;
using UnityEngine.Networking;
using EntityStates.LemurianBruiserMonster;

namespace MonsterHunter.SkillStates
{
    public class FuckMyAss : GenericCharacterDeath
    {
        public override void OnEnter()
        {
            base.OnEnter();
            // The launch is 3 units up plus the motor's velocity: a body moving at (5,0,0) is
            // thrown with (5,3,0). The motor is then disabled so it stops driving the body.
            Vector3 ragdollForce = Vector3.up * 3f;
            if (base.characterMotor)
            {
                ragdollForce += base.characterMotor.velocity;
                base.characterMotor.enabled = false;
            }
            if (base.cachedModelTransform)
            {
                RagdollController ragdollController = base.cachedModelTransform.GetComponent<RagdollController>();
                if (ragdollController)
                {
                    // Each bone is moved to the ragdoll layer and activated, so inactive bones
                    // also take part in the physics.
                    foreach (Transform bone in ragdollController.bones)
                    {
                        if (bone)
                        {
                            bone.gameObject.layer = LayerIndex.ragdoll.intVal;
                            bone.gameObject.SetActive(true);
                        }
                    }
                    ragdollController.BeginRagdoll(ragdollForce);
                }
            }
        }

        /// <summary>
        /// Left empty so the base class plays no death animation over the ragdoll.
        /// </summary>
        public override void PlayDeathAnimation(float crossfadeDuration = 0.1f)
        {
            
        }

        public override bool shouldAutoDestroy
        {
            get
            {
                return false;
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate(); 
            // Only the server destroys the object, and only after four seconds; shouldAutoDestroy
            // returning false stops the base state from removing it first.
            if (NetworkServer.active && base.fixedAge > 4f)
            {
                Destroy(base.gameObject);
            }
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Death;
        }
    }
}
