// Stand-in for the game's own library (RoR2), which can't be had here. It keeps bodies, state
// machines, skills, catalogs and content packs in memory so the mod's setup and states run; there
// is no simulation, physics, rendering, sound or networking. Members are those the mod calls.
using EntityStates;
using RoR2.Skills;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

namespace RoR2
{
    public enum TeamIndex : sbyte { None = -1, Neutral, Player, Monster }

    public class TeamComponent : MonoBehaviour
    {
        public TeamIndex teamIndex;
        public static TeamIndex GetObjectTeam(GameObject gameObject)
        {
            TeamComponent team = gameObject ? gameObject.GetComponent<TeamComponent>() : null;
            return team ? team.teamIndex : TeamIndex.None;
        }
    }

    public class ModelLocator : MonoBehaviour
    {
        Transform model;
        /// <summary>On a placeholder body, a missing model is its placeholder child "Model".</summary>
        public Transform modelTransform { get => model ?? (gameObject.placeholder ? model = transform.Find("Model") : null); set => model = value; }
        public bool normalizeToFloor;
    }

    public class InputBankTest : MonoBehaviour
    {
        public struct ButtonState
        {
            public bool down; public bool justPressed; public bool justReleased;
            /// <summary>Takes this frame's button state, as the player's controller pushes it each frame.</summary>
            public void PushState(bool newState) { justPressed = newState && !down; justReleased = !newState && down; down = newState; }
        }
        public Vector3 moveVector;
        public Vector3 aimDirection = Vector3.forward;
        public Vector3 aimOrigin => transform.position;
        public ButtonState jump, rawSprintInput, skill1, skill2, skill3, skill4, sprint;
    }

    /// <summary>
    /// Moves its body plainly on a flat floor at y = 0: horizontal velocity turns toward the move
    /// direction at the body's speed and acceleration (cut by airControl in the air), gravity pulls
    /// it down while airborne, and landing stops the fall. There is no collision.
    /// </summary>
    public class CharacterMotor : MonoBehaviour
    {
        public Vector3 velocity;
        public Vector3 moveDirection;
        public Vector3 rootMotion;
        public float mass = 100f;
        public float airControl = 0.25f;
        public bool disableAirControlUntilCollision;
        public bool isGrounded;
        public int jumpCount;
        public KinematicCharacterController.KinematicCharacterMotor Motor => GetComponent<KinematicCharacterController.KinematicCharacterMotor>();

        private void FixedUpdate()
        {
            CharacterBody body = GetComponent<CharacterBody>();
            float dt = Time.fixedDeltaTime;
            var kinematicMotor = Motor;
            if (kinematicMotor) kinematicMotor.mustUngroundTime -= dt;
            Vector3 target = moveDirection * (body ? body.moveSpeed : 0f);
            Vector3 flat = new Vector3(velocity.x, 0f, velocity.z);
            flat = Vector3.MoveTowards(flat, new Vector3(target.x, 0f, target.z), (body ? body.baseAcceleration : 80f) * (isGrounded ? 1f : airControl) * dt);
            velocity = new Vector3(flat.x, velocity.y, flat.z);
            if (!isGrounded) velocity.y += Physics.gravity.y * dt;
            Vector3 position = transform.position + velocity * dt;
            bool mustUnground = kinematicMotor && kinematicMotor.mustUngroundTime > 0f;
            if (position.y <= 0f && velocity.y <= 0f && !mustUnground)
            {
                position.y = 0f;
                velocity.y = 0f;
                isGrounded = true;
                jumpCount = 0;
            }
            else if (position.y > 0f || velocity.y > 0f) isGrounded = false;
            transform.position = position;
        }
    }

    public class CharacterDirection : MonoBehaviour
    {
        public Vector3 forward = Vector3.forward;
        public Vector3 moveVector;
        public float turnSpeed = 720f;
    }

    /// <summary>
    /// Runs one state at a time. It starts in its initial state (else its main state); a state
    /// set with SetNextState takes over at the machine's next FixedUpdate or Update, as in the game.
    /// </summary>
    public class EntityStateMachine : MonoBehaviour
    {
        /// <summary>Raised for each state a machine enters, for the host's log.</summary>
        public static event Action<EntityStateMachine, EntityState> onStateEntered;
        public string customName = "";
        public SerializableEntityStateType mainStateType;
        public SerializableEntityStateType initialStateType;
        public EntityState state { get; private set; }
        EntityState nextState;
        public NetworkIdentity networkIdentity => GetComponent<NetworkIdentity>();

