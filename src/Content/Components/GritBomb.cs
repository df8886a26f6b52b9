/*
 * Turns a projectile's forward speed into the size of its explosion, then stops the projectile in
 * place.
 */
using RoR2.Projectile;
using UnityEngine;

namespace MonsterHunter.Content.Components
{
    public class GritBomb : MonoBehaviour
    {
        private void Start()
        {
            ProjectileSimple projectileSimple = GetComponent<ProjectileSimple>();
            ProjectileImpactExplosion explosion = GetComponent<ProjectileImpactExplosion>();

            if (projectileSimple && explosion)
            {
                float speed = projectileSimple.desiredForwardSpeed;
                if (speed > 0)
                {
                    // A speed of 10 gives a blast radius of 10 and a scale of 2; a zero or
                    // negative speed keeps the prefab's values.
                    explosion.blastRadius = speed;
                    float scale = speed / 5;
                    explosion.transform.localScale = Vector3.one * scale;
                }

                projectileSimple.desiredForwardSpeed = 0;
            }
        }
    }
}
