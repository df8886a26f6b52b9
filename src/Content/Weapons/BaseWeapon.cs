/*
 * Base for weapons: a subclass supplies name, text, icon name, model, skill, stats and enchantment
 * strings, and Init turns them into language entries and a WeaponDef added to WeaponCatalog. The
 * generic layer makes each subclass a singleton reachable through its own static instance
 * property.
 */
using MonsterHunter.Content.Greatswords;
using MonsterHunter.Modules;
using R2API;
using RoR2;
using RoR2.ExpansionManagement;
using RoR2.Skills;
using System;
using UnityEngine;

namespace MonsterHunter.Content.Weapons
{
    public abstract class BaseWeapon<T> : BaseWeapon where T : BaseWeapon<T>
    {
        /// <summary>
        /// Each closed type BaseWeapon&lt;T&gt; has its own static, so every weapon class keeps a
        /// separate instance.
        /// </summary>
        public static T instance { get; private set; }

        public BaseWeapon()
        {
            // A second construction of the same weapon class throws and leaves the first instance
            // in place.
            if (instance != null) throw new InvalidOperationException("Singleton class \"" + typeof(T).Name + "\" inheriting BaseWeapon was instantiated twice");
            instance = this as T;
        }
    }

    public abstract class BaseWeapon
    {
        /// <summary>
        /// Null until CreateWeapon has run.
        /// </summary>
        public WeaponDef weaponDef { get; private set; }

        public abstract string nameToken { get; }

        /// <summary>
        /// These build the same token strings as CreateLang and CreateWeapon, but those methods
        /// build them inline, so overriding these two does not change what gets registered.
        /// </summary>
        public virtual string nameTokenFull { get {return "ROB_MONSTERHUNTER_WEAPON_" + nameToken + "_NAME"; } }
        public virtual string descToken { get { return "ROB_MONSTERHUNTER_WEAPON_" + nameToken + "_DESC"; } }

        public abstract string name { get; }
        public abstract string desc { get; }
        public abstract string iconName { get; }

        public abstract SkillDef skillDef { get; }

        public abstract float power { get; }
        public abstract float attackSpeed { get; }
        public abstract float chargeSpeed { get; }

        public abstract GameObject modelPrefab { get; }

        public abstract AnimatorOverrideController animatorOverride { get; }
        public abstract string[] enchantments { get; }

        public virtual void Init()
        {
            // Text is registered first, then the WeaponDef that refers to those tokens.
            CreateLang();
            CreateWeapon();
        }

        protected void CreateLang()
        {
            LanguageAPI.Add("ROB_MONSTERHUNTER_WEAPON_" + nameToken + "_NAME", name);
            LanguageAPI.Add("ROB_MONSTERHUNTER_WEAPON_" + nameToken + "_DESC", desc);
        }

        protected void CreateWeapon()
        {
            Sprite icon = null;
            // An empty iconName leaves the icon null instead of loading.
            if (iconName != "") icon = MonsterHunterAssets.mainAssetBundle.LoadAsset<Sprite>(iconName);

            // Every abstract property is read here, so getters that load assets do their loading
            // at this point.
            weaponDef = WeaponDef.CreateWeaponDefFromInfo(new WeaponDefInfo
            {
                nameToken = "ROB_MONSTERHUNTER_WEAPON_" + nameToken + "_NAME",
                descriptionToken = "ROB_MONSTERHUNTER_WEAPON_" + nameToken + "_DESC",
                icon = icon,
                skillDef = skillDef,
                power = power,
                attackSpeed = attackSpeed,
                chargeSpeed = chargeSpeed,
                modelPrefab = modelPrefab,
            });
            weaponDef.enchantments = enchantments;
            weaponDef.name = name; //will probalby break if someone changes name for some reason
            // modelPrefab is read again here, so a getter that loads from the bundle is called a
            // second time.
            if (modelPrefab) MonsterHunterAssets.ConvertAllRenderersToHopooShader(modelPrefab);
            WeaponCatalog.AddWeapon(weaponDef);
        }
    }
}
