/*
 * Builds a fixed, ordered registry of monster part classes tagged with RegisterPartAttribute, and
 * routes lookups, drop rolls and profile grants through it. Initalize runs at startup. It collects
 * the tagged classes, drops invalid ones and sorts the rest by identifier so each gets a stable
 * PartIndex. It then creates one instance per class and fills lookup maps keyed by type,
 * identifier, ItemDef and index. InitializationSoGoodWeDoItASecondTime must run afterwards, once
 * body names can be resolved to BodyIndex values, to build a weighted drop table per body;
 * RollPartIndexFromBody draws from those tables, while AttemptGrantPart and GetPartAmount hand off
 * to the stored part instance. All state is static and shared across the session.
 */
using BepInEx;
using HG.Reflection;
using MonsterHunter.Content.MonsterParts;
using R2API;
using RoR2;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;

namespace MonsterHunter.Modules
{
    /// <summary>
    /// Marks a class for registration. As a SearchableAttribute, every use of it is gathered by
    /// SearchableAttribute.GetInstances in Initalize, with target holding the tagged class. Only
    /// one is allowed per class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class RegisterPartAttribute : SearchableAttribute
    {
        /// <summary>
        /// Must be non-blank and unique across all parts: Initalize rejects blank values and uses
        /// this as a dictionary key. It also sets the sort order that decides each PartIndex.
        /// </summary>
        [CompilableComment("unique identifier for part type. should be the same as the class name also")] public string identifier { get; private set; }
        /// <summary>
        /// Is relative within one body's drop table, and zero or negative values are rejected. For
        /// example, a body with parts weighted 1 and 3 gives them about 25% and 75% of rolls.
        /// </summary>
        [CompilableComment("relative drop weight for this part type")] public float weight { get; private set; }
        /// <summary>
        /// May be blank, in which case the part is registered but tied to no body, so
        /// RollPartIndexFromBody never returns it. Otherwise the name is resolved through
        /// BodyCatalog.FindBodyIndex in the second init pass.
        /// </summary>
        [CompilableComment("name of the body to associate this part with")] public string bodyName { get; private set; }

        public RegisterPartAttribute(string identifier, float weight, string bodyName)
        {
            this.identifier = identifier;
            this.weight = weight;
            this.bodyName = bodyName;
        }
    }

    public static class PartCatalog
    {
        /// <summary>
        /// Read-only record of one accepted registration, stored at position partIndex in
        /// _registeredParts and copied out by GetRegisteredParts.
        /// </summary>
        public readonly struct RegisteredPart
        {
            public readonly PartIndex partIndex;
            public readonly string identifier;
            public readonly string bodyName;
            public readonly float weight;
            public readonly Type partType;

            internal RegisteredPart(PartIndex partIndex, Type partType, string identifier, string bodyName, float weight)
            {
                this.partIndex = partIndex;
                this.identifier = identifier;
                this.bodyName = bodyName;
                this.weight = weight;

                this.partType = partType;
            }
        }

        #region Init
        /// <summary>
        /// Holds one slot per accepted part, indexed by (int)PartIndex, and is resized once by
        /// Initalize to the accepted count.
        /// </summary>
        private static RegisteredPart[] _registeredParts = Array.Empty<RegisteredPart>();

        /// <summary>
        /// Holds one instance per part class, created in Initalize; grant and count calls go
        /// through that instance's AddPart and GetNumbedOfOwnedPart.
        /// </summary>
        internal static readonly Dictionary<Type, BaseMonsterPart> _partInstances = new Dictionary<Type, BaseMonsterPart>();
        private static Dictionary<Type, PartIndex> _typeToPartIndex = new Dictionary<Type, PartIndex>();
        private static Dictionary<PartIndex, Type> _partIndexToType = new Dictionary<PartIndex, Type>();

        private static Dictionary<string, PartIndex> _identifierToPartIndex = new Dictionary<string, PartIndex>();

        /// <summary>
        /// Filled only for parts whose GetItemDef returned non-null, and the two maps mirror each
        /// other.
        /// </summary>
        private static Dictionary<PartIndex, ItemDef> _partIndexToItemDef = new Dictionary<PartIndex, ItemDef>();
        private static Dictionary<ItemDef, PartIndex> _itemDefToPartIndex = new Dictionary<ItemDef, PartIndex>();
        private static Dictionary<PartIndex, string> _partIndexToBodyName = new Dictionary<PartIndex, string>();
        private static Dictionary<PartIndex, float> _partIndexToWeight = new Dictionary<PartIndex, float>();

