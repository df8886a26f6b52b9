/*
 * A network message that makes the receiving peer call GritHandler.TryProc on the object with the
 * given network id. The id is its only payload.
 */
using MonsterHunter.Content.Weapons.Greatsword;
using R2API.Networking.Interfaces;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace MonsterHunter.Content.Components
{
    class SyncGritProc : INetMessage, ISerializableObject
    {
        private NetworkInstanceId netId;

        /// <summary>
        /// This empty constructor lets the networking layer create the message before Deserialize
        /// fills in netId.
        /// </summary>
        public SyncGritProc()
        {
        }

        public SyncGritProc(NetworkInstanceId netId)
        {
            this.netId = netId;
        }

        public void Deserialize(NetworkReader reader)
        {
            netId = reader.ReadNetworkId();
        }

        public void OnReceived()
        {
            GameObject bodyObject = Util.FindNetworkObject(netId);

            // A peer where the object is not found, or has no GritHandler, does nothing.
            if (!bodyObject) return;

            GritHandler gritHandler = bodyObject.GetComponent<GritHandler>();
            if (gritHandler)
                gritHandler.TryProc();
        }

        public void Serialize(NetworkWriter writer)
        {
            writer.Write(netId);
        }
    }
}
