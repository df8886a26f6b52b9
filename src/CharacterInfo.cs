/*
 * Data holders for building a character. CustomRendererInfo pairs a child name with a material and
 * an overlay flag. SkillDefInfo gathers what a skill definition needs: tokens, icon, entry state
 * and its state machine, interrupt priority, cooldown, stock and sprint behaviour. Each
 * constructor fills a different subset of these fields, and the rest keep their defaults.
 */
using UnityEngine;
using EntityStates;
using RoR2.Skills;

/// <summary>
/// simple data structure with info needed for body creation 
/// </summary>
internal class CustomRendererInfo
{
    internal string childName;
    internal Material material;
    internal bool ignoreOverlays;
}

internal class SkillDefInfo
{
    public string skillName;
    public string skillNameToken;
    public string skillDescriptionToken;
    public Sprite icon;

    public SerializableEntityStateType activationState;
    public InterruptPriority interruptPriority;
    public string activationStateMachineName;
    public float baseRechargeInterval;

    public bool canceledFromSprinting;
    public bool forceSprintDuringState;
    public bool beginSkillCooldownOnSkillEnd;
    public bool resetCooldownTimerOnUse;

    public bool mustKeyPress;

    /// <summary>
    /// Defaults to an empty array, so callers can loop over it without a null check unless a
    /// constructor replaces it.
    /// </summary>
    public string[] keywordTokens = new string[] { };

    public SkillDefInfo() {

    }
    /// <summary>
    /// The full form, where the caller sets the priority, combat flag and recharge; the stock
    /// fields keep their default of 1.
    /// </summary>
    public SkillDefInfo(string skillName, string skillNameToken, string skillDescriptionToken, Sprite skillIcon, SerializableEntityStateType activationState, string activationStateMachineName, InterruptPriority interruptPriority, bool isCombatSkill, float baseRechargeInterval)
    {
        this.skillName = skillName;
        this.skillNameToken = skillNameToken;
        this.skillDescriptionToken = skillDescriptionToken;
        this.icon = skillIcon;

        this.activationState = activationState;
        this.activationStateMachineName = activationStateMachineName;
        this.interruptPriority = interruptPriority;

        this.isCombatSkill = isCombatSkill;
        this.baseRechargeInterval = baseRechargeInterval;
    }
    /// <summary>
    /// A cooldown-free preset: priority Any, no recharge, and required and consumed stock of 0, so
    /// the skill is always usable. With agile true, sprinting continues and keywordTokens becomes {
    /// "KEYWORD_AGILE" }.
    /// </summary>
    public SkillDefInfo(string skillName, string skillNameToken, string skillDescriptionToken, Sprite skillIcon, SerializableEntityStateType activationState, string activationStateMachineName = "Weapon", bool agile = false)
    {
        this.skillName = skillName;
        this.skillNameToken = skillNameToken;
        this.skillDescriptionToken = skillDescriptionToken;
        this.icon = skillIcon;

        this.activationState = activationState;
        this.activationStateMachineName = activationStateMachineName;
        this.interruptPriority = InterruptPriority.Any;

        this.isCombatSkill = true;
        this.baseRechargeInterval = 0;

        this.requiredStock = 0;
        this.stockToConsume = 0;

        this.cancelSprintingOnActivation = !agile;

        if (agile) this.keywordTokens = new string[] { "KEYWORD_AGILE" };
    }

    /// <summary>
    /// Sets only the display fields; the entry state, state machine name and priority keep their
    /// type defaults.
    /// </summary>
    public SkillDefInfo(string skillName, string skillNameToken, string skillDescriptionToken, Sprite skillIcon)
    {
        this.skillName = skillName;
        this.skillNameToken = skillNameToken;
        this.skillDescriptionToken = skillDescriptionToken;
        this.icon = skillIcon;
    }

    /// <summary>
    /// Calling this with no keywords gives an empty array, while passing null explicitly stores
    /// null.
    /// </summary>
    public SkillDefInfo(string skillName, string skillNameToken, string skillDescriptionToken, Sprite skillIcon, params string[] keywordTokens)
    {
        this.skillName = skillName;
        this.skillNameToken = skillNameToken;
        this.skillDescriptionToken = skillDescriptionToken;
        this.icon = skillIcon;

        this.keywordTokens = keywordTokens;
    }

    /// <summary>
    /// Field initializers run before any constructor body, so values a constructor assigns replace
    /// these defaults.
    /// </summary>
    public int baseMaxStock = 1;
    public int rechargeStock = 1;
    public int requiredStock = 1;
    public int stockToConsume = 1;
    public bool isCombatSkill = true;
    public bool cancelSprintingOnActivation = true;
    public bool fullRestockOnAssign = true;
}
