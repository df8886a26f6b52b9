/*
 * Performs a short dash that moves the body by root motion along the movement input, or along the
 * facing when there is no input. Facing stays locked during the dash, and the server grants hidden
 * invincibility for its length. After the duration the authority goes into ChargeSlash, passing on
 * charge, if the secondary skill is held, and otherwise returns to the main state.
 */
using System;
using R2API;
using RoR2;
using RoR2.Skills;
using EntityStates;
using UnityEngine;
using UnityEngine.Networking;
using KinematicCharacterController;
using Object = UnityEngine.Object;
using EntityStates.Croco;
using MonsterHunter.Modules;

namespace MonsterHunter.SkillStates.MonsterHunter.Greatsword
{
    public class Quickstep : BaseState
    {
        public int charge;
        private Vector3 cachedForward;
        protected Vector3 slipVector = Vector3.zero;
        public float duration = 0.25f;
        public float speedCoefficient = 5.5f;

        public override void OnEnter()
        {
            base.OnEnter();

            // Normalized so dash speed doesn't depend on how far the input is pushed.
            this.slipVector = ((this.inputBank.moveVector == Vector3.zero) ? base.characterDirection.forward : this.inputBank.moveVector).normalized;
            cachedForward = base.characterDirection.forward;
            Animator modelAnimator = base.GetModelAnimator();
            Vector3 forward = base.characterDirection ? base.characterDirection.forward : this.slipVector;
            // The cross of up and forward points right. dashF and dashR are the dash's forward and
            // right parts; a dash straight right gives 0 and 1, which picks the animation blend.
            Vector3 right = Vector3.Cross(Vector3.up, forward);
            float dashForward = Vector3.Dot(this.slipVector, forward);
            float dashRight = Vector3.Dot(this.slipVector, right);

            modelAnimator.SetFloat("dashF", dashForward);
            modelAnimator.SetFloat("dashR", dashRight);

            base.PlayAnimation("FullBody, Override", "Dash", "Action.playbackRate", this.duration, 0f);
            Util.PlaySound("PaladinDash", base.gameObject);
            ApplyBuff();
            CreateDashEffect();
        }

        public virtual void ApplyBuff()
        {
            // The buff is added only on the server and removed the same way in OnExit, keeping one
            // stack per dash.
            if (NetworkServer.active) base.characterBody.AddBuff(RoR2Content.Buffs.HiddenInvincibility);
        }

        public virtual void CreateDashEffect()
        {
            EffectManager.SpawnEffect(LegacyResourcesAPI.Load<GameObject>("Prefabs/Effects/BoostJumpEffect"), new EffectData
            {
                origin = base.characterBody.corePosition,
                rotation = Util.QuaternionSafeLookRotation(this.slipVector)
            }, false);
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            base.characterMotor.velocity = Vector3.zero;
            // Velocity is zeroed and the dash moves by root motion at 5.5 × move speed, eased by a
            // cosine over 1.3 × duration. At the 0.25 s end, cos(0.77 × π/2) ≈ 0.35, so the dash
            // still moves at about a third of its speed when it ends.
            base.characterMotor.rootMotion += this.slipVector * (this.moveSpeedStat * this.speedCoefficient * Time.deltaTime) * Mathf.Cos(base.fixedAge / (duration*1.3f) * (Mathf.PI / 2f));

            if (base.isAuthority)
            {
                if (base.characterDirection)
                {
                    // Facing is reset to its entry value every tick so the dash doesn't turn the
                    // character.
                    base.characterDirection.forward = this.cachedForward;
                }
            }

            if (base.isAuthority && base.fixedAge >= this.duration)
            {
                if (base.inputBank.skill2.down)
                {
                    outer.SetNextState(new ChargeSlash() { charge = this.charge });
                }
                else this.outer.SetNextStateToMain();
            }
        }

        public virtual void DampenVelocity()
        {
            base.characterMotor.velocity *= 0.4f;
        }

        public override void OnExit()
        {
            DampenVelocity();

            if (NetworkServer.active) base.characterBody.RemoveBuff(RoR2Content.Buffs.HiddenInvincibility);
            base.OnExit();
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            // Only Death priority can interrupt the dash.
            return InterruptPriority.Death;
        }
    }
}
