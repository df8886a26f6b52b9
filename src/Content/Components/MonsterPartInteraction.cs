/*
 * Makes a monster part that lies in the world and can be collected. The first time an eligible
 * player's interactor checks the part, the part collects itself. The server then sends a
 * MonsterPartOrb that flies the part to that player's main hurt box, and it removes the pickup.
 * The opened flag is a SyncVar with hand-written serialization, so clients see the part as used
 * and stop offering it. While enabled, each instance is registered with InstanceTracker.
 */
using MonsterHunter.Modules;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;
using RoR2;
using RoR2.Networking;
using RoR2.Orbs;

namespace MonsterHunter.Content.Components
{
    public sealed class MonsterPartInteraction : NetworkBehaviour, IInteractable, IDisplayNameProvider
    {
        /// <summary>
        /// Set only on the server through Networkopened. Once it is true, the part is disabled for
        /// interaction and hidden from the scanner.
        /// </summary>
        [SyncVar] private bool opened;
        /// <summary>
        /// Local guard so that the automatic interaction below fires once per instance. It is never
        /// reset.
        /// </summary>
        private bool triggered = false;
        public string displayNameToken = "rob_monHun_beetleCarapace";
        public string contextToken = "";
        public string identifier = "rob_monHun_beetleCarapace";
        public GameObject destroyOnOpen;

        public bool ShouldProximityHighlight() => false;

        public string GetContextString(Interactor activator)
        {
            return Language.GetString(contextToken);
        }

        public override int GetNetworkChannel()
        {
            return QosChannelIndex.defaultReliable.intVal;
        }

        public Interactability GetInteractability(Interactor activator)
        {
            if (opened) return Interactability.Disabled;
            if (activator)
            {
                CharacterBody body = activator.GetComponent<CharacterBody>();
                if (body)
                {
                    // Bodies without a MonsterHunterController can't collect parts. An activator
                    // with no CharacterBody skips this check.
                    MonsterHunterController monsterHunter = body.GetComponent<MonsterHunterController>();
                    if (!monsterHunter) return Interactability.Disabled;
                }
                // The first availability check from an eligible activator starts the interaction
                // itself, so the part is collected without a button press.
                if (!triggered)
                {
                    triggered = true;
                    activator.AttemptInteraction(base.gameObject);
                }
            }
            return Interactability.Available;
        }

        [Server]
        public void OnInteractionBegin(Interactor activator)
        {
            if (!NetworkServer.active) return;
            if (!opened)
            {
                // Opened is set before the orb spawns, so a second interaction arriving later
                // finds it true and does nothing.
                Networkopened = true;

                MonsterPartOrb monsterPartOrb = new MonsterPartOrb();
                monsterPartOrb.origin = base.transform.position;
                // The orb looks up the MonsterHunterController from this hurt box when it begins.
                monsterPartOrb.target = Util.FindBodyMainHurtBox(activator.GetComponent<CharacterBody>());
                monsterPartOrb.identifier = identifier;
                OrbManager.instance.AddOrb(monsterPartOrb);

                if (destroyOnOpen) Destroy(destroyOnOpen);
                NetworkServer.Destroy(gameObject);
            }
        }

        public string GetDisplayName()
        {
            return Language.GetString(displayNameToken);
        }

        public bool ShouldIgnoreSpherecastForInteractibility(Interactor activator) { return false; }

        public void OnEnable()
        {
            // A copy is destroyed on enable on any machine where Helpers.isLocalUserMonsterHunter
            // is false.
            if (!Helpers.isLocalUserMonsterHunter)
            {
                Destroy(base.gameObject);
                return;
            }
            InstanceTracker.Add(this);
        }
        public void OnDisable()
        {
            InstanceTracker.Remove(this);
        }



        public bool ShouldShowOnScanner()
        {
            return !opened;
        }

        private void UNetVersion()
        {
        }

        public bool Networkopened
        {
            get
            {
                return this.opened;
            }
            [param: In]
            set
            {
                // Dirty bit 1 stands for opened, and OnSerialize and OnDeserialize test the same
                // bit.
                base.SetSyncVar<bool>(value, ref this.opened, 1U);
            }
        }

        /// <summary>
        /// A full write sends only the flag. A delta write sends the dirty mask first, then the
        /// flag only when bit 1 is set, and returns whether the flag was written.
        /// </summary>
        public override bool OnSerialize(NetworkWriter writer, bool forceAll)
        {
            if (forceAll)
            {
                writer.Write(this.opened);
                return true;
            }
            bool wroteDirtyBits = false;
            if ((base.syncVarDirtyBits & 1U) != 0U)
            {
                if (!wroteDirtyBits)
                {
                    writer.WritePackedUInt32(base.syncVarDirtyBits);
                    wroteDirtyBits = true;
                }
                writer.Write(this.opened);
            }
            if (!wroteDirtyBits)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
            }
            return wroteDirtyBits;
        }

        public override void OnDeserialize(NetworkReader reader, bool initialState)
        {
            if (initialState)
            {
                opened = reader.ReadBoolean();
                return;
            }
            // Reads the mask written by OnSerialize. When bit 1 is clear, opened keeps its current
            // value.
            uint dirtyBits = reader.ReadPackedUInt32();
            if ((dirtyBits & 1U) != 0U)
            {
                opened = reader.ReadBoolean();
            }
        }

        public override void PreStartClient()
        {
        }
    }
}
