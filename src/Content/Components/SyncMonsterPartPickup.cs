/*
 * A network message that passes a monster part index to the MonsterHunterController on the object
 * with the given network id, which applies it through ClientGetMonsterPart.
 */
using MonsterHunter.Content.Components.UI;
using R2API.Networking.Interfaces;
using RoR2;
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace MonsterHunter.Content.Components
{
    class SyncMonsterPartPickup : INetMessage, ISerializableObject
    {
        private NetworkInstanceId netId;
        private Int32 index;

        public SyncMonsterPartPickup()
        {
        }

        public SyncMonsterPartPickup(NetworkInstanceId netId, Int32 index)
        {
            this.netId = netId;
            this.index = index;
        }

        public void Deserialize(NetworkReader reader)
        {
            netId = reader.ReadNetworkId();
            index = reader.ReadInt32();
        }
        public void OnReceived()
        {
            GameObject bodyObject = Util.FindNetworkObject(netId);

            // A receiver where the object is not found, or has no controller, does nothing.
            if (!bodyObject) return;

            MonsterHunterController monsterHunter = bodyObject.GetComponent<MonsterHunterController>();
            if (monsterHunter)
            {
                monsterHunter.ClientGetMonsterPart(index);
            }
        }

        /// <summary>
        /// Writes netId and then index, the order in which Deserialize reads them.
        /// </summary>
        public void Serialize(NetworkWriter writer)
        {
            writer.Write(netId);
            writer.Write(index);
        }
    }
}
