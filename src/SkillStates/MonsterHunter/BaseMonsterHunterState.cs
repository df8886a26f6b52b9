/*
 * Minimal base for the hunter's non-skill states. On entry it looks up the body's
 * MonsterHunterController before base setup. HasItem reports whether the inventory holds at least
 * one effective stack, and returns false when there is no body or no inventory.
 */
using EntityStates;
using MonsterHunter.Content.Components;
using RoR2;

namespace MonsterHunter.SkillStates.MonsterHunter
{
    public class BaseMonsterHunterState : BaseState
    {
        protected MonsterHunterController monsterHunter;

        protected virtual bool HasItem(ItemDef itemDef)
        {
            if (characterBody && characterBody.inventory)
            {
                return characterBody.inventory.GetItemCountEffective(itemDef) > 0;
            }
            return false;
        }

        public override void OnEnter()
        {
            ValidateControllerReference();
            base.OnEnter();
        }

        protected void ValidateControllerReference()
        {
            monsterHunter = gameObject.GetComponent<MonsterHunterController>();
        }
    }
}
