/*
 * Makes the hunter's hits attempt a part drop once per victim. The enchantment adds or removes a
 * LootingController, which marks each damaged body with a buff before calling TryDropPart.
 */
using MonsterHunter.Content.Components;
using MonsterHunter.Content.Survivors;
using RoR2;
using UnityEngine;

namespace MonsterHunter.Content.Enchantments.Greatsword
{
    public class Looting : BaseEnchantment<Looting>
    {
        public override string nameToken => nameof(Looting);
        public override string name => "Looting III";
        public override string desc => "Monsters drop an extra material.";
        public override string iconName => "texGreatswordIcon";
        
        public override void OnApplied(MonsterHunterController hunter)
        {
            hunter.gameObject.AddComponent<LootingController>();
        }

        public override void OnUnApplied(MonsterHunterController hunter)
        {
            Object.Destroy(hunter.gameObject.GetComponent<LootingController>());
        }
    }
    
    public class LootingController : MonoBehaviour, IOnDamageDealtServerReceiver
    {
        public void OnDamageDealtServer(DamageReport damageReport)
        {
            // Damage reports without a victim body are ignored.
            if (damageReport.victimBody)
            {
                // The buff gates the drop: of three hits on one enemy, only the first finds no
                // buff and calls TryDropPart while the buff remains.
                if (!damageReport.victimBody.HasBuff(Survivors.MonsterHunter.lootedBuff))
                {
                    damageReport.victimBody.AddBuff(Survivors.MonsterHunter.lootedBuff);
                    Survivors.MonsterHunter.TryDropPart(damageReport.victimBody);
                }
            }
        }
    }
}
