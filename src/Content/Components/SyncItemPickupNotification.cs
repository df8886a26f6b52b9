/*
 * A network message that asks the peer controlling a body to show a pickup notification for an
 * item. It carries the body's network id and the item index as an Int32.
 */
using MonsterHunter.Content.Components.UI;
using MonsterHunter.Content.MonsterParts;
using R2API.Networking.Interfaces;
using RoR2;
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace MonsterHunter.Content.Components
{
    class SyncItemPickupNotification : INetMessage, ISerializableObject
    {
        private NetworkInstanceId netId;
        private Int32 index;

        public SyncItemPickupNotification()
        {
        }

        public SyncItemPickupNotification(NetworkInstanceId netId, Int32 index)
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

            if (!bodyObject) return;

            CharacterBody body = bodyObject.GetComponent<CharacterBody>();
            if (body)
            {
                // Every receiver resolves the object, but only the peer with effective authority
                // over the body queues the notification, so it appears only for that player.
                if (body.hasEffectiveAuthority)
                {
                    // The Int32 is cast back to ItemIndex. Nothing is queued when no
                    // MonsterPartNotificationHandler instance exists.
                    if (MonsterPartNotificationHandler.instance) MonsterPartNotificationHandler.instance.QueueNotification(ItemCatalog.GetItemDef((ItemIndex)index));
                }
            }
        }

        /// <summary>
        /// The write order must match Deserialize: network id first, then index.
        /// </summary>
        public void Serialize(NetworkWriter writer)
        {
            writer.Write(netId);
            writer.Write(index);
        }
    }
}
