/*
 * Holds every EnchantmentDef in one array, where a def's position is its index. AddEnchantment
 * appends a def and stamps that index on it; lookup works by index or by a linear scan over
 * nameToken.
 */
using System;
using MonsterHunter.Content.Components;
using MonsterHunter.Modules;
using UnityEngine;
using UnityEngine.Networking;

namespace MonsterHunter.Content.Enchantments
{
    public static class EnchantmentCatalog
    {
        //uses nameToken instead of the whole name
        
        #region Names
        public const string Focus1 = "FOCUS1";
        public const string Focus2 = "FOCUS2";
        public const string Focus3 = "FOCUS3";

        public const string Fortify = "FORTIFY";

        public const string Agile = "AGILE";
        public const string Ravenous = "RAVENOUS";
        public const string FireAspect = "FIREASPECT";

        public const string RockSteady = "ROCKSTEADY";
        public const string TarMastery = "TARMASTERY";

        public const string MagmaSurge = "MAGMASURGE";
        public const string StormSurge = "STORMSURGE";

        public const string Awaken = "AWAKEN";

        /// <summary>
        /// nameof yields "Looting", which is mixed case unlike the other names and equal to
        /// Looting.nameToken.
        /// </summary>
        public const string Looting = nameof(Looting);
        public const string DivineBlessing = "DIVINEBLESSING";

        #endregion

        /// <summary>
        /// Starts empty, and each AddEnchantment replaces it rather than growing it in place.
        /// </summary>
        public static EnchantmentDef[] enchantmentDefs = new EnchantmentDef[0];

        public static void AddEnchantment(EnchantmentDef enchantmentDef)
        { 
            // Array.Resize copies the whole array on every addition; the third def added gets
            // index 2.
            Array.Resize(ref enchantmentDefs, enchantmentDefs.Length + 1);
            int index = enchantmentDefs.Length - 1;
            enchantmentDef.index = (ushort)index;
            enchantmentDefs[index] = enchantmentDef;
            enchantmentDef.index = (ushort) index;
            Debug.Log($"Added {enchantmentDef.nameToken} to Enchantment catalog with index: {enchantmentDef.index}");
        }
        
        public static EnchantmentDef GetEnchantmentDef(int index)
        {
            // An index outside the array throws IndexOutOfRangeException.
            return enchantmentDefs[index];
        }

        public static EnchantmentDef GetEnchantmentDef(string enchantmentNameToken)
        {
            for (int i = 0; i < enchantmentDefs.Length; i++)
            {
                // Unity's bool check skips destroyed defs. The comparison is exact and
                // case-sensitive, the first match wins, and no match returns null.
                if (enchantmentDefs[i] && enchantmentDefs[i].nameToken == enchantmentNameToken)
                {
                    return enchantmentDefs[i];
                }
            }

            return null;
        }
    }
}
