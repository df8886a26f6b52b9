// Stand-in for the game's combat, effect, item and catalog types (RoR2), which can't be had here.
// An overlap attack hits the hurt boxes of the scene that lie inside its hit boxes (positions and
// scale only), its force pushing away from the attacker, a blast those within its radius; damage goes
// through HealthComponent.TakeDamage to the victim's and attacker's receivers, and a body that
// dies enters its death state; dots tick on their victim. A user profile is an XML document with
// a plain root. Effects and overlays are recorded but never shown, and the catalogs hold what is
// registered with them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

namespace RoR2
{
    [Flags] public enum DamageType : ulong { Generic = 0, NonLethal = 1, BypassArmor = 2, Stun1s = 4, IgniteOnHit = 8, BonusToLowHealth = 16, SuperBleedOnCrit = 32, BypassBlock = 64 }
    public enum DamageSource { NoneSpecified, Primary, Secondary, Utility, Special }
    public struct DamageTypeCombo
    {
        public DamageType damageType;
        public DamageSource damageSource;
        public static DamageTypeCombo Generic => new DamageTypeCombo();
        public static DamageTypeCombo GenericPrimary => new DamageTypeCombo { damageSource = DamageSource.Primary };
        public static DamageTypeCombo GenericSecondary => new DamageTypeCombo { damageSource = DamageSource.Secondary };
        public static DamageTypeCombo GenericUtility => new DamageTypeCombo { damageSource = DamageSource.Utility };
        public static DamageTypeCombo GenericSpecial => new DamageTypeCombo { damageSource = DamageSource.Special };
        public static implicit operator DamageTypeCombo(DamageType type) => new DamageTypeCombo { damageType = type };
        public static DamageTypeCombo operator |(DamageTypeCombo combo, DamageType type) { combo.damageType |= type; return combo; }
    }
    [Flags] public enum PhysForceFlags { None = 0, Upsmash = 1, PullToForce = 2, OrientToForce = 4, Upward = 8, Global = 16 }
    public static class PhysForceInfo { public static readonly float[] simplifiedMassEffectiveMass = { 100f, 300f, 1000f }; }
    public enum AttackerFiltering { Default, AlwaysHit, NeverHitSelf, AlwaysHitSelf }
    public enum ItemTier { Tier1, Tier2, Tier3, Lunar, Boss, NoTier, VoidTier1, VoidTier2, VoidTier3, VoidBoss, AssignedAtRuntime }
    public enum EffectIndex { Invalid = -1 }
    public struct LayerIndex
    {
        public int intVal;
        public static LayerIndex defaultLayer => new LayerIndex { intVal = 0 };
        public static LayerIndex ragdoll => new LayerIndex { intVal = 10 };
        public static LayerIndex fakeActor => new LayerIndex { intVal = 13 };
    }
    public struct QosChannelIndex
    {
        public int intVal;
        public static QosChannelIndex defaultReliable => new QosChannelIndex { intVal = 0 };
    }
    /// <summary>
    /// Hashes with string.GetHashCode, unlike the game, which hashes parameter names with
    /// Animator.StringToHash, so this value need not match an animator's parameter ID.
    /// </summary>
    public static class AnimationParameters { public static readonly int aimWeight = "aimWeight".GetHashCode(); }
    public struct ProcChainMask { }
    public class BulletAttack { }

    public class HitBoxGroup : MonoBehaviour { public string groupName; public HitBox[] hitBoxes = new HitBox[0]; }
    /// <summary>A box of its transform's lossy scale around its position.</summary>
    public class HitBox : MonoBehaviour
    {
        internal bool Contains(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (point - transform.position), half = transform.lossyScale * 0.5f;
            return Mathf.Abs(local.x) <= half.x && Mathf.Abs(local.y) <= half.y && Mathf.Abs(local.z) <= half.z;
        }
    }

    public class HurtBox : MonoBehaviour
    {
        public HealthComponent healthComponent;
        internal static IEnumerable<HurtBox> Targets(TeamIndex attackerTeam) => UnityEngine.Object.FindObjectsOfType<HurtBox>()
            .Where(h => h.healthComponent && h.healthComponent.alive && TeamComponent.GetObjectTeam(h.healthComponent.gameObject) != attackerTeam);
    }

    public static class GlobalEventManager
    {
        public static event Action<DamageReport> onServerDamageDealt;
        public static event Action<DamageReport> onCharacterDeathGlobal;
        internal static void DamageDealt(DamageReport report) => onServerDamageDealt?.Invoke(report);
        internal static void Death(DamageReport report) => onCharacterDeathGlobal?.Invoke(report);
    }

