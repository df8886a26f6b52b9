/*
 * Drives one animated pop-up card that announces either a collected part or an upgrade from one
 * part to another. The handler fills the card through one of the two Init overloads, which also
 * set stopwatch. FixedUpdate then counts stopwatch down, sliding and fading the card in while it
 * is positive and back out once it is not. RefreshAndAddStack lets the handler raise the count on
 * a card that is still showing. Cards read and write the shared discoveredItems collection on the
 * survivor class, so the first pickup of a part shows its description and later pickups show a
 * running count.
 */
using MonsterHunter.Content.Survivors;
using MonsterHunter.Modules;
using R2API;
using RoR2;
using System;
using System.Collections.Concurrent;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;
using static RoR2.BodyModelSkinController;

namespace MonsterHunter.Content.Components.UI
{
    public class MonsterPartNotification : MonoBehaviour
    {
        public ItemDef itemDef;
        /// <summary>
        /// Count shown on the card. Init sets it, and RefreshAndAddStack raises it or re-reads it
        /// from PartCatalog.
        /// </summary>
        public int amount;

        public Vector3 inactivePosition;
        public Vector3 activePosition;

        /// <summary>
        /// Fraction per second used as the lerp factor. At a 0.02 s step and 0.5, the card covers
        /// 1% of the remaining distance each tick, so it eases in rather than snapping.
        /// </summary>
        public float smoothSpeed = 0.5f;
        /// <summary>
        /// Alpha change per second. At 12, the card goes from transparent to opaque in about 0.08
        /// s.
        /// </summary>
        public float fadeSpeed = 12.0f;

        /// <summary>
        /// Seconds the card stays shown. It keeps falling below zero after the card hides, and the
        /// handler reads how far negative it is to decide when the slot is free. It starts at 0, so
        /// a fresh card already counts as idle.
        /// </summary>
        public float stopwatch = 0f;
        private float alpha = 0f;

        private Image itemIcon;
        private Image secondaryIcon;
        private TextMeshProUGUI nameText;
        private TextMeshProUGUI descText;
        private TextMeshProUGUI amountText;

        private GameObject newIcon;
        private GameObject descriptionBox;
        private GameObject amountBox;

        private CanvasGroup canvasGroup;

        private void Awake()
        {
            // Each of these paths must exist in the popup prefab, because Find returns null for a
            // missing child and the .gameObject access would then throw.
            itemIcon = transform.Find("Icon").gameObject.GetComponent<Image>();
            secondaryIcon = transform.Find("SecondaryIcon").gameObject.GetComponent<Image>();
            nameText = transform.Find("TitleBar/Title").gameObject.GetComponent<TextMeshProUGUI>();
            descText = transform.Find("DescriptionBox/Description").gameObject.GetComponent<TextMeshProUGUI>();
            amountText = transform.Find("AmountBox/Amount").gameObject.GetComponent<TextMeshProUGUI>();
            newIcon = transform.Find("NewOverlay").gameObject;
            descriptionBox = transform.Find("DescriptionBox").gameObject;
            amountBox = transform.Find("AmountBox").gameObject;
            canvasGroup = GetComponent<CanvasGroup>();

            nameText.font = MonsterHunterAssets.hgFont;
            descText.font = MonsterHunterAssets.hgFont;
            amountText.font = MonsterHunterAssets.hgFont;
        }

