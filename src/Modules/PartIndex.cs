/*
 * Declares the part index type, whose only named value, None at -1, marks no part.
 */
using MonsterHunter.Content.Survivors;
using RoR2;
using UnityEngine;
using UnityEngine.AddressableAssets;
using MonsterHunter.Modules;

namespace MonsterHunter.Modules
{
    public enum PartIndex
    {
        None = -1,
    }
}