    /// <summary>Sets the body's death state on its machine when it dies, and idles the other machines it names.</summary>
    public class CharacterDeathBehavior : MonoBehaviour
    {
        public EntityStateMachine deathStateMachine;
        public EntityStates.SerializableEntityStateType deathState;
        public EntityStateMachine[] idleStateMachine = new EntityStateMachine[0];
        public void OnDeath()
        {
            if (deathStateMachine) deathStateMachine.SetNextState((EntityStates.EntityState)Activator.CreateInstance(deathState.stateType));
            foreach (EntityStateMachine machine in idleStateMachine) if (machine) machine.SetNextState(new EntityStates.Idle());
        }
    }

    public class HealthComponent : MonoBehaviour
    {
        public float health = 100f;
        public float fullHealth = 100f;
        /// <summary>
        /// Equals full health alone, unlike the game, where the combined value also adds the full
        /// shield.
        /// </summary>
        public float fullCombinedHealth => fullHealth;
        public float healthFraction => fullHealth > 0f ? health / fullHealth : 0f;
        public bool alive => health > 0f;
        public CharacterBody body => GetComponent<CharacterBody>();

        /// <summary>Hands the hit to the victim's incoming-damage receivers, takes the damage unless rejected (putting the victim in danger and both in combat), then reports it to the attacker's receivers; at 0 health the body dies.</summary>
        public void TakeDamage(DamageInfo damageInfo)
        {
            if (!alive) return;
            foreach (IOnIncomingDamageServerReceiver receiver in GetComponents<IOnIncomingDamageServerReceiver>()) receiver.OnIncomingDamageServer(damageInfo);
            if (damageInfo.rejected) return;
            // Subtracts the damage exactly as given. Crit, armor, block and force in the
            // DamageInfo have no effect here. The game's TakeDamage raises crits by the attacker's
            // crit multiplier, reduces damage by armor and applies the force.
            health = Mathf.Max(0f, health - damageInfo.damage);
            if (body) body.outOfCombatStopwatch = body.outOfDangerStopwatch = 0f;
            CharacterBody attackerBody = damageInfo.attacker ? damageInfo.attacker.GetComponent<CharacterBody>() : null;
            if (attackerBody) attackerBody.outOfCombatStopwatch = 0f;
            var report = new DamageReport { damageInfo = damageInfo, attacker = damageInfo.attacker, victim = this, victimBody = body, damageDealt = damageInfo.damage };
            if ((damageInfo.damageType.damageType & DamageType.Stun1s) != 0 && alive) GetComponent<SetStateOnHurt>()?.SetStun(1f);
            if (damageInfo.attacker)
                foreach (IOnDamageDealtServerReceiver receiver in damageInfo.attacker.GetComponents<IOnDamageDealtServerReceiver>()) receiver.OnDamageDealtServer(report);
            GlobalEventManager.DamageDealt(report);
            if (!alive)
            {
                GetComponent<CharacterDeathBehavior>()?.OnDeath();
                GlobalEventManager.Death(report);
            }
        }

        public float Heal(float amount, ProcChainMask procChainMask, bool nonRegen = true)
        {
            // Adds the plain amount, capped at full health, and leaves the proc chain mask and
            // regen flag unused. The game's Heal also scales healing by the body's items and
            // returns 0 for a dead body.
            float healed = Mathf.Min(amount, fullHealth - health);
            health += healed;
            return healed;
        }
    }

    public class DamageInfo
    {
        public GameObject attacker, inflictor;
        public float damage, procCoefficient = 1f;
        public bool rejected, crit;
        public Vector3 position, force;
        public DamageTypeCombo damageType;
    }
    public class DamageReport { public DamageInfo damageInfo; public GameObject attacker; public HealthComponent victim; public CharacterBody victimBody; public float damageDealt; }

    public class OverlapAttack
    {
        public struct OverlapInfo { public HurtBox hurtBox; public Vector3 hitPosition; public Vector3 pushDirection; }
        public GameObject attacker, inflictor, hitEffectPrefab;
        public TeamIndex teamIndex;
        public float damage, procCoefficient = 1f, pushAwayForce;
        public Vector3 forceVector;
        public HitBoxGroup hitBoxGroup;
        public bool isCrit;
        public DamageTypeCombo damageType;
        public PhysForceFlags physForceFlags;
        public NetworkSoundEventIndex impactSound;
        public Action<List<OverlapInfo>> modifyOutgoingOverlapInfoCallback;
        readonly List<HealthComponent> ignored = new List<HealthComponent>();

