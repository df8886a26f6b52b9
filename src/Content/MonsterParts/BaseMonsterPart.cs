/*
 * Counts how many of one monster part each player profile owns, and keeps that count through save,
 * load and profile copies. Counts live in a ConditionalWeakTable keyed by profile, so an entry
 * lasts only as long as its profile, and a missing entry reads as 0. Initialize builds a hidden
 * boss-tier ItemDef and hooks RoR2's XML conversion and both copy methods. Each part adds its own
 * hooks, and they touch only that part's table and its xmlKey element.
 */
using System;
using System.Runtime.CompilerServices;
using MonsterHunter.Content.Survivors;
using MonsterHunter.Modules;
using RoR2;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace MonsterHunter.Content.MonsterParts
{
    public abstract partial class BaseMonsterPart
    {
        public BaseMonsterPart()
        {
            // GetType returns the concrete subclass even inside the base constructor, so each part
            // finds its own catalog index.
            partIndex = PartCatalog.FindPartIndex(GetType());
        }
        public abstract string xmlKey { get; }
        public abstract Color32 partColor { get; }
        public abstract string partName { get; }
        public abstract string partDesc { get; }
        public abstract Sprite partIcon { get; }
        public PartIndex partIndex { get; private set; }
        public ItemDef itemDef { get; private set; }

        private sealed class PartAmount
        {
            public uint ownedParts;
        }

        private readonly ConditionalWeakTable<UserProfile, PartAmount> partTrackers = new ConditionalWeakTable<UserProfile, PartAmount>();

        public virtual void Initialize()
        {
            itemDef = CreateItemDef();
            CreateHUDElement();
            // Calling Initialize a second time would add a second set of these hooks.
            On.RoR2.XmlUtility.FromXml += XmlUtility_FromXml;
            On.RoR2.XmlUtility.ToXml += XmlUtility_ToXml;
            On.RoR2.SaveSystem.Copy += SaveSystem_Copy;
            On.RoR2.UserProfile.Copy += UserProfile_Copy;
        }

        private void UserProfile_Copy(On.RoR2.UserProfile.orig_Copy orig, UserProfile src, UserProfile dest)
        {
            // Read before the original copy runs and then stored on dest, so dest ends with src's
            // count whatever it held before.
            uint srcOwnedAmount = GetNumbedOfOwnedPart(src);
            orig(src, dest);
            partTrackers.GetOrCreateValue(dest).ownedParts = srcOwnedAmount;
        }

        private void SaveSystem_Copy(On.RoR2.SaveSystem.orig_Copy orig, UserProfile src, UserProfile dest)
        {
            orig(src, dest);
            partTrackers.GetOrCreateValue(dest).ownedParts = GetNumbedOfOwnedPart(src);
        }

        private System.Xml.Linq.XDocument XmlUtility_ToXml(On.RoR2.XmlUtility.orig_ToXml orig, UserProfile userProfile)
        {
            var doc = orig(userProfile);
            PartAmount partAmount;
            var owned = partTrackers.TryGetValue(userProfile, out partAmount) ? partAmount.ownedParts : default;
            doc?.Root?.SetElementValue(xmlKey, owned);
            return doc;
        }

        private UserProfile XmlUtility_FromXml(On.RoR2.XmlUtility.orig_FromXml orig, System.Xml.Linq.XDocument doc)
        {
            var profile = orig(doc);
            if (profile != null)
            {
                // A missing element, empty text, or a value outside the uint range such as "-1"
                // fails to parse and loads as 0.
                uint.TryParse(doc?.Root?.Element(xmlKey)?.Value, out uint ownedParts);
                partTrackers.GetOrCreateValue(profile).ownedParts = ownedParts;
            }
            return profile;
        }

        public virtual ItemDef CreateItemDef()
        {
            var itemDef = ScriptableObject.CreateInstance<ItemDef>();
            itemDef.name = GetType().Name;
            itemDef.nameToken = partName;
            itemDef.descriptionToken = partDesc;
            itemDef.pickupToken = partDesc;
            itemDef._itemTierDef = Addressables.LoadAssetAsync<ItemTierDef>("RoR2/Base/Common/BossTierDef.asset").WaitForCompletion();
            itemDef.pickupIconSprite = partIcon;
            itemDef.hidden = true;
            Survivors.MonsterHunter.logbookBlacklist.Add(itemDef);
            return itemDef;
        }
        
        public uint GetNumbedOfOwnedPart(UserProfile profile)
        {
            // A null profile, or one with no entry, returns 0.
            return profile != null && partTrackers.TryGetValue(profile, out var amount) ? amount.ownedParts : 0;
        }

        public void SetAmount(UserProfile profile, uint amount)
        {
            // profile must not be null, because ConditionalWeakTable rejects a null key.
            partTrackers.GetOrCreateValue(profile).ownedParts = amount;
            profile.RequestEventualSave();

            // Besides the eventual save, an immediate save runs only when the profile can save and
            // a save system exists.
            if (profile.canSave)
                if (PlatformSystems.saveSystem != null)
                    PlatformSystems.saveSystem.Save(profile, false);
        }
        
        public void AddPart(UserProfile profile, uint amount = 1)
        {
            // Summed as ulong and then capped: owning 4294967290 and adding 10 gives 4294967300,
            // which is stored as 4294967295.
            var totalAmount = GetNumbedOfOwnedPart(profile) + (ulong) amount;
            var cappedAmount = (uint) Math.Min(totalAmount, uint.MaxValue);
            SetAmount(profile, cappedAmount);
        }

        public bool TrySpend(UserProfile profile, uint amount)
        {
            var remainingAmount = GetNumbedOfOwnedPart(profile);

            // Owning 3 and spending 5 returns false and changes nothing; spending 3 leaves 0, and
            // spending 0 always succeeds.
            if (remainingAmount < amount)
                return false;

            SetAmount(profile, remainingAmount - amount);
            return true;
        }

        public ItemDef GetItemDef()
        {
            return itemDef;
        }
    }
}