        /// <summary>
        /// Holds the BodyIndex values that resolved from part body names; each appears once and
        /// gets its own WeightedSelection.
        /// </summary>
        private static List<BodyIndex> _bodiesWithAssociatedParst = new List<BodyIndex>();
        /// <summary>
        /// Holds the distinct body names gathered in Initalize, kept as strings until BodyCatalog
        /// can resolve them in the second pass.
        /// </summary>
        private static List<string> _bodyNamesToTryWeLiveInHell = new List<string>();

        public static List<ItemDef> _partItemDefs = new List<ItemDef>();

        /// <summary>
        /// Each per-name list is later shared by reference with _bodyIndexToPartIndices, not
        /// copied.
        /// </summary>
        private static Dictionary<string, List<PartIndex>> _bodyNamesToPartIndicies = new Dictionary<string, List<PartIndex>>();
        private static Dictionary<BodyIndex, List<PartIndex>> _bodyIndexToPartIndices = new Dictionary<BodyIndex, List<PartIndex>>();
        private static Dictionary<BodyIndex, WeightedSelection<PartIndex>> _bodyIndexToPartSelection = new Dictionary<BodyIndex, WeightedSelection<PartIndex>>();

        public static int registeredPartCount => _registeredParts.Length;

        [InitDuringStartupPhase]
        public static void Initalize()
        {
            Debug.Log("MonsterHunter.PartCatalog.Initialize : Initializing monster parts");

            List<RegisterPartAttribute> validPartRegistrationAttributes = new List<RegisterPartAttribute>();
            // Fills the list with every RegisterPartAttribute found, valid or not; the checks
            // below filter it.
            SearchableAttribute.GetInstances(validPartRegistrationAttributes);
            Debug.Log("MonsterHunter.PartCatalog.Initialize : Initial scan found " + validPartRegistrationAttributes.Count + " parts to attempt to register..");
            // early exits
            List<RegisterPartAttribute> actualToInitialzeList = new List<RegisterPartAttribute>();
            Type basePartType = typeof(BaseMonsterPart);
            foreach (var registrationAttribute in validPartRegistrationAttributes)
            {
                Type partType = (Type)registrationAttribute.target;
                // Abstract classes can't be created by Activator.CreateInstance, so they are
                // skipped here.
                if (partType.IsAbstract)
                {
                    Debug.LogWarning("MonsterHunter.PartCatalog.Initialize : " + partType.FullName + " is Abstract and can't be registered");
                    continue;
                }
                // Each of the three checks logs a warning and skips the class, so only classes
                // passing all of them reach the sorted list.
                if (!partType.IsSubclassOf(basePartType))
                {
                    Debug.LogWarning("MonsterHunter.PartCatalog.Initialize : " + partType.FullName + " does not derive from BaseMonsterPart and will not be registered");
                }
                else if (string.IsNullOrWhiteSpace(registrationAttribute.identifier))
                {
                    Debug.LogWarning("MonsterHunter.PartCatalog.Initialize : " + partType.FullName + " has null/whitespace identifier and will not be registered");
                }
                else if (registrationAttribute.weight <= 0)
                {
                    Debug.LogWarning("MonsterHunter.PartCatalog.Initialize : " + partType.FullName + " has a weight of 0 or less and will not be registered");
                }
                else
                {
                    actualToInitialzeList.Add(registrationAttribute);
                }
            }

            // sort the list for consistency across mod load order and versions(?)
            actualToInitialzeList.Sort((RegisterPartAttribute a, RegisterPartAttribute b) =>
            {
                // Ordinal order makes the index assignment independent of scan order. For example,
                // "Claw", "Fang" and "claw" get indices 0, 1 and 2, because uppercase letters sort
                // before lowercase.
                return string.CompareOrdinal(a.identifier, b.identifier);
            });

            // prep array
            Array.Resize(ref _registeredParts, actualToInitialzeList.Count);

            // for the rest of init i need to include the enum for the true index so yeah
            for (PartIndex i = 0; (int)i < actualToInitialzeList.Count; i++)
            {
                // The index counts up from 0, so each part's PartIndex equals its position in the
                // sorted list and in _registeredParts.
                var registrationAttribute = actualToInitialzeList[(int)i];
                Type partType = (Type)registrationAttribute.target;

                // Add throws on a repeated key, so identifiers must be unique. These maps are
                // filled before the ItemDef check, so a part lacking an ItemDef can still be found
                // by identifier and type.
                _identifierToPartIndex.Add(registrationAttribute.identifier, i);
                _typeToPartIndex.Add(partType, i);
                _partIndexToType.Add(i, partType);

                // Passing true allows a non-public parameterless constructor; the class needs a
                // parameterless constructor of some visibility or this throws.
                var partInstance = (BaseMonsterPart)Activator.CreateInstance(partType, true);
                _partInstances.Add(partType, partInstance);

                // c#? polymorphism? in MY code? i can't imagine!!
                partInstance.Initialize();

                // Initialize runs first because the ItemDef is read from the instance right after
                // it. A null result logs an error, and the continue skips body linking, the weight
                // and the RegisteredPart slot for this index.
                var itemDef = partInstance.GetItemDef();
                if (itemDef != null)
                {
                    _partIndexToItemDef.Add(i, itemDef);
                    _itemDefToPartIndex.Add(itemDef, i);
                    _partItemDefs.Add(itemDef);
                }
                else
                {
                    Debug.LogError("MonsterHunter.PartCatalog.Initialize : Failed to find ItemDef associated wtih " + partType.FullName + "!!");
                    continue;
                }


                // A blank body name skips only the body tables; the part still gets a weight and a
                // RegisteredPart entry.
                if (!registrationAttribute.bodyName.IsNullOrWhiteSpace())
                {
                    _partIndexToBodyName.Add(i, registrationAttribute.bodyName);
                    if (!_bodyNamesToTryWeLiveInHell.Contains(registrationAttribute.bodyName))
                    {
                        _bodyNamesToTryWeLiveInHell.Add(registrationAttribute.bodyName);
                    }

                    // Groups indices by body name, so two parts naming the same body land in one
                    // list and compete in one drop table.
                    if (!_bodyNamesToPartIndicies.TryGetValue(registrationAttribute.bodyName, out List<PartIndex> list))
                    {
                        list = new List<PartIndex>();
                        _bodyNamesToPartIndicies.Add(registrationAttribute.bodyName, list);
                    }
                    list.Add(i);
                         
                }

                // Recorded for every part that has an ItemDef, which lets the second pass find a
                // weight for each index in a body's list.
                _partIndexToWeight.Add(i, registrationAttribute.weight);

                var part = new RegisteredPart(i, partType, registrationAttribute.identifier, registrationAttribute.bodyName, registrationAttribute.weight);
                _registeredParts[(int)i] = part;
            }

            Debug.Log("MonsterHunter.PartCatalog.Initialize : Initialized a total of " + _registeredParts.Length + " parts!");
        }

