/*
 * Builds the grit bomb projectile by cloning a stock lightning-stake projectile and its ghost,
 * shortening the impact-explosion timers and tinting the cloned visuals orange through
 * RecolorEffect. Init fills both static fields and registers the projectile, so it must run before
 * either is used; the explosion effect field stays null if the stock projectile lacks an impact
 * component or effect.
 */
using R2API;
using RoR2;
using UnityEngine;
using UnityEngine.AddressableAssets;
using HG;
using MonsterHunter.SkillStates;
using MonsterHunter.Content.Survivors;
using RoR2.Projectile;
using MonsterHunter.Content.Components;

namespace MonsterHunter.Modules
{
	static class Projectiles
	{
		public static GameObject gritBomb;
		public static GameObject gritBombExplosionEffect;

		internal static void Init() {
			gritBomb = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/EliteLightning/LightningStake.prefab").WaitForCompletion(), "RobMonsterHunterGritBomb", true);

			// Tune like a grenade/bomb
			ProjectileImpactExplosion impact = gritBomb.GetComponent<ProjectileImpactExplosion>();
			if (impact) {
				// Both timers are 0.6 seconds, a short fuse whether or not the bomb lands on
				// something.
				impact.lifetime = 0.6f;
				impact.lifetimeAfterImpact = 0.6f;
				// With both destroy flags off, touching an enemy or the ground does not end the
				// projectile; only the timers do.
				impact.destroyOnEnemy = false;
				impact.destroyOnWorld = false;
				if (impact.impactEffect) {
					gritBombExplosionEffect = PrefabAPI.InstantiateClone(impact.impactEffect, "RobMonsterHunterGritBombExplosionEffect", false);
					// orange bomb explosion instead of blue
					RecolorEffect(gritBombExplosionEffect, new Color(1f, 0.8f, 0.15f, 1f), new Color(2.5f, 1.8f, 0.2f, 1f));
					MonsterHunterAssets.AddNewEffectDef(gritBombExplosionEffect, "sfx_mh_grit_bomb");
					impact.impactEffect = MonsterHunterAssets.gritExplosionEffect;
				}
			}
			// The ghost is cloned without network registration, as it is only the client-side
			// look.
			GameObject ghost = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/EliteLightning/LightningStakeGhost.prefab").WaitForCompletion(), "RobMonsterHunterGritBombGhost", false);
			RecolorEffect(ghost, new Color(1f, 0.8f, 0.15f, 1f), new Color(2.5f, 1.8f, 0.2f, 1f));
			Helpers.SetGhostPrefab(gritBomb, ghost);
			ghost.AddComponent<GritBombGhost>();
			gritBomb.AddComponent<GritBomb>();
			ContentAddition.AddProjectile(gritBomb);
		}

		/// <summary>
		/// c1 is the base colour for particles, material colour and lights; c2, with channels above
		/// 1, drives tint and emission for an over-bright glow.
		/// </summary>
		private static void RecolorEffect(GameObject target, Color c1, Color c2) {
			foreach (ParticleSystem ps in target.GetComponentsInChildren<ParticleSystem>(true)) {
				var main = ps.main;
				main.startColor = c1;
				var col = ps.colorOverLifetime;
				// Only particles already using colour over lifetime get the gradient from c1 to
				// deep orange, fading alpha from 1 to 0.
				if (col.enabled) {
					Gradient grad = new Gradient();
					grad.SetKeys(new GradientColorKey[] { new GradientColorKey(c1, 0f), new GradientColorKey(new Color(1f, 0.55f, 0f), 1f) }, new GradientAlphaKey[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(0f, 1f) });
					col.color = grad;
				}
			}
			foreach (Renderer r in target.GetComponentsInChildren<Renderer>(true)) {
				// Renderer.materials returns per-renderer instances, so the stock source materials
				// keep their colours.
				foreach (Material m in r.materials) {
					if (m.HasProperty("_TintColor")) m.SetColor("_TintColor", c2);
					if (m.HasProperty("_Color")) m.SetColor("_Color", c1);
					if (m.HasProperty("_EmissionColor")) m.SetColor("_EmissionColor", c2);
				}
			}
			foreach (Light l in target.GetComponentsInChildren<Light>(true)) {
				l.color = c1;
			}
		}
	}
}
