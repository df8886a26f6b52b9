/*
 * A plain melee swing: the duration is scaled by attack speed, the named hitbox group is looked up
 * on the model, and one OverlapAttack with crit rolled once is fired on every authority tick between
 * attackStartTime and attackEndTime, as fractions of the duration. The authority returns to the
 * main state when the duration ends.
 */
using EntityStates;
using MonsterHunter.Modules;
using RoR2;
using System;
using UnityEngine;

namespace MonsterHunter.SkillStates.BaseStates
{
    public class BaseMeleeAttack : BaseSkillState
    {
        public virtual float baseDuration => 1f;
        public virtual float attackStartTime => 0.2f;
        public virtual float attackEndTime => 0.4f;
        public virtual float damageCoefficient => 2f;
        public virtual string hitboxGroupName => "Sword";

        protected float duration;
        protected OverlapAttack attack;

        public override void OnEnter()
        {
            base.OnEnter();
            duration = baseDuration / attackSpeedStat;

            HitBoxGroup hitBoxGroup = null;
            Transform modelTransform = GetModelTransform();
            if (modelTransform) hitBoxGroup = Array.Find(modelTransform.GetComponents<HitBoxGroup>(), element => element.groupName == hitboxGroupName);

            attack = new OverlapAttack
            {
                damageType = DamageTypeCombo.GenericPrimary,
                attacker = gameObject,
                inflictor = gameObject,
                teamIndex = GetTeam(),
                damage = damageCoefficient * damageStat,
                procCoefficient = 1f,
                hitEffectPrefab = MonsterHunterAssets.slashImpactEffect,
                hitBoxGroup = hitBoxGroup,
                isCrit = RollCrit()
            };
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (!isAuthority) return;

            if (fixedAge >= duration * attackStartTime && fixedAge <= duration * attackEndTime) attack.Fire();
            if (fixedAge >= duration) outer.SetNextStateToMain();
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Skill;
        }
    }
}