        /// <summary>
        /// Second init pass: it turns stored body names into BodyIndex values and builds one
        /// WeightedSelection per body. It reads only what Initalize stored, so it must come after
        /// it. Because it fills dictionaries with Add, a second call throws on keys already
        /// present.
        /// </summary>
        public static void InitializationSoGoodWeDoItASecondTime()
        {
            Debug.Log("MonsterHunter.PartCatalog.Initialize : Attempting to locate and assign parts to " + _bodyNamesToTryWeLiveInHell.Count + " bodies.");

            foreach (var bodyName in _bodyNamesToTryWeLiveInHell)
            {
                var bodyIndex = BodyCatalog.FindBodyIndex(bodyName);
                // An unresolved name is logged and skipped, so its parts stay registered but can
                // never drop.
                if (bodyIndex == BodyIndex.None) Debug.LogError("MonsterHunter.PartCatalog.Initialize : Failed to find BodyPrefab from string \"" + bodyName + "\"!!");
                else
                {
                    if (_bodyNamesToPartIndicies.TryGetValue(bodyName, out List<PartIndex> list))
                    {
                        _bodyIndexToPartIndices.Add(bodyIndex, list);
                    }
                    if (!_bodiesWithAssociatedParst.Contains(bodyIndex))
                    {
                        _bodiesWithAssociatedParst.Add(bodyIndex);
                    }
                }
            }

            foreach (var bodyIndex in _bodiesWithAssociatedParst)
            {
                Debug.Log("MonsterHunter.PartCatalog.Initialize : Creating WeightedSelection for " + BodyCatalog.GetBodyName(bodyIndex));
                // 8 is only the starting capacity of the choice list.
                var select = new WeightedSelection<PartIndex>(8);
                if (_bodyIndexToPartIndices.TryGetValue(bodyIndex, out var list))
                {
                    foreach (var partIndex in list)
                    {
                        // Every index in a body list also has a weight, since Initalize records
                        // both in the same iteration, so each table gets at least one choice.
                        if (_partIndexToWeight.TryGetValue(partIndex, out float weight))
                        {
                            select.AddChoice(partIndex, weight);
                        }
                    }
                }
                _bodyIndexToPartSelection.Add(bodyIndex, select);
            }
        }