        public static EntityStateMachine FindByCustomName(GameObject gameObject, string customName)
            => gameObject.GetComponents<EntityStateMachine>().FirstOrDefault(m => m.customName == customName);

        public void SetState(EntityState newState)
        {
            nextState = null;
            newState.outer = this;
            state?.OnExit();
            state = newState;
            onStateEntered?.Invoke(this, newState);
            newState.OnEnter();
        }

        public void SetNextState(EntityState newState) { newState.outer = this; nextState = newState; }
        public void SetNextStateToMain() => SetNextState((EntityState)Activator.CreateInstance(mainStateType.stateType ?? typeof(Idle)));
        public bool HasPendingState() => nextState != null;
        public bool CanInterruptState(InterruptPriority interruptPriority) => (nextState ?? state) == null || (nextState ?? state).GetMinimumInterruptPriority() <= interruptPriority;

        public bool SetInterruptState(EntityState newState, InterruptPriority interruptPriority)
        {
            if (!CanInterruptState(interruptPriority)) return false;
            SetNextState(newState);
            return true;
        }

        private void Start()
        {
            if (state == null) SetState((EntityState)Activator.CreateInstance(initialStateType.stateType ?? mainStateType.stateType ?? typeof(Idle)));
        }
        private void FixedUpdate() { if (nextState != null) SetState(nextState); state?.FixedUpdate(); }
        private void Update() { if (nextState != null) SetState(nextState); state?.Update(); }
    }
}

namespace RoR2
{
    public class ChildLocator : MonoBehaviour
    {
        /// <summary>
        /// Looks up a child by path under this transform in this stub. The game's ChildLocator
        /// instead looks names up in its own list of name-to-transform pairs, which can point
        /// anywhere in the model.
        /// </summary>
        public Transform FindChild(string childName) => transform.Find(childName);
        public Transform FindChild(int childIndex) => transform.GetChild(childIndex);
    }

    public class CharacterBody : MonoBehaviour
    {
        [Flags] public enum BodyFlags : uint { None = 0, IgnoreFallDamage = 1, Mechanical = 2, ImmuneToExecutes = 4 }

        public static event Action<CharacterBody> onBodyStartGlobal;
        public event Action OnJump;

        public string baseNameToken, subtitleNameToken;
        public Texture portraitIcon;
        public Color bodyColor = Color.white;
        public GameObject _defaultCrosshairPrefab;
        public BodyIndex bodyIndex = BodyIndex.None;
        public BodyFlags bodyFlags;
        public float baseMaxHealth, levelMaxHealth, baseRegen, baseMaxShield, levelMaxShield, baseMoveSpeed, levelMoveSpeed, baseAcceleration;
        public float baseJumpPower, levelJumpPower, baseDamage, levelDamage, baseAttackSpeed, levelAttackSpeed, baseArmor, levelArmor, baseCrit, levelCrit;
        public int baseJumpCount = 1;
        public float sprintingSpeedMultiplier = 1.45f;
        public float aimTimer;
        /// <summary>Seconds since the body last fought, and since it was last hurt (see HealthComponent.TakeDamage).</summary>
        public float outOfCombatStopwatch, outOfDangerStopwatch;
        public bool isSprinting;
        public bool isPlayerControlled;
        public bool outOfCombat => outOfCombatStopwatch >= 5f;
        public bool outOfDanger => outOfDangerStopwatch >= 7f;
        public int fakeActorCounter;
        public CharacterMaster master;
        readonly Dictionary<BuffDef, int> buffs = new Dictionary<BuffDef, int>();

        /// <summary>
        /// Every stat here is its base value at level 1, and the level* fields, items and buffs
        /// never change it. In the game, RecalculateStats derives these stats from level, items and
        /// buffs.
        /// </summary>
        public float level => 1f;
        public float maxHealth => baseMaxHealth;
        public float damage => baseDamage;
        public float attackSpeed => baseAttackSpeed;
        public float crit => baseCrit;
        public float armor => baseArmor;
        public float moveSpeed => baseMoveSpeed * (isSprinting ? sprintingSpeedMultiplier : 1f);
        public float jumpPower => baseJumpPower;
        public int maxJumpCount => baseJumpCount;
        public Inventory inventory => master ? master.inventory : null;
        public CharacterMotor characterMotor => GetComponent<CharacterMotor>();
        public InputBankTest inputBank => GetComponent<InputBankTest>();
        public ModelLocator modelLocator => GetComponent<ModelLocator>();
        public HealthComponent healthComponent => GetComponent<HealthComponent>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        /// <summary>
        /// Both positions are the object's origin in this stub. In the game, corePosition and
        /// footPosition are separate points, the foot one at the bottom of the body.
        /// </summary>
        public Vector3 corePosition => transform.position;
        public Vector3 footPosition => transform.position;
        public bool hasEffectiveAuthority => Util.HasEffectiveAuthority(gameObject);

