/*
 * Implements a counter. On the server, a hurt box that carries SwaxeCounterHurtBox rejects every
 * hit it receives, adds the damage to the owner's SwaxeCounterReporter and stuns the attacker for
 * one second. The owner later reads and clears the stored total through ConsumeDamageAuthority.
 */
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace MonsterHunter.Content.Components
{
    public class SwaxeCounterHurtBox : MonoBehaviour, IOnIncomingDamageServerReceiver
    {
        private SwaxeCounterReporter ownerCounterComponent;
        /// <summary>
        /// Must run before any damage reaches this hurt box, and the given body needs a
        /// SwaxeCounterReporter.
        /// </summary>
        public void Init(GameObject body)
        {
            ownerCounterComponent = body.GetComponent<SwaxeCounterReporter>();
        }

        public void OnIncomingDamageServer(DamageInfo damageInfo)
        {
            ownerCounterComponent.ReportDamageServer(damageInfo.damage);
            damageInfo.rejected = true;
            if (damageInfo.attacker && damageInfo.attacker.TryGetComponent<SetStateOnHurt>(out SetStateOnHurt component))
            {
                component.SetStun(1f);
            }
        }
    }


    public class SwaxeCounterReporter : NetworkBehaviour
    {
        [SyncVar]
        private float storedDamage;

        public void ReportDamageServer(float damage)
        {
            storedDamage += damage;
        }

        /// <summary>
        /// Returns the total stored so far and clears it. On the server it clears directly; on a
        /// client it sends a command. The value is read before the reset is requested.
        /// </summary>
        public float ConsumeDamageAuthority()
        {
            float returnValue = this.storedDamage;
            if (NetworkServer.active)
            {
                ConsumeDamageInternal();
            } else
            {
                CmdConsumeDamage();
            }
            return returnValue;
        }


        [Command]
        private void CmdConsumeDamage()
        {
            ConsumeDamageInternal();
        }

        private void ConsumeDamageInternal()
        {
            this.storedDamage = 0;
        }

    }
}
