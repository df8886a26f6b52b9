/*
 * Makes the hunter's hits ignite. Applying the enchantment adds a FireAspectController to the
 * hunter's object and removing it destroys that controller; the controller inflicts Burn from each
 * damage event that can proc which it receives on the server.
 */
using MonsterHunter.Content.Components;
using RoR2;
using RoR2.Networking;
using UnityEngine;

namespace MonsterHunter.Content.Enchantments.Greatsword
{
    public class FireAspect : BaseEnchantment<FireAspect>
    {
        public override string nameToken => "FIREASPECT";
        public override string name => "Fire Aspect";
        public override string desc => "Ignite on hit.";
        public override string iconName => "texGreatswordIcon";

        public override void OnApplied(MonsterHunterController hunter)
        {
            hunter.gameObject.AddComponent<FireAspectController>();
        }

        public override void OnUnApplied(MonsterHunterController hunter)
        {
            // Destroys only the first FireAspectController found on the object.
            Object.Destroy(hunter.gameObject.GetComponent<FireAspectController>());
        }
    }
    
    public class FireAspectController : MonoBehaviour, IOnDamageDealtServerReceiver
    {
        public void OnDamageDealtServer(DamageReport damageReport)
        {
            // Each reported hit that can proc starts a 3-second Burn at damage multiplier 0.2,
            // credited to the report's attacker; the Burn's own ticks have no proc coefficient.
            if (damageReport.damageInfo.procCoefficient <= 0f) return;
            InflictDotInfo inflictDotInfo = new InflictDotInfo
            {
                damageMultiplier = 0.2f,
                duration = 3,
                victimObject = damageReport.victim.gameObject,
                dotIndex = DotController.DotIndex.Burn,
                attackerObject = damageReport.attacker
            };
            
            DotController.InflictDot(ref inflictDotInfo);
        }
    }
}
