/*
 * Ends the special with a hop backward and upward, a blast of radius 20 at the weapon muzzle and a
 * large explosion effect. Only the authority fires the blast, while the effect is spawned locally
 * wherever the state runs. After the configured duration, it calls the swap component with false
 * and returns the machine to its main state.
 */
using EntityStates;
using MonsterHunter.Content.Components;
using MonsterHunter.Content.Survivors;
using MonsterHunter.Modules;
using RoR2;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Networking;

namespace MonsterHunter.SkillStates.SwaxeHunterStates.Swaxe
{
    public class SwaxeSwordSpecialDischargeExit : BaseState
    {
        public float duration => SwaxeHunter.m4s_end_time.Value;
        public float lungeVelocityZ => SwaxeHunter.m4s_end_vel_z.Value;
        public float lungeVelocityY => SwaxeHunter.m4s_end_vel_y.Value;

        public override void OnEnter()
        {
            base.OnEnter();

            // Ungrounding first lets the new velocity lift the body off the ground.
            characterMotor.Motor.ForceUnground();
            // Negative forward speed pushes the hunter back from its target; for example, z 10 and
            // y 15 give 10 units per second backward and 15 upward.
            characterMotor.velocity = characterDirection.forward * -lungeVelocityZ + Vector3.up * lungeVelocityY;

            base.PlayCrossfade("FullBody, Override", "Combo2", "Action.playbackRate", duration, 0.1f * duration);

            if (isAuthority)
            {
                // The blast deals 10 times the damage stat within radius 20, and its filtering
                // keeps it from hitting the hunter.
                new BlastAttack
                {
                    attacker = base.gameObject,
                    inflictor = base.gameObject,
                    teamIndex = base.teamComponent.teamIndex,
                    attackerFiltering = AttackerFiltering.NeverHitSelf,
                    baseDamage = 10 * this.damageStat,
                    procCoefficient = 1f,
                    damageType = DamageTypeCombo.GenericSpecial,
                    radius = 20,
                    position = GetModelChildLocator().FindChild("Swing1Muzzle").position
                }.Fire();
            }

            EffectData effectData = new EffectData
            {
                scale = 20f,
                origin = GetModelChildLocator().FindChild("Swing1Muzzle").position,
            };
            // The effect prefab is loaded synchronously from Addressables on each entry.
            EffectManager.SpawnEffect(Addressables.LoadAssetAsync<GameObject>(RoR2BepInExPack.GameAssetPathsBetter.RoR2_Base_GreaterWisp.OmniExplosionVFXGreaterWisp_prefab).WaitForCompletion(), effectData, false);
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (fixedAge > duration)
            {
                // Requires a SwaxeSwapComponent on the body; the swap happens just before the
                // return to the main state.
                GetComponent<SwaxeSwapComponent>().Swap(false);
                outer.SetNextStateToMain();
            }
        }
    }
}
