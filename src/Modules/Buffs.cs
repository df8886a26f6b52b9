/*
 * Creates BuffDef instances from the given settings and collects each one in buffDefs.
 */
using RoR2;
using System.Collections.Generic;
using UnityEngine;

namespace MonsterHunter.Modules
{
    public static class Buffs
    {
        /// <summary>
        /// Grows by one entry per AddNewBuff call, and names are not checked for duplicates.
        /// </summary>
        internal static List<BuffDef> buffDefs = new List<BuffDef>();

        internal static BuffDef AddNewBuff(string buffName, Sprite buffIcon, Color buffColor, bool canStack, bool isDebuff, bool isHidden = false)
        {
            BuffDef buffDef = ScriptableObject.CreateInstance<BuffDef>();
            buffDef.name = buffName;
            buffDef.buffColor = buffColor;
            buffDef.canStack = canStack;
            buffDef.isDebuff = isDebuff;
            // Leaves the buff unattached to any elite definition.
            buffDef.eliteDef = null;
            buffDef.iconSprite = buffIcon;
            buffDef.isHidden = isHidden;

            buffDefs.Add(buffDef);
            return buffDef;
        }
    }
}
