/*
 * Small shared helpers: the item tier colours for part text, the first local user's body and
 * whether it is the hunter, and pointing a projectile at its ghost.
 */
using RoR2;
using RoR2.Projectile;
using UnityEngine;

namespace MonsterHunter.Modules
{
    internal static class Helpers
    {
        internal static readonly Color whiteItemColor = new Color(1f, 1f, 1f);
        internal static readonly Color greenItemColor = new Color(0.47f, 0.75f, 0.18f);
        internal static readonly Color redItemColor = new Color(0.8f, 0.22f, 0.2f);
        internal static readonly Color yellowItemColor = new Color(0.93f, 0.87f, 0.3f);
        internal static readonly Color lunarItemColor = new Color(0.19f, 0.55f, 0.92f);
        internal static readonly Color voidItemColor = new Color(0.89f, 0.37f, 0.66f);

        internal static CharacterBody getLocalUserBody => LocalUserManager.GetFirstLocalUser()?.cachedBody;

        internal static bool isLocalUserMonsterHunter
        {
            get
            {
                CharacterBody body = getLocalUserBody;
                return body && body.bodyIndex == Content.Survivors.MonsterHunter.bodyIndex;
            }
        }

        internal static void SetGhostPrefab(GameObject projectilePrefab, GameObject ghostPrefab)
        {
            projectilePrefab.GetComponent<ProjectileController>().ghostPrefab = ghostPrefab;
        }
    }
}