        public void SetAimTimer(float duration) => aimTimer = duration;
        /// <summary>
        /// Does nothing in this stub, so stat fields and buffs changed at run time never feed back
        /// into the derived stats.
        /// </summary>
        public void RecalculateStats() { }
        public void AddBuff(BuffDef buffDef) { buffs.TryGetValue(buffDef, out int n); buffs[buffDef] = buffDef.canStack ? n + 1 : 1; }
        public void RemoveBuff(BuffDef buffDef) { if (buffs.TryGetValue(buffDef, out int n)) { if (n > 1) buffs[buffDef] = n - 1; else buffs.Remove(buffDef); } }
        public bool HasBuff(BuffDef buffDef) => buffDef && buffs.ContainsKey(buffDef);
        public int GetBuffCount(BuffDef buffDef) => buffs.TryGetValue(buffDef, out int n) ? n : 0;
        public void Jump() => OnJump?.Invoke();
        private void FixedUpdate()
        {
            outOfCombatStopwatch += Time.fixedDeltaTime;
            outOfDangerStopwatch += Time.fixedDeltaTime;
        }
        private void Start()
        {
            HealthComponent health = healthComponent;
            if (health) health.health = health.fullHealth = maxHealth;
            onBodyStartGlobal?.Invoke(this);
        }
    }

    public class CharacterMaster : MonoBehaviour
    {
        public Inventory inventory => GetComponent<Inventory>();
    }

    public static class Util
    {
        public static readonly List<string> playedSounds = new List<string>();

        /// <summary>Records the event and returns its playing id; an empty name posts nothing and gives 0, as the sound engine does for an unknown event.</summary>
        public static uint PlaySound(string soundString, GameObject gameObject) { if (string.IsNullOrEmpty(soundString)) return 0; playedSounds.Add(soundString); return (uint)playedSounds.Count; }
        /// <summary>
        /// attackSpeedStat is ignored in this stub. The game also passes the attack speed to the
        /// sound engine for this event.
        /// </summary>
        public static uint PlayAttackSpeedSound(string soundString, GameObject gameObject, float attackSpeedStat) => PlaySound(soundString, gameObject);
        /// <summary>
        /// master is ignored in this stub, so luck never rerolls the chance as it does in the game.
        /// </summary>
        public static bool CheckRoll(float percentChance, CharacterMaster master = null) => UnityEngine.Random.value * 100f < percentChance;
        public static float Remap(float value, float inMin, float inMax, float outMin, float outMax) => outMin + (value - inMin) / (inMax - inMin) * (outMax - outMin);
        public static Quaternion QuaternionSafeLookRotation(Vector3 forward) => forward == Vector3.zero ? Quaternion.identity : Quaternion.LookRotation(forward);
        public static bool HasEffectiveAuthority(GameObject gameObject)
        {
            NetworkIdentity identity = gameObject ? gameObject.GetComponent<NetworkIdentity>() : null;
            // An object with no NetworkIdentity counts as having authority in this stub, while the
            // game's check returns false for it.
            return !identity || identity.hasAuthority;
        }
        public static GameObject FindNetworkObject(NetworkInstanceId networkInstanceId) => NetworkServer.FindLocalObject(networkInstanceId);
        public static HurtBox FindBodyMainHurtBox(CharacterBody characterBody) => characterBody ? characterBody.GetComponentInChildren<HurtBox>() : null;
    }
}

namespace RoR2.Achievements
{
    [AttributeUsage(AttributeTargets.Class)]
    public class RegisterAchievementAttribute : Attribute
    {
        public readonly string identifier, unlockableRewardIdentifier, prerequisiteAchievementIdentifier;
        public readonly uint lunarCoinReward;
        /// <summary>
        /// serverTrackerType is dropped in this stub, so no server-side tracker is ever created,
        /// unlike the game for achievements that name one.
        /// </summary>
        public RegisterAchievementAttribute(string identifier, string unlockableRewardIdentifier, string prerequisiteAchievementIdentifier, uint lunarCoinReward, Type serverTrackerType)
        {
            this.identifier = identifier;
            this.unlockableRewardIdentifier = unlockableRewardIdentifier;
            this.prerequisiteAchievementIdentifier = prerequisiteAchievementIdentifier;
            this.lunarCoinReward = lunarCoinReward;
        }
    }

