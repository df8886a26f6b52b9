/*
 * Holds the body still for a short windup between releasing the charge and launching the tackle,
 * then passes the same charge value on to Tackle. The windup grows longer with charge, and for its
 * length the body carries a hidden invincibility buff on the server, which OnExit removes.
 */
using EntityStates;
using MonsterHunter.Modules;
using R2API.Networking.Interfaces;
using RoR2;
using RoR2.Audio;
using RoR2.Skills;
using System;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Networking;
using static MonsterHunter.Modules.MonsterHunterAssets;
using static RoR2.BulletAttack;

namespace MonsterHunter.SkillStates.MonsterHunter.Skill
{
    public class TackleStartup : BaseMonsterHunterSkillState
    {
        public float charge;
        private float duration;
        public override void OnEnter()
        {
            base.OnEnter();
            // Example: a charge of 0 gives 0.15 seconds, a charge of 1 gives 0.4, and a charge of
            // 0.5 gives 0.275.
            duration = Util.Remap(charge, 0f, 1f, 0.15f, 0.4f);
            base.PlayAnimation("FullBody, Override", "ChargeTackle", "Action.playbackRate", duration, 0.1f);
            characterMotor.velocity *= 0f;
            PlaySound("sfx_mh_tackle_charge_max", loop: true);
            if (modelLocator && modelLocator.modelTransform)
            {
                TemporaryOverlayInstance temporaryOverlay = TemporaryOverlayManager.AddOverlay(modelLocator.modelTransform.gameObject);
                // The overlay lasts exactly as long as the windup.
                temporaryOverlay.duration = duration;
                temporaryOverlay.destroyComponentOnEnd = true;
                temporaryOverlay.originalMaterial = Addressables.LoadAssetAsync<Material>("RoR2/DLC2/Chef/matYesChefOverlay.mat").WaitForCompletion();
                temporaryOverlay.inspectorCharacterModel = modelLocator.modelTransform.GetComponent<CharacterModel>();
                temporaryOverlay.alphaCurve = AnimationCurve.EaseInOut(0f, 30f, 1f, 0f);
                temporaryOverlay.animateShaderAlpha = true;
            }
            // The buff is added only with an active server; OnExit removes it under the same
            // check, so the pair must stay matched.
            if (NetworkServer.active)
            {
                characterBody.AddBuff(RoR2Content.Buffs.HiddenInvincibility);
            }
        }

        public override void OnExit()
        {
            base.OnExit();
            if (NetworkServer.active)
            {
                characterBody.RemoveBuff(RoR2Content.Buffs.HiddenInvincibility);
            }
        }
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            monsterHunter.jumpLockoutStopwatch = 0.1f;
            characterMotor.moveDirection *= 0f;
            characterBody.outOfCombatStopwatch = 0f;
            // Velocity and move input are zeroed every tick, which freezes the body in place even
            // in mid-air.
            characterMotor.velocity *= 0f;
            // Only the authority changes state; the charge is forwarded unchanged so Tackle scales
            // speed and damage from the released value.
            if (isAuthority && fixedAge >= duration)
            {
                outer.SetNextState(new Tackle
                {
                    charge = charge
                });
            }
        }
        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Pain;
        }
    }
}
