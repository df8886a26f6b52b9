// Stand-in for the game's skill types (RoR2.Skills, GenericSkill, SkillLocator), which can't be had
// here. A GenericSkill takes its default variant from its family and keeps a plain stock count.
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
        public class InstanceData { public int step; }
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
        public SkillDef skillDef => _skillFamily ? _skillFamily.defaultSkillDef : null;
        public object skillInstanceData;
        int? currentStock;
        public int stock { get => currentStock ?? (skillDef ? skillDef.baseMaxStock : 0); set => currentStock = value; }
        public int maxStock => skillDef ? skillDef.baseMaxStock : 0;
        public void DeductStock(int count) => stock = Mathf.Max(0, stock - count);
        public void RechargeFraction(float fraction, bool ignoreRechargeStock = false) { if (fraction >= 1f) stock = Mathf.Min(maxStock, stock + (ignoreRechargeStock ? maxStock : skillDef.rechargeStock)); }
    }

    public class SkillLocator : MonoBehaviour
    {
        public GenericSkill primary, secondary, utility, special;
    }
}