    /// <summary>
    /// The game's achievements for a local user: each [RegisterAchievement] class of the loaded
    /// assemblies is installed, its body requirement followed as the user's body changes; a grant
    /// gives the user's profile the achievement's unlockable.
    /// </summary>
    public class UserAchievementManager
    {
        public readonly List<BaseAchievement> achievements = new List<BaseAchievement>();

        public UserAchievementManager(LocalUser localUser)
        {
            foreach (Type type in AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()))
            {
                var attribute = (RegisterAchievementAttribute)type.GetCustomAttributes(typeof(RegisterAchievementAttribute), false).FirstOrDefault();
                if (attribute == null) continue;
                var achievement = (BaseAchievement)Activator.CreateInstance(type, true);
                achievements.Add(achievement);
                achievement.Install(localUser, attribute.unlockableRewardIdentifier);
            }
        }
    }

    public abstract class BaseAchievement
    {
        LocalUser localUser;
        string unlockableRewardIdentifier;
        public bool granted { get; private set; }
        protected bool meetsBodyRequirement { get; private set; }
        public virtual void OnInstall() { }
        public virtual void OnUninstall() { }
        public virtual BodyIndex LookUpRequiredBodyIndex() => BodyIndex.None;
        public virtual void OnBodyRequirementMet() => meetsBodyRequirement = true;
        public virtual void OnBodyRequirementBroken() => meetsBodyRequirement = false;

        internal void Install(LocalUser user, string rewardIdentifier)
        {
            localUser = user;
            unlockableRewardIdentifier = rewardIdentifier;
            OnInstall();
            user.onBodyChanged += CheckBodyRequirement;
            CheckBodyRequirement();
        }

        void CheckBodyRequirement()
        {
            BodyIndex required = LookUpRequiredBodyIndex();
            bool meets = required == BodyIndex.None || (localUser.cachedBody && localUser.cachedBody.bodyIndex == required);
            if (meets && !meetsBodyRequirement) OnBodyRequirementMet();
            else if (!meets && meetsBodyRequirement) OnBodyRequirementBroken();
        }

        public void Grant()
        {
            if (granted) return;
            granted = true;
            Debug.Log("Achievement " + GetType().Name + " granted: " + unlockableRewardIdentifier);
            localUser.userProfile.GrantUnlockable(UnlockableCatalog.GetUnlockableDef(unlockableRewardIdentifier));
        }
    }

    /// <summary>Granted when a run is won at a difficulty whose coefficient is at least the required one, while the body requirement holds.</summary>
    public abstract class BaseMasteryAchievement : BaseAchievement
    {
        public abstract float RequiredDifficultyCoefficient { get; }
        public virtual DifficultyIndex RequiredEclipseLevel => DifficultyIndex.Invalid;
        public override void OnBodyRequirementMet()
        {
            base.OnBodyRequirementMet();
            Run.onClientGameOverGlobal += OnGameOver;
        }
        public override void OnBodyRequirementBroken()
        {
            Run.onClientGameOverGlobal -= OnGameOver;
            base.OnBodyRequirementBroken();
        }
        void OnGameOver(Run run, bool won)
        {
            if (won && run.difficultyCoefficient >= RequiredDifficultyCoefficient) Grant();
        }
    }
}

namespace RoR2.Orbs
{
    public abstract class Orb
    {
        public Vector3 origin;
        public HurtBox target;
        public float duration;
        public virtual void Begin() { }
        public virtual void OnArrival() { }
    }

    /// <summary>Orbs arrive when their duration has passed; nothing flies here.</summary>
    public class OrbManager : MonoBehaviour
    {
        static OrbManager current;
        public static OrbManager instance => current ? current : current = new GameObject("OrbManager").AddComponent<OrbManager>();
        readonly List<(Orb orb, float arrival)> travelling = new List<(Orb, float)>();

        public void AddOrb(Orb orb)
        {
            orb.Begin();
            travelling.Add((orb, Time.time + orb.duration));
        }

        private void FixedUpdate()
        {
            foreach (var arrived in travelling.Where(t => t.arrival <= Time.time).ToArray())
            {
                travelling.Remove(arrived);
                arrived.orb.OnArrival();
            }
        }
    }
}

namespace RoR2.ContentManagement
{
    public class NamedAssetCollection<T>
    {
        readonly List<T> items = new List<T>();
        public int Length => items.Count;
        public T this[int i] => items[i];
        public void Add(T[] assets) => items.AddRange(assets);
        public T[] ToArray() => items.ToArray();
    }