        /// <summary>Hits each living body of another team with a hurt box inside the group's boxes, once until ResetIgnoredHealthComponents.</summary>
        public bool Fire(List<HurtBox> hitResults = null)
        {
            var hits = new List<OverlapInfo>();
            HitBox[] boxes = hitBoxGroup ? hitBoxGroup.hitBoxes : new HitBox[0];
            foreach (HurtBox hurtBox in HurtBox.Targets(teamIndex))
            {
                if (ignored.Contains(hurtBox.healthComponent) || hits.Any(h => h.hurtBox.healthComponent == hurtBox.healthComponent)) continue;
                if (!boxes.Any(b => b && b.gameObject.activeInHierarchy && b.Contains(hurtBox.transform.position))) continue;
                Vector3 away = attacker ? hurtBox.transform.position - attacker.transform.position : Vector3.zero;
                hits.Add(new OverlapInfo { hurtBox = hurtBox, hitPosition = hurtBox.transform.position, pushDirection = away.normalized });
            }
            modifyOutgoingOverlapInfoCallback?.Invoke(hits);
            // hitEffectPrefab and impactSound are never used, so no hit effect spawns and no sound
            // plays, unlike the game's OverlapAttack.
            foreach (OverlapInfo hit in hits)
            {
                ignored.Add(hit.hurtBox.healthComponent);
                hitResults?.Add(hit.hurtBox);
                hit.hurtBox.healthComponent.TakeDamage(new DamageInfo { attacker = attacker, inflictor = inflictor, damage = damage, crit = isCrit, procCoefficient = procCoefficient, damageType = damageType, position = hit.hitPosition, force = forceVector + pushAwayForce * hit.pushDirection });
            }
            return hits.Count > 0;
        }
        public void ResetIgnoredHealthComponents() => ignored.Clear();
    }

    public class BlastAttack
    {
        public enum FalloffModel { None, Linear, SweetSpot }
        public enum LoSType { None, NearestHit }
        public GameObject attacker, inflictor;
        public TeamIndex teamIndex;
        public Vector3 position, bonusForce;
        public float radius, baseDamage, baseForce, procCoefficient = 1f;
        public bool crit;
        public DamageTypeCombo damageType;
        public AttackerFiltering attackerFiltering;
        public FalloffModel falloffModel;
        public LoSType losType;
        public struct Result { public int hitCount; }
        /// <summary>Hits each living body of another team with a hurt box within the radius, once each (the attacker too when filtering lets it).</summary>
        public Result Fire()
        {
            var victims = UnityEngine.Object.FindObjectsOfType<HurtBox>()
                .Where(h => h.healthComponent && h.healthComponent.alive && Vector3.Distance(h.transform.position, position) <= radius)
                .Where(h => h.healthComponent.gameObject == attacker ? attackerFiltering == AttackerFiltering.AlwaysHitSelf : TeamComponent.GetObjectTeam(h.healthComponent.gameObject) != teamIndex)
                .Select(h => h.healthComponent).Distinct().ToList();
            // Every victim takes the full base damage and only bonusForce, because falloffModel,
            // losType and baseForce are ignored. The game's blast scales damage with distance
            // under the falloff model, can require line of sight, and pushes with baseForce away
            // from the center.
            foreach (HealthComponent victim in victims)
                victim.TakeDamage(new DamageInfo { attacker = attacker, inflictor = inflictor, damage = baseDamage, crit = crit, procCoefficient = procCoefficient, damageType = damageType, position = position, force = bonusForce });
            return new Result { hitCount = victims.Count };
        }
    }

    /// <summary>The dots on one victim: every 0.2 s each deals its multiplier times its attacker's damage until its time runs out; the same dot from the same attacker again starts its time anew.</summary>
    public class DotController : MonoBehaviour
    {
        public enum DotIndex { None = -1, Bleed, Burn }
        const float tickInterval = 0.2f;
        public readonly List<InflictDotInfo> dotStacks = new List<InflictDotInfo>();
        float tickStopwatch;

        public static void InflictDot(ref InflictDotInfo inflictDotInfo)
        {
            InflictDotInfo dot = inflictDotInfo;
            if (!dot.victimObject || !dot.victimObject.GetComponent<HealthComponent>()) return;
            DotController controller = dot.victimObject.GetComponent<DotController>() ?? dot.victimObject.AddComponent<DotController>();
            controller.dotStacks.RemoveAll(d => d.dotIndex == dot.dotIndex && d.attackerObject == dot.attackerObject);
            controller.dotStacks.Add(dot);
        }

