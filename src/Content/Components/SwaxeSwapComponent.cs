/*
 * Switches the switch-axe between an axe skill set and a sword skill set. Swap points the body's
 * SkillLocator slots at one set, then plays the matching transform animation on the equipped
 * weapon. The weapon object and its Animator come from the MonsterHunterController's
 * OnWeaponEquipped event or from SetCurrentSwaxe. One of these must run before Swap so that an
 * Animator is available.
 */
using HG;
using RoR2;
using System;
using UnityEngine;

namespace MonsterHunter.Content.Components
{
    public class SwaxeSwapComponent : MonoBehaviour
    {
        public GenericSkillSet AxeSet;
        public GenericSkillSet SwordSet;

        public GameObject TempAxeModel;
        public GameObject TempSwordModel;
        /// <summary>
        /// Records which set the locator currently points at. Swap compares the request against it.
        /// </summary>
        public bool isSwordSet = false;

        private SkillLocator skillLocator;

        private GameObject _currentSwaxe;
        private Animator _currentSwaxeAnimator;
        void Awake()
        {
            this.skillLocator = this.GetComponent<SkillLocator>();
            // Needs a MonsterHunterController on the same object.
            this.GetComponent<MonsterHunterController>().OnWeaponEquipped += SwaxeSwapComponent_OnWeaponEquipped;
        }

        private void SwaxeSwapComponent_OnWeaponEquipped(GameObject obj)
        {
            this.SetCurrentSwaxe(obj);
        }

        public void SetCurrentSwaxe(GameObject obj)
        {
            _currentSwaxe = obj;
            _currentSwaxeAnimator = _currentSwaxe.GetComponentInChildren<Animator>();
        }
        
        public void Swap(bool toSword)
        {
            // A request for the set that is already active is logged with a stack trace and
            // ignored, leaving the skills and animation unchanged.
            if (isSwordSet == toSword)
            {
                MonsterHunter.Log.Error($"why are we trying to swap to the same weapon ({(toSword ? "sword" : "axe")})\n{Environment.StackTrace}");
                return;
            }

            isSwordSet = toSword;
            if (this.isSwordSet)
            {
                this.SwordSet.SetSkillLocator(this.skillLocator);
            }
            else
            {
                this.AxeSet.SetSkillLocator(this.skillLocator);
            }


            // Plays the state "ToSword" or "ToAxe" on the Base Layer of the weapon's Animator.
            HG.AnimatorUtils.PlayAnimationOnAnimator(_currentSwaxeAnimator, "Base Layer", isSwordSet ? "ToSword" : "ToAxe");
        }

        [Serializable]
        public class GenericSkillSet
        {
            public GenericSkill primary;
            public GenericSkill secondary;
            public GenericSkill utility;
            public GenericSkill special;

            /// <summary>
            /// Replaces the locator's primary, secondary, utility and special references with this
            /// set's GenericSkill objects. The skills not in use stay on the body and are not
            /// changed.
            /// </summary>
            public void SetSkillLocator(SkillLocator skillLocator)
            {
                skillLocator.primary = this.primary;
                skillLocator.secondary = this.secondary;
                skillLocator.utility = this.utility;
                skillLocator.special = this.special;
            }
        }
    }
}
