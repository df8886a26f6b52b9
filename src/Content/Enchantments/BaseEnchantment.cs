/*
 * Gives each enchantment one shared instance and turns its text into a registered EnchantmentDef.
 * The generic layer stores the single instance for each concrete type. Init registers both
 * language strings and then builds the def; it binds the def's apply and removal callbacks to this
 * instance and adds the def to EnchantmentCatalog, which sets its index. Subclasses override
 * OnApplied and OnUnApplied to attach behaviour, and the base versions do nothing.
 */
using MonsterHunter.Content.Components;
using MonsterHunter.Modules;
using R2API;
using UnityEngine;

namespace MonsterHunter.Content.Enchantments
{
    public abstract class BaseEnchantment<T> : BaseEnchantment where T : BaseEnchantment<T>
    {
        public static T instance { get; private set; }

        public BaseEnchantment()
        {
            // Constructing the same type a second time throws, and the first instance stays in
            // place.
            if (instance != null) throw new System.InvalidOperationException("Singleton class \"" + typeof(T).Name + "\" inheriting BaseEnchantment was instantiated twice");
            instance = this as T;
        }
    }

    public abstract class BaseEnchantment
    {
        public abstract string nameToken { get; } //not ROB_MONSTERHUNTER_ENCHANTMENTS_NAME
        public abstract string name { get; } //plain text name of the enchantment
        public abstract string desc { get; } //description of what the enchantment does
        public abstract string iconName { get; } //name of the asset
        public EnchantmentDef enchantmentDef { get; private set; }
        /// <summary>
        /// For nameToken "FOCUS1" this gives "ROB_MONSTERHUNTER_ENCHANTMENT_FOCUS1_NAME", the same
        /// key CreateLang registers.
        /// </summary>
        public virtual string nameTokenFull => "ROB_MONSTERHUNTER_ENCHANTMENT_" + nameToken + "_NAME";
        public virtual string descToken => "ROB_MONSTERHUNTER_ENCHANTMENT_" + nameToken + "_DESC"; //this one is used

        public virtual void Init()
        {
            CreateLang();
            CreateEnchantment();
        }

        protected void CreateLang()
        {
            LanguageAPI.Add("ROB_MONSTERHUNTER_ENCHANTMENT_" + nameToken + "_NAME", name);
            LanguageAPI.Add("ROB_MONSTERHUNTER_ENCHANTMENT_" + nameToken + "_DESC", desc);
        }

        protected void CreateEnchantment()
        {
            Sprite enchantmentIcon = null;
            if (iconName != "") enchantmentIcon = MonsterHunterAssets.mainAssetBundle.LoadAsset<Sprite>(iconName);

            enchantmentDef = ScriptableObject.CreateInstance<EnchantmentDef>();
            enchantmentDef.name = name;
            enchantmentDef.nameToken = nameToken;
            enchantmentDef.descriptionToken = descToken;
            // Bound as delegates, so a subclass's overrides run when the def is applied or
            // removed.
            enchantmentDef.OnApplied = OnApplied;
            enchantmentDef.OnUnApplied = OnUnApplied;
            EnchantmentCatalog.AddEnchantment(enchantmentDef);
        }

        public virtual void OnApplied(MonsterHunterController hunter)
        {
        }

        public virtual void OnUnApplied(MonsterHunterController hunter)
        {
        }
    }
}