        public bool HasDotActive(DotIndex dotIndex) => dotStacks.Any(d => d.dotIndex == dotIndex);

        void FixedUpdate()
        {
            if ((tickStopwatch += Time.fixedDeltaTime) < tickInterval) return;
            tickStopwatch -= tickInterval;
            InflictDotInfo[] ticking = dotStacks.ToArray();
            dotStacks.Clear();
            foreach (InflictDotInfo dot in ticking)
            {
                InflictDotInfo left = dot;
                if ((left.duration -= tickInterval) > 0f) dotStacks.Add(left);
            }
            foreach (InflictDotInfo dot in ticking)
            {
                CharacterBody attackerBody = dot.attackerObject ? dot.attackerObject.GetComponent<CharacterBody>() : null;
                GetComponent<HealthComponent>().TakeDamage(new DamageInfo { attacker = dot.attackerObject, damage = dot.damageMultiplier * (attackerBody ? attackerBody.damage : 0f), procCoefficient = 0f, position = transform.position });
            }
        }
    }
    public struct InflictDotInfo { public GameObject victimObject, attackerObject; public DotController.DotIndex dotIndex; public float duration, damageMultiplier; }

    public class EffectData
    {
        public Vector3 origin;
        public Quaternion rotation = Quaternion.identity;
        public float scale = 1f, genericFloat;
        public HurtBox hurtBox;
        public void SetHurtBoxReference(HurtBox hurtBox) => this.hurtBox = hurtBox;
    }

    public class EffectDef
    {
        public GameObject prefab;
        public string prefabName, spawnSoundEventName;
        public EffectComponent prefabEffectComponent;
        public VFXAttributes prefabVfxAttributes;
        public EffectDef() { }
        public EffectDef(GameObject prefab) { this.prefab = prefab; }
    }

    public static class EffectManager
    {
        public static readonly List<GameObject> spawned = new List<GameObject>();
        /// <summary>
        /// Only records the prefab. The game instantiates the effect with the data and, when
        /// transmit is set on the server, sends it to clients.
        /// </summary>
        public static void SpawnEffect(GameObject effectPrefab, EffectData effectData, bool transmit) => spawned.Add(effectPrefab);
    }

    public class EffectComponent : MonoBehaviour { public bool applyScale, parentToReferencedTransform, positionAtReferencedTransform; public string soundName; public EffectIndex effectIndex = EffectIndex.Invalid; }
    public class VFXAttributes : MonoBehaviour
    {
        public enum VFXPriority { Low, Medium, Always }
        public enum VFXIntensity { Low, Medium, High }
        public VFXPriority vfxPriority;
        public VFXIntensity vfxIntensity;
        public bool DoNotPool;
    }

    public class TemporaryOverlayInstance
    {
        public float duration;
        public AnimationCurve alphaCurve;
        public bool animateShaderAlpha, destroyComponentOnEnd;
        public Material originalMaterial;
        public CharacterModel inspectorCharacterModel;
    }
    public static class TemporaryOverlayManager
    {
        public static readonly List<TemporaryOverlayInstance> overlays = new List<TemporaryOverlayInstance>();
        /// <summary>
        /// Returns an overlay that is only listed, unlike the game, where the overlay is applied to
        /// the object's model and plays over its duration.
        /// </summary>
        public static TemporaryOverlayInstance AddOverlay(GameObject gameObject) { var o = new TemporaryOverlayInstance(); overlays.Add(o); return o; }
    }

    public static class InstanceTracker
    {
        static readonly Dictionary<Type, List<object>> instances = new Dictionary<Type, List<object>>();
        static List<object> For(Type t) => instances.TryGetValue(t, out var l) ? l : instances[t] = new List<object>();
        public static void Add<T>(T instance) => For(typeof(T)).Add(instance);
        public static void Remove<T>(T instance) => For(typeof(T)).Remove(instance);
        public static List<T> GetInstancesList<T>() => For(typeof(T)).Cast<T>().ToList();
    }

    public static class Trajectory
    {
        public static Vector3 CalculateInitialHVelocityFromTime(Vector3 origin, Vector3 target, float timeToTarget)
        {
            Vector3 v = (target - origin) / timeToTarget;
            v.y = 0f;
            return v;
        }
    }