        private void Start()
        {
            // Starts at the hidden position, so the first showing slides in from there.
            transform.localPosition = inactivePosition;
        }
        private void FixedUpdate()
        {
            // Decremented every tick with no floor, so how far below zero it sits measures how
            // long the card has been hidden.
            stopwatch -= Time.fixedDeltaTime;
            if (stopwatch > 0f)
            {
                alpha = Mathf.Clamp01(alpha + fadeSpeed * Time.fixedDeltaTime);
                canvasGroup.alpha = alpha;

                // Lerping with t = fixedDeltaTime * smoothSpeed gives an exponential ease that
                // slows as the card nears the shown position.
                transform.localPosition = Vector3.Lerp(transform.localPosition, activePosition, Time.fixedDeltaTime * smoothSpeed);
            }
            else
            {
                alpha = Mathf.Clamp01(alpha - fadeSpeed * Time.fixedDeltaTime);
                canvasGroup.alpha = alpha;

                // Slides back at half the showing speed, so leaving takes about twice as long as
                // arriving.
                transform.localPosition = Vector3.Lerp(transform.localPosition, inactivePosition, Time.fixedDeltaTime * smoothSpeed * 0.5f);
            }
        }
        /// <summary>
        /// Called by the handler when the same part is picked up while this card is still shown.
        /// The local increment only stands when there is no local body; otherwise the count is
        /// replaced by the part total from PartCatalog. The card is then held for at least 3 more
        /// seconds: a stopwatch of 1.2 becomes 3, while one of 4 stays 4.
        /// </summary>
        public void RefreshAndAddStack()
        {
            amount += 1;

            if (Helpers.getLocalUserBody)
            {
                Inventory inventory = Helpers.getLocalUserBody.master.inventory;
                amount = PartCatalog.GetPartAmount(PartCatalog.FindPartIndexFromItemDef(itemDef));
            }

            amountText.text = amount.ToString();

            if (stopwatch <= 3f)
                stopwatch = 3f;
        }
        private void ShowCustomInteraction()
        {

        }
        /// <summary>
        /// Prefers the sprite already on the ItemDef, then loads the addressable reference
        /// synchronously, blocking until it finishes. Returns null when neither is set, which
        /// leaves the Image without a sprite.
        /// </summary>
        private Sprite GetSprite(ItemDef itemDef)
        {
            if (itemDef.pickupIconSprite)
                return itemDef.pickupIconSprite;
            else if (itemDef.pickupIconSpriteReference.RuntimeKeyIsValid())
                return itemDef.pickupIconSpriteReference.LoadAssetAsync().WaitForCompletion();
            else
                return null;
        }

