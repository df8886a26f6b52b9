/*
 * One enchantment as the catalog holds it: its tokens, and the callbacks run when a weapon that
 * carries it is equipped or unequipped. EnchantmentCatalog sets index.
 */
using System;
using MonsterHunter.Content.Components;
using UnityEngine;

namespace MonsterHunter.Content.Enchantments
{
    public class EnchantmentDef : ScriptableObject
    {
        public string nameToken;
        public string descriptionToken;
        public Action<MonsterHunterController> OnApplied;
        public Action<MonsterHunterController> OnUnApplied;
        public ushort index;
    }
}