    public static class Language
    {
        public static readonly Dictionary<string, string> strings = new Dictionary<string, string>();
        public static string GetString(string token) => token != null && strings.TryGetValue(token, out var s) ? s : token;
        public static string GetStringFormatted(string token, params object[] args) => string.Format(GetString(token), args);
    }

    public class Run : MonoBehaviour
    {
        public static Run instance;
        public static event Action<Run, bool> onClientGameOverGlobal;
        public int stageClearCount;
        public float time;
        /// <summary>The chosen difficulty's coefficient: 1 easy, 2 normal, 3 hard.</summary>
        public float difficultyCoefficient = 2f;
        private void Awake() => instance = this;
        /// <summary>Ends the run, won or lost.</summary>
        public void EndRun(bool won) => onClientGameOverGlobal?.Invoke(this, won);
    }

    public class UserProfile
    {
        public bool canSave;
        public int saveRequests;
        public void RequestEventualSave() => saveRequests++;
        readonly List<UnlockableDef> unlockables = new List<UnlockableDef>();
        public bool HasUnlockable(UnlockableDef unlockableDef) => unlockables.Contains(unlockableDef);
        public void GrantUnlockable(UnlockableDef unlockableDef) { if (unlockableDef && !HasUnlockable(unlockableDef)) unlockables.Add(unlockableDef); }
        /// <summary>Copies the profile's settings to another, inside the hooks on it.</summary>
        public static void Copy(UserProfile src, UserProfile dest) => On.RoR2.UserProfile.Run((s, d) => d.canSave = s.canSave, src, dest);
    }

    /// <summary>A profile as an XML document with a UserProfile root, inside the hooks on it; the mod's hooks add their own elements.</summary>
    public static class XmlUtility
    {
        public static System.Xml.Linq.XDocument ToXml(UserProfile userProfile) => On.RoR2.XmlUtility.Run(p => new System.Xml.Linq.XDocument(new System.Xml.Linq.XElement("UserProfile")), userProfile);
        public static UserProfile FromXml(System.Xml.Linq.XDocument doc) => On.RoR2.XmlUtility.Run(d => d.Root?.Name == "UserProfile" ? new UserProfile() : null, doc);
    }
    /// <summary>The platform's save system, which the host gives: a profile is saved through a copy made inside the hooks on Copy.</summary>
    public abstract class SaveSystem
    {
        public abstract void Save(UserProfile profile, bool blocking);
        protected static void Copy(UserProfile src, UserProfile dest) => On.RoR2.SaveSystem.Run((s, d) => d.canSave = s.canSave, src, dest);
    }
    public static class PlatformSystems { public static SaveSystem saveSystem; }

    public class LocalUser
    {
        public UserProfile userProfile = new UserProfile();
        CharacterBody body;
        public event Action onBodyChanged;
        public CharacterBody cachedBody { get => body; set { body = value; onBodyChanged?.Invoke(); } }
        public bool isUIFocused;
    }

    public static class UnlockableCatalog
    {
        public static UnlockableDef GetUnlockableDef(string name) => RoR2.ContentManagement.ContentManager.allContentPacks.SelectMany(p => p.unlockableDefs.ToArray()).FirstOrDefault(u => u.cachedName == name);
    }
    public static class LocalUserManager
    {
        public static readonly List<LocalUser> localUsers = new List<LocalUser>();
        public static IReadOnlyList<LocalUser> readOnlyLocalUsersList => localUsers;
        public static LocalUser GetFirstLocalUser() => localUsers.Count > 0 ? localUsers[0] : null;
    }

    public class ItemTierDef : ScriptableObject { public ItemTier tier; }
    public class ItemDef : ScriptableObject
    {
        public string nameToken, pickupToken, descriptionToken, loreToken;
        public ItemTierDef _itemTierDef;
        public ItemTier tier { get => _itemTierDef ? _itemTierDef.tier : deprecatedTier; set => deprecatedTier = value; }
        ItemTier deprecatedTier = ItemTier.NoTier;
        public Sprite pickupIconSprite;
        public UnityEngine.AddressableAssets.AssetReferenceT<Sprite> pickupIconSpriteReference = new UnityEngine.AddressableAssets.AssetReferenceT<Sprite>();
        public bool hidden;
        public ItemIndex itemIndex = ItemIndex.None;
    }

    public class ResourceAvailability
    {
        public bool available { get; private set; }
        event Action onAvailableActions;
        public event Action onAvailable { add { if (available) value(); else onAvailableActions += value; } remove => onAvailableActions -= value; }
        public void MakeAvailable() { available = true; onAvailableActions?.Invoke(); onAvailableActions = null; }
    }

