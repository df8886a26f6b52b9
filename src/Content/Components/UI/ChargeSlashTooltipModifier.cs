/*
 * Adds the current damage bonus to the secondary skill's tooltip and recomputes it on every
 * physics tick from the HUD's target body. The bonus is the share of the body's full combined
 * health above what its base and level alone would give.
 */
using RoR2;
using RoR2.UI;
using MonsterHunter.Modules;
using MonsterHunter.Content.Weapons.Greatsword;
using MonsterHunter.Content.Weapons;
using UnityEngine;

namespace MonsterHunter.Content.Components.UI
{
    public class ChargeSlashTooltipModifier : MonoBehaviour
    {
        public HUD hud { get; set; }

        private TooltipProvider tooltipProvider;
        private CharacterBody target;

        private void Awake()
        {
            this.tooltipProvider = base.GetComponent<TooltipProvider>();
        }

        private void FixedUpdate()
        {
            if (!tooltipProvider) tooltipProvider = base.GetComponent<TooltipProvider>();
            if (tooltipProvider && hud && hud.targetBodyObject)
            {
                // A cached body is kept until it dies, and then it is read again from the HUD
                // target.
                if (target && target.healthComponent && !target.healthComponent.alive) target = null;

                if (!target) target = hud.targetBodyObject.GetComponent<CharacterBody>();
                if (target && target.healthComponent)
                {
                    // Only the tooltip whose title token matches the secondary skill is rewritten.
                    if (tooltipProvider.titleToken == "ROB_MONSTERHUNTER_BODY_SECONDARY_CHARGESLASH_NAME")
                    {
                        // For example, base 100 with 30 per level at level 3 gives baseHealth =
                        // 160. With 240 combined health the bonus is 80, damageMultiplier is 1.5,
                        // and the text reads +50%.
                        float baseHealth = target.baseMaxHealth + target.levelMaxHealth * (target.level - 1);
                        float bonusHealth = target.healthComponent.fullCombinedHealth - baseHealth;
                        float damageMultiplier = 1f;
                        if (baseHealth > 0 && bonusHealth > 0) damageMultiplier += bonusHealth / baseHealth;
                        // When combined health is below the level-based value, damageMultiplier
                        // is held at 1, so no bonus is shown.
                        if (damageMultiplier < 1) damageMultiplier = 1;

                        tooltipProvider.overrideBodyText = "";
                        var dmgStyle = "<style=cIsDamage>";
                        var healthStyle = "<style=cIsHealth>";
                        var endStyle = "</style>";

                        string npDesc = "";
                        npDesc += $"\n\n{dmgStyle}Current bonus: {healthStyle}+{Mathf.Round((damageMultiplier - 1) * 100)}%{endStyle}{endStyle}";

                        // The body text is rebuilt from the body token on every tick, so the bonus
                        // line is replaced rather than appended again.
                        tooltipProvider.overrideBodyText = RoR2.Language.GetStringFormatted(tooltipProvider.bodyToken) + npDesc;
                    }
                }
            }
        }
    }
}