        [ConCommand(commandName = "list_monsterparts", flags = ConVarFlags.None, helpText = "Lists all registered Monster Parts.")]
        private static void CC_ListParts(ConCommandArgs args)
        {
            List<RegisteredPart> registered = new List<RegisteredPart>();
            GetRegisteredParts(in registered);

            StringBuilder sb = new StringBuilder();
            foreach (var item in registered)
            {
                sb.AppendLine(string.Format("[{0}] {1}", (int)item.partIndex, item.identifier));
            }

            if (registered.Count == 0)
            {
                args.Log("No monster parts registered.");
                return;
            }
            else
            {
                foreach (var p in registered)
                {
                    Debug.Log(p.partIndex + " | " + p.identifier + " from " + p.bodyName + " @ weight of " + p.weight);
                }
            }
        }

        [ConCommand(commandName = "give_monsterpart", flags = ConVarFlags.None, helpText = "Gives a specific Monster Part.")]
        private static void CC_GivePart(ConCommandArgs args)
        {
            string partIdentifier = args.TryGetArgString(0);
            if (partIdentifier.IsNullOrWhiteSpace())
            {
                args.Log("\"give_monsterpart\" command requires a string identifier to give");
                return;
            }
            // An unknown identifier makes FindPartIndex log a warning and return PartIndex.None,
            // which leads to the console message below.
            var part = FindPartIndex(args[0].ToString());
            int? amount = args.TryGetArgInt(1);
            if (part != PartIndex.None)
            {
                if (amount.HasValue)
                {
                    AttemptGrantPart(part, LocalUserManager.GetFirstLocalUser().userProfile, amount.Value);
                }
                else
                {
                    AttemptGrantPart(part, LocalUserManager.GetFirstLocalUser().userProfile, 1);
                }
            }
            else
            {
                args.Log("Couldn't find part for id \"" + partIdentifier + "\"");
            }
        }
        #endregion

        /// <summary>
        /// These lookups never throw on a miss: each logs a warning and returns PartIndex.None or
        /// null, so callers must check the result.
        /// </summary>
        public static PartIndex FindPartIndex(Type type)
        {
            if (_typeToPartIndex.TryGetValue(type, out var result))
            {
                return result;
            }
            else
            {
                Debug.LogWarning("PartCatalog.FindPartIndex : Failed to find PartIndex for Type " + type.Name);
                return PartIndex.None;
            }
        }
        public static PartIndex FindPartIndex(string id)
        {
            if (_identifierToPartIndex.TryGetValue(id, out var result))
            {
                return result;
            }
            else
            {
                Debug.LogWarning("PartCatalog.FindPartIndex : Failed to find PartIndex for identifier \"" + id + "\"");
                return PartIndex.None;
            }
        }
        /// <summary>
        /// Returns null for PartIndex.None or for any part whose ItemDef was missing at init.
        /// </summary>
        public static ItemDef FindItemDefFromPartIndex(PartIndex i)
        {
            if (_partIndexToItemDef.TryGetValue(i, out var result))
            {
                return result;
            }
            else
            {
                Debug.LogWarning("PartCatalog.FindItemDefFromPartIndex : Failed to find ItemDef for PartIndex " + i);
                return null;
            }
        }
        /// <summary>
        /// Reverse of FindItemDefFromPartIndex, mapping an item back to its part.
        /// </summary>
        public static PartIndex FindPartIndexFromItemDef(ItemDef itemDef)
        {
            if (_itemDefToPartIndex.TryGetValue(itemDef, out var result))
            {
                return result;
            }
            else
            {
                Debug.LogWarning("PartCatalog.FindPartIndexFromItemDef : Failed to find PartIndex for ItemDef " + itemDef);
                return PartIndex.None;
            }
        }