    public static class ItemCatalog
    {
        public static ResourceAvailability availability = new ResourceAvailability();
        public static ItemDef[] itemDefs = new ItemDef[0];
        public static void SetItemDefs(ItemDef[] defs) { itemDefs = defs; for (int i = 0; i < defs.Length; i++) defs[i].itemIndex = (ItemIndex)i; }
        public static ItemDef GetItemDef(ItemIndex itemIndex) => (int)itemIndex >= 0 && (int)itemIndex < itemDefs.Length ? itemDefs[(int)itemIndex] : null;
    }

    public static class BodyCatalog
    {
        public static string[] bodyNames = new string[0];
        public static BodyIndex FindBodyIndex(string bodyName) { int i = Array.IndexOf(bodyNames, bodyName); return i < 0 ? BodyIndex.None : (BodyIndex)i; }
        public static string GetBodyName(BodyIndex bodyIndex) => (int)bodyIndex >= 0 && (int)bodyIndex < bodyNames.Length ? bodyNames[(int)bodyIndex] : null;
    }

    public class Inventory : MonoBehaviour
    {
        readonly Dictionary<ItemIndex, int> counts = new Dictionary<ItemIndex, int>();
        public event Action onInventoryChanged;
        public event Action<ItemIndex> onItemAddedClient;
        public int GetItemCount(ItemDef itemDef) => itemDef && counts.TryGetValue(itemDef.itemIndex, out int n) ? n : 0;
        public int GetItemCount(ItemIndex itemIndex) => counts.TryGetValue(itemIndex, out int n) ? n : 0;
        public int GetItemCountEffective(ItemDef itemDef) => GetItemCount(itemDef);
        public void GiveItem(ItemDef itemDef, int count = 1)
        {
            counts[itemDef.itemIndex] = GetItemCount(itemDef) + count;
            onInventoryChanged?.Invoke();
            onItemAddedClient?.Invoke(itemDef.itemIndex);
        }
    }

    public static class RoR2Content
    {
        public static class Buffs { public static BuffDef ArmorBoost = ScriptableObject.CreateInstance<BuffDef>(), HiddenInvincibility = ScriptableObject.CreateInstance<BuffDef>(); }
        public static class Items { public static ItemDef FlatHealth = ScriptableObject.CreateInstance<ItemDef>(); }
    }
    public static class DLC1Content
    {
        public static class Items { public static ItemDef MoreMissile = ScriptableObject.CreateInstance<ItemDef>(); }
    }

    public class ViewablesCatalog
    {
        public class Node
        {
            public readonly string name;
            public Node(string name, bool isFolder, Node parent = null) { this.name = name; }
        }
    }
}

namespace HG
{
    public static class AnimatorUtils
    {
        /// <summary>
        /// Ignores layerName and calls Play with no layer, so the first state of that name in any
        /// layer plays. The game's utility looks up the named layer and plays the state there.
        /// </summary>
        public static void PlayAnimationOnAnimator(Animator animator, string layerName, string animationStateName) { if (animator) animator.Play(animationStateName); }
    }
}

public static class AkSoundEngine
{
    /// <summary>
    /// Uses string.GetHashCode, unlike Wwise, which derives IDs from a 32-bit FNV hash of the
    /// lowercased name, so IDs here won't match a sound bank's.
    /// </summary>
    public static uint GetIDFromString(string name) => (uint)name.GetHashCode();
    /// <summary>
    /// Does nothing, unlike Wwise, where it stops the sound playing under that ID.
    /// </summary>
    public static void StopPlayingID(uint playingId) { }
}

namespace RoR2BepInExPack
{
    public static class GameAssetPathsBetter
    {
        public static class RoR2_Base_GreaterWisp { public const string OmniExplosionVFXGreaterWisp_prefab = "RoR2/Base/GreaterWisp/OmniExplosionVFXGreaterWisp.prefab"; }
        public static class RoR2_Base_Huntress { public const string matHuntressFlashBright_mat = "RoR2/Base/Huntress/matHuntressFlashBright.mat", matHuntressFlashExpanded_mat = "RoR2/Base/Huntress/matHuntressFlashExpanded.mat"; }
        public static class RoR2_DLC4_Enforcer { public const string texCrosshairEnforcerPrimAlt_png = "RoR2/DLC4/Enforcer/texCrosshairEnforcerPrimAlt.png"; }
    }
}
