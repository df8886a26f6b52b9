/*
 * Base class for behaviours on a weapon model. It finds the owning MonsterHunterController through
 * the parent CharacterModel's body. Once the controller is found, it calls the subclass hook
 * MyFixedUpdate on every physics tick.
 */
using MonsterHunter.Content.Weapons;
using MonsterHunter.Content.Weapons.Greatsword;
using MonsterHunter.Content.Greatswords;
using RoR2;
using UnityEngine;

namespace MonsterHunter.Content.Components.WeaponBehavior
{
    public class BaseWeaponBehavior : MonoBehaviour
    {
        /// <summary>
        /// Defaults to the IronGreatsword weapon's definition, and subclasses override it with
        /// their own.
        /// </summary>
        public virtual WeaponDef weaponDef { get => BaseWeapon<IronGreatsword>.instance.weaponDef; }
        protected MonsterHunterController monsterHunter;
        protected ChildLocator childLocator;
        private void Awake()
        {
            this.childLocator = base.GetComponent<ChildLocator>();
            GetController();
        }


        protected void GetController()
        {
            if (!monsterHunter)
            {
                CharacterModel characterModel = base.GetComponentInParent<CharacterModel>();
                if (characterModel)
                {
                    CharacterBody body = characterModel.body;
                    if (body)
                    {
                        this.monsterHunter = body.GetComponent<MonsterHunterController>();
                    }
                }
            }
        }

        private void FixedUpdate()
        {
            // Until the controller is found, each tick only retries the lookup. MyFixedUpdate
            // first runs on the tick after the lookup succeeds.
            if (!monsterHunter) GetController();
            else MyFixedUpdate();
        }


        protected virtual void MyFixedUpdate()
        {
                
        }
    }
}