        /// <summary>
        /// Draws from the body's WeightedSelection. Evaluate takes a value from 0 to 1 and picks
        /// the choice whose share of the total weight covers it; with weights 1 and 3, values below
        /// about 0.25 give the first part. Returns null when the body is None or has no parts,
        /// meaning no drop.
        /// </summary>
        public static PartIndex? RollPartIndexFromBody(BodyIndex bodyIndex)
        {
            if (bodyIndex == BodyIndex.None) return null;

            if (_bodyIndexToPartSelection.TryGetValue(bodyIndex, out var select))
            {
                return select.Evaluate(UnityEngine.Random.Range(0f, 1f));
            }
            return null;
        }

        #region Inventory Handling
        /// <summary>
        /// Looks up the part class for the index, then its stored instance, and lets that instance
        /// add amount to the profile, cast to uint; a negative amount adds none. A null profile or
        /// unknown index logs a warning and grants nothing.
        /// </summary>
        public static void AttemptGrantPart(PartIndex i, UserProfile profile, int amount = 1)
        {
            Debug.Log("PartCatalog.AttemptGrantPart : Attempgint to grant part " + FindItemDefFromPartIndex(i)?.name);
            if (profile is null)
            {
                Debug.LogWarning("PartCatalog.AttemptGrantPart : Profile was null!!");
                return;
            }
            if (_partIndexToType.TryGetValue(i, out Type partType))
            {
                if (_partInstances.TryGetValue(partType, out BaseMonsterPart part))
                {
                    part.AddPart(profile, (uint)Math.Max(amount, 0));
                }
                else
                {
                    Debug.LogWarning("PartCatalog.AttemptGrantPart : Failed to find part instance for type " + partType.Name);
                }
            }
            else
            {
                Debug.LogWarning("PartCatalog.AttemptGrantPart : Failed to find part type from index " + i);
            }
        }

        /// <summary>
        /// Shortcut that reads from the first local user's profile.
        /// </summary>
        public static int GetPartAmount(PartIndex i)
        {
            return GetPartAmount(i, LocalUserManager.GetFirstLocalUser().userProfile);
        }

        /// <summary>
        /// Follows the same lookup chain as AttemptGrantPart. It returns 0 for a null profile or
        /// unknown index as well as when none are owned, so a 0 doesn't tell these cases apart; the
        /// uint count is cast to int.
        /// </summary>
        public static int GetPartAmount(PartIndex i, UserProfile profile)
        {
            if (profile is null)
            {
                Debug.LogWarning("PartCatalog.GetPartAmount : Profile was null!!");
                return 0;
            }
            if (_partIndexToType.TryGetValue(i, out Type partType))
            {
                if (_partInstances.TryGetValue(partType, out BaseMonsterPart part))
                {
                    return (int)part.GetNumbedOfOwnedPart(profile);
                }
                else
                {
                    Debug.LogWarning("PartCatalog.GetPartAmount : Failed to find part instance for type " + partType.Name);
                    return 0;
                }
            }
            else
            {
                Debug.LogWarning("PartCatalog.GetPartAmount : Failed to find part type from index " + i);
                return 0;
            }
        }
        #endregion

        // it's not super bad i just dont like creating more lists that will never get used
        public static void GetRegisteredParts(in List<RegisteredPart> output)
        {
            // Clears the caller's list first, so it ends up holding exactly the registered parts
            // in index order. The in modifier only stops reassigning the reference; the list is
            // filled in place, letting a caller reuse one list across calls.
            output.Clear();
            for (int i = 0; i < registeredPartCount; i++)
            {
                // A part whose ItemDef was missing left its slot empty.
                if (_registeredParts[i].partType != null) output.Add(_registeredParts[i]);
            }
        }
    }
}
