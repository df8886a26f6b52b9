/*
 * Owns three pop-up cards, hands pickups to them, merges repeats and queues whatever does not fit.
 * The server-side call sends clients a network message carrying the target's netId and the item
 * index. QueueNotification then does one of three things: it adds a stack to a card already
 * showing that part, starts an idle card, or queues the pickup. FixedUpdate drains the queue one
 * entry per tick into any card that has been hidden for half a second. The static instance points
 * to the most recently awakened handler.
 */
using MonsterHunter.Modules;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;
using static RoR2.BodyModelSkinController;
using R2API.Networking;
using R2API.Networking.Interfaces;
using MonsterHunter.Content.Survivors;
using RoR2;

namespace MonsterHunter.Content.Components.UI
{
    public class MonsterPartNotificationHandler : MonoBehaviour
    {
        public static MonsterPartNotificationHandler instance;

        public struct QueuedItem
        {
            public ItemDef itemDef;
            public ItemDef oldItemDef;

            /// <summary>
            /// Number of pickups merged into this entry, starting at 1.
            /// </summary>
            public int amount;
        }

        public MonsterPartNotification[] notifications;
        public List<QueuedItem> queue = new List<QueuedItem>();

        private void Awake()
        {
            instance = this;

            InitNotifications();
        }

        private void FixedUpdate()
        {
            HandleQueue();
        }
        /// <summary>
        /// Only the first card that has been idle for 0.5 s or more takes the head of the queue. At
        /// most one entry moves per tick, so a burst of pickups spreads over several ticks.
        /// </summary>
        private void HandleQueue()
        {
            if(queue.Count > 0)
            {
                for (int i = 0; i < notifications.Length; i++)
                {
                    if (notifications[i])
                    {
                        if (notifications[i].stopwatch <= -0.5f)
                        {
                            if (queue.First().oldItemDef) notifications[i].Init(queue.First().itemDef, queue.First().oldItemDef);
                            else notifications[i].Init(queue.First().itemDef, queue.First().amount);
                            queue.RemoveAt(0);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns without sending when target has no NetworkIdentity, because the message
        /// addresses the target by its netId.
        /// </summary>
        public void QueueNotificationServer(GameObject target, ItemDef itemDef)
        {
            NetworkIdentity identity = target.GetComponent<NetworkIdentity>();
            if (!identity)
                return;
            new SyncItemPickupNotification(identity.netId, (int)itemDef.itemIndex).Send(NetworkDestination.Clients);
        }
        /// <summary>
        /// Cards are checked in array order, so an idle card early in the array is chosen before a
        /// later card already showing the same part. A card must be hidden for 1 s to take a pickup
        /// here, longer than the 0.5 s the queue drain needs.
        /// </summary>
        public void QueueNotification(ItemDef itemDef)
        {
            for (int i = 0; i < notifications.Length; i++)
            {
                if (notifications[i] && notifications[i].stopwatch > 0f && notifications[i].itemDef == itemDef)
                {
                    notifications[i].RefreshAndAddStack();
                    return;
                }
                else if (notifications[i] && notifications[i].stopwatch <= -1f)
                {
                    notifications[i].Init(itemDef, 1);
                    return;
                }
            }

            // Merging keeps one entry per part: three quick pickups of one part queued behind busy
            // cards become a single entry with amount 3.
            if (queue.Count > 0)
            {
                // The List<T> indexer returns a copy of a struct, so the entry is changed through
                // an array element and the list is rebuilt from the array.
                QueuedItem[] array = queue.ToArray();

                for (int i = 0; i < array.Length; i++)
                {
                    if(array[i].itemDef && array[i].itemDef == itemDef)
                    {
                        array[i].amount++;
                        queue = array.ToList();
                        return;
                    }
                }
            }

            queue.Add(new QueuedItem() { itemDef = itemDef, amount = 1});
        }
        /// <summary>
        /// Routes pickups the same way as the single-part overload, but an idle card gets the
        /// upgrade layout with both icons.
        /// </summary>
        public void QueueNotification(ItemDef itemDef, ItemDef oldItemDef)
        {
            for (int i = 0; i < notifications.Length; i++)
            {
                if (notifications[i] && notifications[i].stopwatch > 0f && notifications[i].itemDef == itemDef)
                {
                    notifications[i].RefreshAndAddStack();
                    return;
                }
                else if(notifications[i] && notifications[i].stopwatch <= -1f)
                {
                    notifications[i].Init(itemDef, oldItemDef);
                    return;
                }
            }

            if (queue.Count > 0)
            {
                QueuedItem[] array = queue.ToArray();

                for (int i = 0; i < array.Length; i++)
                {
                    if (array[i].itemDef && array[i].itemDef == itemDef)
                    {
                        array[i].amount++;
                        queue = array.ToList();
                        return;
                    }
                }
            }

            queue.Add(new QueuedItem() { itemDef = itemDef, oldItemDef = oldItemDef, amount = 1 });
        }

        private void InitNotifications()
        {
            // Three fixed slots. The first argument is where a card sits while shown and the
            // second is where it rests while hidden; for example, the first card slides from (300,
            // 270) to (200, 300).
            notifications = new MonsterPartNotification[]
            {
                CreateNotification(new Vector3(200, 300, 0), new Vector3(300, 270, 0)),
                CreateNotification(new Vector3(180, 180, 0), new Vector3(280, 150, 0)),
                CreateNotification(new Vector3(180, 420, 0), new Vector3(280, 290, 0)),
            };
        }
        private MonsterPartNotification CreateNotification(Vector3 startPos, Vector3 endPos)
        {
            GameObject popup = Instantiate(MonsterHunterAssets.mainAssetBundle.LoadAsset<GameObject>("ItemGetPopup"));
            popup.transform.parent = base.transform;
            // Scales each card by 1.5 relative to the handler's transform.
            popup.transform.localScale = Vector3.one * 1.5f;
            MonsterPartNotification notification = popup.AddComponent<MonsterPartNotification>();
            notification.activePosition = startPos;
            notification.inactivePosition = endPos;
            return notification;
        }
    }
}