    public class ContentPack
    {
        public string identifier;
        public NamedAssetCollection<GameObject> bodyPrefabs = new NamedAssetCollection<GameObject>();
        public NamedAssetCollection<SurvivorDef> survivorDefs = new NamedAssetCollection<SurvivorDef>();
        public NamedAssetCollection<SkillDef> skillDefs = new NamedAssetCollection<SkillDef>();
        public NamedAssetCollection<SkillFamily> skillFamilies = new NamedAssetCollection<SkillFamily>();
        public NamedAssetCollection<Type> entityStateTypes = new NamedAssetCollection<Type>();
        public NamedAssetCollection<EntityStateConfiguration> entityStateConfigurations = new NamedAssetCollection<EntityStateConfiguration>();
        public NamedAssetCollection<BuffDef> buffDefs = new NamedAssetCollection<BuffDef>();
        public NamedAssetCollection<ItemDef> itemDefs = new NamedAssetCollection<ItemDef>();
        public NamedAssetCollection<EffectDef> effectDefs = new NamedAssetCollection<EffectDef>();
        public NamedAssetCollection<NetworkSoundEventDef> networkSoundEventDefs = new NamedAssetCollection<NetworkSoundEventDef>();
        public NamedAssetCollection<GameObject> projectilePrefabs = new NamedAssetCollection<GameObject>();
        public NamedAssetCollection<UnlockableDef> unlockableDefs = new NamedAssetCollection<UnlockableDef>();

        public static void Copy(ContentPack src, ContentPack dest)
        {
            dest.identifier = src.identifier;
            foreach (var field in typeof(ContentPack).GetFields().Where(f => f.FieldType.IsGenericType))
            {
                object from = field.GetValue(src), to = field.GetValue(dest);
                var array = (Array)field.FieldType.GetMethod("ToArray").Invoke(from, null);
                field.FieldType.GetMethod("Add").Invoke(to, new object[] { array });
            }
        }
    }

    public class ReadOnlyContentPack
    {
        readonly ContentPack pack;
        public ReadOnlyContentPack(ContentPack pack) { this.pack = pack; }
        public string identifier => pack.identifier;
    }

    public class ProgressArgs { public float progress; public void ReportProgress(float value) => progress = value; }
    public class LoadStaticContentAsyncArgs : ProgressArgs { }
    public class GetContentPackAsyncArgs : ProgressArgs { public ContentPack output = new ContentPack(); }
    public class FinalizeAsyncArgs : ProgressArgs { }

    public interface IContentPackProvider
    {
        string identifier { get; }
        System.Collections.IEnumerator LoadStaticContentAsync(LoadStaticContentAsyncArgs args);
        System.Collections.IEnumerator GenerateContentPackAsync(GetContentPackAsyncArgs args);
        System.Collections.IEnumerator FinalizeAsync(FinalizeAsyncArgs args);
    }

    public static class ContentManager
    {
        public delegate void AddContentPackProviderDelegate(IContentPackProvider contentPackProvider);
        public static event Action<AddContentPackProviderDelegate> collectContentPackProviders;
        public static event Action<HG.ReadOnlyArray<ReadOnlyContentPack>> onContentPacksAssigned;
        public static ContentPack[] allContentPacks = new ContentPack[0];

        /// <summary>The game's part at start-up: collects the providers and runs each to the end.</summary>
        public static void LoadContentPacks()
        {
            var providers = new List<IContentPackProvider>();
            collectContentPackProviders?.Invoke(providers.Add);
            var packs = new List<ContentPack>();
            // Each provider runs all three steps before the next provider starts. The game instead
            // finishes a step for every provider before starting the next step.
            foreach (var provider in providers)
            {
                Drain(provider.LoadStaticContentAsync(new LoadStaticContentAsyncArgs()));
                var args = new GetContentPackAsyncArgs();
                Drain(provider.GenerateContentPackAsync(args));
                Drain(provider.FinalizeAsync(new FinalizeAsyncArgs()));
                packs.Add(args.output);
            }
            allContentPacks = packs.ToArray();
            onContentPacksAssigned?.Invoke(new HG.ReadOnlyArray<ReadOnlyContentPack>(packs.Select(p => new ReadOnlyContentPack(p)).ToArray()));
        }

        static void Drain(System.Collections.IEnumerator routine) { while (routine.MoveNext()) { } }
    }
}

namespace RoR2
{
    public class SurvivorDef : ScriptableObject
    {
        public string cachedName, displayNameToken, descriptionToken, outroFlavorToken, mainEndingEscapeFailureFlavorToken;
        public GameObject bodyPrefab, displayPrefab;
        public Color primaryColor;
        public float desiredSortPosition;
        public UnlockableDef unlockableDef;
    }
}
