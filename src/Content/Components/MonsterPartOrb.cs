/*
 * Carries a collected monster part from the pickup to a player. On Begin it picks a flight time,
 * spawns the visual effect aimed at the target hurt box, plays the pickup sound and caches the
 * target's MonsterHunterController. On arrival it grants the part, found by its identifier,
 * through that controller.
 */
using MonsterHunter.Modules;
using RoR2;
using RoR2.Orbs;
using UnityEngine;

namespace MonsterHunter.Content.Components
{
    public class MonsterPartOrb : Orb
    {
        public string identifier = "rob_monHun_beetleCarapace";

        MonsterHunterController mh;

        public override void Begin()
        {
            // The flight lasts a random 0.2 to 0.3 seconds. The effect gets the same value through
            // genericFloat, so the visual lands when the orb does.
            base.duration = UnityEngine.Random.Range(0.2f, 0.3f);
            EffectData effectData = new EffectData
            {
                origin = origin,
                genericFloat = base.duration
            };
            effectData.SetHurtBoxReference(target);
            EffectManager.SpawnEffect(MonsterHunterAssets.monsterPartOrb, effectData, true);
            Util.PlaySound("sfx_mh_itemget", target.gameObject);

            HurtBox hurtbox = target.GetComponent<HurtBox>();
            if (hurtbox)
            {
                mh = hurtbox.healthComponent.GetComponent<MonsterHunterController>();
            }
        }

        public override void OnArrival()
        {
            // If no controller was found at Begin, nothing is granted on arrival.
            if (mh)
            {
                mh.ServerGetMonsterPart((int)Modules.PartCatalog.FindPartIndex(identifier));
            }
        }
    }
}
