// Stand-in for the game's skill types (RoR2.Skills, GenericSkill, SkillLocator), which can't be had
// here. A GenericSkill takes its variant from its family (the default, or the loadout's choice the
// host sets), keeps a stock that recharges over the skill's interval, and executes its skill as the
// game does: enough stock and a state machine the skill may interrupt, then the activation state
// set on that machine, with the step of a stepped skill handed in.
using EntityStates;
using RoR2.Skills;
using UnityEngine;

namespace RoR2.Skills
{
    public enum SkillSlot { None = -1, Primary, Secondary, Utility, Special }

    public class SkillDef : ScriptableObject
    {
        public string skillName, skillNameToken, skillDescriptionToken;
        public Sprite icon;
        public SerializableEntityStateType activationState;
        public string activationStateMachineName;
        public InterruptPriority interruptPriority;
        public float baseRechargeInterval;
        public int baseMaxStock = 1, rechargeStock = 1, requiredStock = 1, stockToConsume = 1;
        public bool beginSkillCooldownOnSkillEnd, canceledFromSprinting, cancelSprintingOnActivation = true, forceSprintDuringState, fullRestockOnAssign = true, isCombatSkill = true, mustKeyPress, resetCooldownTimerOnUse;
        public string[] keywordTokens;
    }

    public class SteppedSkillDef : SkillDef
    {
        public interface IStepSetter { void SetStep(int i); }
        public class InstanceData { public int step; public float stepResetTimer; }
        public int stepCount = 2;
        public float stepGraceDuration = 0.1f, stepResetTimer;
    }

    public class SkillFamily : ScriptableObject
    {
        public struct Variant
        {
            public SkillDef skillDef;
            public UnlockableDef unlockableDef;
            public ViewablesCatalog.Node viewableNode;
        }
        public Variant[] variants = new Variant[0];
        public uint defaultVariantIndex;
        public SkillDef defaultSkillDef => variants.Length > defaultVariantIndex ? variants[defaultVariantIndex].skillDef : null;
    }
}

namespace RoR2
{
    public class GenericSkill : MonoBehaviour
    {
        public string skillName;
        public bool hideInCharacterSelect;
        public SkillFamily _skillFamily;
        public SkillFamily skillFamily => _skillFamily;
        /// <summary>The variant index the user's loadout picks in this slot's family; -1 keeps the family's default.</summary>
        public int loadoutVariantIndex = -1;
        public SkillDef skillDef => !_skillFamily ? null : loadoutVariantIndex >= 0 && loadoutVariantIndex < _skillFamily.variants.Length ? _skillFamily.variants[loadoutVariantIndex].skillDef : _skillFamily.defaultSkillDef;
        public object skillInstanceData;
        int? currentStock;
        float rechargeStopwatch;
        public int stock { get => currentStock ?? (skillDef ? skillDef.baseMaxStock : 0); set => currentStock = value; }
        /// <summary>
        /// Gives the skill's base stock only, unlike the game, whose skill adds the body's bonus
        /// stock.
        /// </summary>
        public int maxStock => skillDef ? skillDef.baseMaxStock : 0;
        public EntityStateMachine stateMachine => skillDef ? EntityStateMachine.FindByCustomName(gameObject, skillDef.activationStateMachineName) : null;
        public void DeductStock(int count) => stock = Mathf.Max(0, stock - count);
        public void RechargeFraction(float fraction, bool ignoreRechargeStock = false)
        {
            if (!skillDef) return;
            // Recharges over the bare base interval and ignores ignoreRechargeStock. The game's
            // skill shortens the interval by the body's cooldown scale.
            rechargeStopwatch += fraction * skillDef.baseRechargeInterval;
            Recharge();
        }

        void Recharge()
        {
            if (stock >= maxStock) rechargeStopwatch = 0f;
            while (stock < maxStock && rechargeStopwatch >= skillDef.baseRechargeInterval)
            {
                stock = Mathf.Min(maxStock, stock + skillDef.rechargeStock);
                rechargeStopwatch -= skillDef.baseRechargeInterval;
            }
        }

        bool InActivationState(EntityStateMachine machine) => machine && machine.state != null && machine.state.GetType() == skillDef.activationState.stateType;

        private void FixedUpdate()
        {
            if (!skillDef) return;
            if (skillDef is SteppedSkillDef && !(skillInstanceData is SteppedSkillDef.InstanceData)) skillInstanceData = new SteppedSkillDef.InstanceData();
            EntityStateMachine machine = stateMachine;
            if (!skillDef.beginSkillCooldownOnSkillEnd || !InActivationState(machine)) { rechargeStopwatch += Time.fixedDeltaTime; Recharge(); }
            if (skillDef is SteppedSkillDef stepped && skillInstanceData is SteppedSkillDef.InstanceData data && !InActivationState(machine))
            {
                data.stepResetTimer += Time.fixedDeltaTime;
                if (data.stepResetTimer > stepped.stepGraceDuration) data.step = 0;
            }
        }

        public bool ExecuteIfReady()
        {
            EntityStateMachine machine = stateMachine;
            // Checks only stock and the machine, unlike the game, which also asks the SkillDef's
            // CanExecute before activating.
            if (!skillDef || stock < skillDef.requiredStock || !machine || machine.HasPendingState() || !machine.CanInterruptState(skillDef.interruptPriority)) return false;
            var state = (EntityState)System.Activator.CreateInstance(skillDef.activationState.stateType);
            if (state is BaseSkillState skillState) skillState.activatorSkillSlot = this;
            if (skillDef is SteppedSkillDef stepped && skillInstanceData is SteppedSkillDef.InstanceData data)
            {
                (state as SteppedSkillDef.IStepSetter)?.SetStep(data.step);
                data.step = data.step + 1 >= stepped.stepCount ? 0 : data.step + 1;
                data.stepResetTimer = 0f;
            }
            machine.SetInterruptState(state, skillDef.interruptPriority);
            CharacterBody body = GetComponent<CharacterBody>();
            if (body && skillDef.cancelSprintingOnActivation) body.isSprinting = false;
            stock -= skillDef.stockToConsume;
            if (skillDef.resetCooldownTimerOnUse) rechargeStopwatch = 0f;
            return true;
        }
    }

    public class SkillLocator : MonoBehaviour
    {
        public GenericSkill primary, secondary, utility, special;
    }
}