        /// <summary>
        /// Fills the card for an upgrade from oldItemDef to itemDef, showing both icons. itemDef is
        /// stored before the null checks, so a call with a null oldItemDef still records the new
        /// part but keeps the earlier stopwatch, and the card is not refilled.
        /// </summary>
        public void Init(ItemDef itemDef, ItemDef oldItemDef)
        {
            this.itemDef = itemDef;

            if (!this.itemDef)
                return;

            if (!oldItemDef)
                return;

            nameText.text = Language.GetStringFormatted(this.itemDef.nameToken);
            descText.text = Language.GetStringFormatted(this.itemDef.descriptionToken);

            itemIcon.sprite = GetSprite(this.itemDef);
            secondaryIcon.sprite = GetSprite(oldItemDef);
            secondaryIcon.gameObject.SetActive(true);
            // Upgrade cards never show the NEW overlay, unlike a first pickup in the other
            // overload.
            newIcon.SetActive(false);
            string soundName = "sfx_hunk_get_common";
            // Picks the title colour by tier. The two numeric tier values get the void colour like
            // VoidBoss.
            switch (this.itemDef.tier)
            {
                case ItemTier.Tier1:
                    nameText.color = Helpers.whiteItemColor;
                    break;
                case ItemTier.Tier2:
                    nameText.color = Helpers.greenItemColor;
                    break;
                case ItemTier.Tier3:
                    nameText.color = Helpers.redItemColor;
                    soundName = "sfx_hunk_get_rare";
                    break;
                case ItemTier.Boss:
                    nameText.color = Helpers.yellowItemColor;
                    soundName = "sfx_hunk_get_rare";
                    break;
                case ItemTier.Lunar:
                    nameText.color = Helpers.lunarItemColor;
                    break;
                case ItemTier.VoidTier1:
                    nameText.color = Helpers.voidItemColor;
                    break;
                case ItemTier.VoidTier2:
                    nameText.color = Helpers.voidItemColor;
                    break;
                case ItemTier.VoidTier3:
                    nameText.color = Helpers.voidItemColor;
                    soundName = "sfx_hunk_get_rare";
                    break;
                case ItemTier.VoidBoss:
                    nameText.color = Helpers.voidItemColor;
                    soundName = "sfx_hunk_get_rare";
                    break;
                case (ItemTier)13:
                    nameText.color = Helpers.voidItemColor;
                    soundName = "sfx_hunk_get_rare";
                    break;
                case (ItemTier)11:
                    nameText.color = Helpers.voidItemColor;
                    soundName = "sfx_hunk_get_rare";
                    break;
                case ItemTier.AssignedAtRuntime:
                    nameText.color = Helpers.redItemColor;
                    soundName = "sfx_hunk_get_rare";
                    break;
                default:
                    nameText.color = Helpers.whiteItemColor;
                    break;
            }
            RoR2.Util.PlaySound(soundName, base.gameObject);
            // Marks the new part as seen, so a later plain pickup of it shows a count instead of
            // the description.
            MonsterHunter.Content.Survivors.MonsterHunter.discoveredItems.Add(this.itemDef);
            // Replaces the description set above, so the card ends up showing the pickup text.
            descText.text = Language.GetStringFormatted(this.itemDef.pickupToken);
            // Upgrade cards stay up for 5 s with the description box visible, the same as a first
            // pickup.
            stopwatch = 5f;
            amountBox.SetActive(false);
            descriptionBox.SetActive(true);
        }
        /// <summary>
        /// Fills the card for a plain pickup of amount parts and plays the chosen tier sound at the
        /// card's GameObject.
        /// </summary>
        public void Init(ItemDef itemDef, int amount)
        {
            this.itemDef = itemDef;
            this.amount = amount;

            if (!this.itemDef)
                return;

            nameText.text = Language.GetString(this.itemDef.nameToken);

            itemIcon.sprite = GetSprite(this.itemDef);
            secondaryIcon.gameObject.SetActive(false);
            string soundName = "sfx_hunk_get_common";

            switch (this.itemDef.tier)
            {
                case ItemTier.Tier1:
                    nameText.color = Helpers.whiteItemColor;
                    break;
                case ItemTier.Tier2:
                    nameText.color = Helpers.greenItemColor;
                    // Only this overload gives green-tier parts a sound of their own.
                    soundName = "sfx_hunk2_ammo_get";
                    break;
                case ItemTier.Tier3:
                    nameText.color = Helpers.redItemColor;
                    soundName = "sfx_hunk_get_rare";
                    break;
                case ItemTier.Boss:
                    nameText.color = Helpers.yellowItemColor;
                    soundName = "sfx_hunk_get_rare";
                    break;
                case ItemTier.Lunar:
                    nameText.color = Helpers.lunarItemColor;
                    break;
                case ItemTier.VoidTier1:
                    nameText.color = Helpers.voidItemColor;
                    break;
                case ItemTier.VoidTier2:
                    nameText.color = Helpers.voidItemColor;
                    break;
                case ItemTier.VoidTier3:
                    nameText.color = Helpers.voidItemColor;
                    soundName = "sfx_hunk_get_rare";
                    break;
                case ItemTier.VoidBoss:
                    nameText.color = Helpers.voidItemColor;
                    soundName = "sfx_hunk_get_rare";
                    break;
                case (ItemTier)13:
                    nameText.color = Helpers.voidItemColor;
                    soundName = "sfx_hunk_get_rare";
                    break;
                case (ItemTier)11:
                    nameText.color = Helpers.voidItemColor;
                    soundName = "sfx_hunk_get_rare";
                    break;
                case ItemTier.AssignedAtRuntime:
                    nameText.color = Helpers.redItemColor;
                    soundName = "sfx_hunk_get_rare";
                    break;
                default:
                    nameText.color = Helpers.whiteItemColor;
                    break;
            }
            RoR2.Util.PlaySound(soundName, base.gameObject);
            // A part seen before shows its count for 3 s. An unseen part is recorded and shows its
            // pickup text with the NEW overlay for 5 s, so first sightings stay up longer.
            if (MonsterHunter.Content.Survivors.MonsterHunter.discoveredItems.Contains(this.itemDef))
            {
                if (Helpers.getLocalUserBody)
                {
                    Inventory inventory = Helpers.getLocalUserBody.master.inventory;
                    // When a local body exists, the part total from PartCatalog takes the place of
                    // the amount passed in.
                    this.amount = PartCatalog.GetPartAmount(PartCatalog.FindPartIndexFromItemDef(this.itemDef));
                }

                amountText.text = this.amount.ToString();
                stopwatch = 3f;

                newIcon.SetActive(false);
                amountBox.SetActive(true);
                descriptionBox.SetActive(false);
            }
            else
            {
                MonsterHunter.Content.Survivors.MonsterHunter.discoveredItems.Add(this.itemDef);
                descText.text = Language.GetString(this.itemDef.pickupToken);
                stopwatch = 5f;

                newIcon.SetActive(true);
                amountBox.SetActive(false);
                descriptionBox.SetActive(true);
            }
        }
    }
}
