/*
 * Central component of the hunter body. Awake caches sibling and model components and adds a
 * GritHandler; after short delays it equips a weapon, taken from the passive's skill slot or else
 * catalog index 0, and hooks inventory events. Equipping swaps the weapon model under "WeaponR",
 * changes the animator controller and runs enchantment apply and unapply callbacks, which
 * HasEnchantment matches by name. On the authority, FixedUpdate eases the camera's depth offset
 * toward a target set by SetZoom and OnDestroy restores it. The class also forces state machines
 * back to neutral and relays monster-part pickups to clients through network messages.
 */
using MonsterHunter.Content.Enchantments;
using MonsterHunter.Content.Greatswords;
using MonsterHunter.Content.Weapons;
using MonsterHunter.Content.Weapons.Greatsword;
using MonsterHunter.Modules;
using MonsterHunter.SkillStates.MonsterHunter;
using R2API.Networking;
using R2API.Networking.Interfaces;
using Rewired.Utils;
using RoR2;
using System;
using System.Collections.Concurrent;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Networking;
using static RoR2.BuffCatalog;

namespace MonsterHunter.Content.Components
{
    public class MonsterHunterController : NetworkBehaviour
    {
        #region props
        /// <summary>
        /// Null until ValidateWeapon runs 0.1 seconds after Start, so HasEnchantment returns false
        /// during that window.
        /// </summary>
        public WeaponDef weaponDef { get; private set; }
        public GritHandler gritHandler { get; private set; }
        public float baseTurnSpeed { get; private set; }
        public HealthComponent healthComponent { get; private set; }
        public Animator animator { get; private set; }
        public RuntimeAnimatorController animatorController { get; private set; }
        public CharacterBody characterBody { get; private set; }
        public CharacterDirection characterDirection { get; private set; }
        public ModelSkinController skinController { get; private set; }
        public CharacterModel characterModel { get; private set; }
        public SkillLocator skillLocator { get; private set; }
        public ChildLocator childLocator { get; private set; }
        public MonsterHunterPassive passive { get; private set; }
        public MonsterHunterTracker tracker { get; private set; }
        /// <summary>
        /// Null when there is no body or the body has no inventory.
        /// </summary>
        private Inventory inventory
        {
            get
            {
                if (characterBody && characterBody.inventory) return characterBody.inventory;
                return null;
            }
        }

        /// <summary>
        /// Case-sensitive exact match against the equipped weapon's enchantment names, skipping
        /// blank entries; returns false with no weapon or an empty list.
        /// </summary>
        public bool HasEnchantment(string enchantment)
        {
            if (!weaponDef) return false;

            if (weaponDef.enchantments != null && weaponDef.enchantments.Length > 0)
            {
                for (int i = 0; i < weaponDef.enchantments.Length; i++)
                {
                    if (!String.IsNullOrWhiteSpace(weaponDef.enchantments[i]))
                    {
                        if (weaponDef.enchantments[i] == enchantment) return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// zoom is the offset currently added to the camera's base depth, and targetZoom is the
        /// value it eases toward.
        /// </summary>
        private float zoom;
        private float targetZoom;
        #endregion

        public MeleeWeaponTrail swordTrail;
        public MeleeWeaponTrail swordTrailB;

        public CameraTargetParams cameraController;
        private CharacterCameraParams cameraParams;

        /// <summary>
        /// Static, so handlers are shared by every instance; it receives this body's inventory on
        /// any change and on each item added on the client.
        /// </summary>
        public static System.Action<RoR2.Inventory> onInventoryUpdate;

        public float stopwatch;

        public float jumpLockoutStopwatch;

        /// <summary>
        /// Grows while the authority's move input is at most 0.1 and the body is grounded, and
        /// resets to 0 otherwise.
        /// </summary>
        float notMovingStopwatch;
        private float zoomResetStopwatch;

        private GameObject weaponModelInstance;

        public GameObject tackleEffect;

        /// <summary>
        /// Receives the new weapon model instance, which can be null when there is no prefab to
        /// spawn.
        /// </summary>
        public event Action<GameObject> OnWeaponEquipped;

        private void Awake()
        {
            // GritHandler's own Awake looks this controller up, and its Start reads childLocator,
            // which this Awake assigns further down.
            gritHandler = base.gameObject.AddComponent<GritHandler>();
            characterBody = GetComponent<CharacterBody>();
            characterDirection = GetComponent<CharacterDirection>();
            healthComponent = GetComponent<HealthComponent>();
            baseTurnSpeed = GetComponent<CharacterDirection>().turnSpeed;

            // Needs a ModelLocator with a model transform; the animator, child locator and
            // character model all come from that model.
            Transform modelBaseTransform = GetComponent<ModelLocator>().modelTransform;

            animator = modelBaseTransform.GetComponent<Animator>();

            // The original controller is kept so HandleAnimatorOverride can restore it when a
            // weapon has no override.
            if (animator) animatorController = animator.runtimeAnimatorController;

            childLocator = modelBaseTransform.GetComponent<ChildLocator>();
            characterModel = modelBaseTransform.GetComponent<CharacterModel>();

            skillLocator = GetComponent<SkillLocator>();

            skinController = GetComponentInChildren<ModelSkinController>();
            passive = GetComponent<MonsterHunterPassive>();

            tracker = GetComponent<MonsterHunterTracker>();

            cameraController = GetComponent<CameraTargetParams>();

            // Called by name after 0.5 seconds; if the body has no inventory at that moment the
            // events are never hooked.
            Invoke("SetInventoryHook", 0.5f);
        }

        private void Start()
        {
            // Weapon choice is delayed 0.1 seconds, leaving weaponDef null until then.
            Invoke("ValidateWeapon", 0.1f);
            CreateTackleEffect();
        }

        private void CreateTackleEffect()
        {
            // Clones the sprint effect from the game's bison model onto the "Chest" child, swaps
            // in other materials and leaves it inactive.
            tackleEffect = UnityEngine.Object.Instantiate(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Bison/BisonBody.prefab").WaitForCompletion().GetComponent<ModelLocator>().modelTransform.Find("BisonArmature/ROOT/SprintEffect").gameObject, childLocator.FindChild("Chest"));
            tackleEffect.transform.localPosition = new Vector3(0f, 0.35f, 0f);
            tackleEffect.transform.localRotation = Quaternion.Euler(new Vector3(270f, 0f, 0f));
            tackleEffect.transform.localScale = Vector3.one;
            tackleEffect.GetComponent<ParticleSystemRenderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/DLC1/VoidSurvivor/matVoidBlinkTrailCorrupted.mat").WaitForCompletion();
            tackleEffect.GetComponent<ParticleSystemRenderer>().trailMaterial = Addressables.LoadAssetAsync<Material>("RoR2/DLC3/ExplosiveJunkBombDestructible/matJunkDroneBombExplosionChargePuffs.mat").WaitForCompletion();
            tackleEffect.transform.Find("SmokeRings").localScale = new Vector3(0.25f, 0.25f, 0.75f);
            tackleEffect.transform.Find("SmokeRings").GetComponent<ParticleSystemRenderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/Base/Common/VFX/matDustDirectional.mat").WaitForCompletion();
            tackleEffect.transform.Find("Glow").GetComponent<ParticleSystemRenderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/DLC3/ExplosiveJunkBombDestructible/matJunkDroneBombExplosionChargePuffs.mat").WaitForCompletion();
            tackleEffect.SetActive(false);
        }

        private void ValidateWeapon()
        {
            // Relies on a MonsterHunterPassive sibling; falls back to catalog index 0 when the
            // slot yields no weapon.
            if (passive.TryGetWeaponFromSkillSlot(out WeaponDef weapon))
            {
                EquipWeapon(weapon);
            }
            else
            {
                EquipWeapon(0);
            }
        }

        public void EquipWeapon(int index = 0)
        {
            WeaponDef weapon = WeaponCatalog.GetWeaponDef(index);
            EquipWeapon(weapon);
        }

        /// <summary>
        /// Unapplies the old weapon's enchantments before weaponDef is replaced, so the callbacks
        /// receive the old set; the new set is applied last, after the model and animator are in
        /// place.
        /// </summary>
        private void EquipWeapon(WeaponDef equippedWeapon)
        {
            if (weaponDef)
            {
                UnApplyEnchantmentsToBody();
            }

            weaponDef = equippedWeapon;

            GameObject model = weaponDef.modelPrefab;
            // Falls back to the IronGreatsword model when the weapon has no model prefab of its
            // own.
            if (!model) model = BaseWeapon<IronGreatsword>.instance.modelPrefab;

            Transform baseModel = childLocator.FindChild("SwordModel");

            // Hides the model's built-in sword so only the spawned weapon shows.
            if (baseModel) baseModel.gameObject.SetActive(false);

            if (weaponModelInstance) UnityEngine.Object.Destroy(weaponModelInstance);

            if (model)
            {
                string childName = "WeaponR";

                // The copy is parented to "WeaponR" with zero local offset, no rotation and unit
                // scale, so the prefab's own layout decides how it sits in the hand.
                weaponModelInstance = UnityEngine.Object.Instantiate(model);
                weaponModelInstance.transform.parent = childLocator.FindChild(childName);
                weaponModelInstance.transform.localPosition = Vector3.zero;
                weaponModelInstance.transform.localRotation = Quaternion.identity;
                weaponModelInstance.transform.localScale = Vector3.one;

            }

            OnWeaponEquipped?.Invoke(weaponModelInstance);
            HandleAnimatorOverride();

            ApplyEnchantmentsToBody();
        }

        private void ApplyEnchantmentsToBody()
        {
            for (int i = 0; i < weaponDef.enchantments.Length; i++)
            {
                // Names the catalog cannot resolve give null and are skipped by the
                // null-conditional calls.
                EnchantmentCatalog.GetEnchantmentDef(weaponDef.enchantments[i])?.OnApplied?.Invoke(this);
            }
        }

        private void UnApplyEnchantmentsToBody()
        {
            for (int i = 0; i < weaponDef.enchantments.Length; i++)
            {
                EnchantmentCatalog.GetEnchantmentDef(weaponDef.enchantments[i])?.OnUnApplied?.Invoke(this);
            }
        }

        /// <summary>
        /// Uses the weapon's animator override if it has one, otherwise the controller cached in
        /// Awake, so switching weapons never leaves an old override active.
        /// </summary>
        private void HandleAnimatorOverride()
        {
            if (animator && weaponDef)
            {
                if (weaponDef.animatorOverride) animator.runtimeAnimatorController = weaponDef.animatorOverride;
                else animator.runtimeAnimatorController = animatorController;
            }
        }

        public float storedChargeValue = 0f;
        public float fallSpeedModifier = 1.1665f;
        public float slashMovementModifier = 3f;
        public float leapSpeed = 25f;
        public float boostTimer = 0f;

        public float zoomSmoothSpeed = 2f;

        /// <summary>
        /// Starts at the value that FixedUpdate and OnDestroy compare against to tell whether the
        /// camera's base depth has been captured yet.
        /// </summary>
        private float baseCameraDepth = 0.01337f;

        private void SetInventoryHook()
        {
            if (inventory)
            {
                inventory.onInventoryChanged += Inventory_onInventoryChanged;
                inventory.onItemAddedClient += Inventory_onItemAddedClient;
            }
        }

        private void Inventory_onInventoryChanged()
        {
            if (onInventoryUpdate != null)
            {
                onInventoryUpdate(inventory);
            }
        }

        /// <summary>
        /// The first flat-health item adds a SOTASTY component to the inventory's object, which
        /// keeps this from repeating for that inventory, then plays a second sound 0.75 seconds
        /// later.
        /// </summary>
        private void Inventory_onItemAddedClient(ItemIndex obj)
        {
            if (inventory)
            {
                if (ItemCatalog.GetItemDef(obj) == RoR2Content.Items.FlatHealth && !inventory.gameObject.GetComponent<SOTASTY>())
                {
                    inventory.gameObject.AddComponent<SOTASTY>();
                    Util.PlaySound("sfx_mh_bbq_success", base.gameObject);
                    Invoke("MMMMSOTASTY", 0.75f);
                }
            }

            if (onInventoryUpdate != null)
            {
                onInventoryUpdate(inventory);
            }
        }

        private void MMMMSOTASTY()
        {
            Util.PlaySound("sfx_mh_sotasty", base.gameObject);
        }

        private void FixedUpdate()
        {
            stopwatch += Time.fixedDeltaTime;

            jumpLockoutStopwatch -= Time.fixedDeltaTime;
            zoomResetStopwatch -= Time.fixedDeltaTime;
            boostTimer -= Time.fixedDeltaTime;

            // Input and camera are handled only on the instance with authority.
            if (hasAuthority)
            {
                if (characterBody.inputBank.moveVector.magnitude <= 0.1f && characterBody.characterMotor.isGrounded)
                {
                    notMovingStopwatch += Time.fixedDeltaTime;
                }
                else notMovingStopwatch = 0f;

                if (cameraController)
                {
                    cameraParams = cameraController.cameraParams;

                    if (!cameraParams.IsNullOrDestroyed())
                    {
                        // Captures the camera's base depth on the first tick camera params exist,
                        // so zoom offsets are always added to the original value rather than
                        // stacking.
                        if(baseCameraDepth == 0.01337f)baseCameraDepth = cameraParams.data.idealLocalCameraPos.value.z;
                        // Once the SetZoom duration has run out, the target returns to 0 and the
                        // camera eases back to its base depth.
                        if (zoomResetStopwatch <= 0f) targetZoom = 0f;
                        // Moves zoomSmoothSpeed × fixedDeltaTime of the remaining gap each tick;
                        // at the default 2 the camera closes most of the gap within about a
                        // second.
                        zoom = Mathf.Lerp(zoom, targetZoom, Time.fixedDeltaTime * zoomSmoothSpeed);
                        cameraParams.data.idealLocalCameraPos.value.z = baseCameraDepth + zoom;
                    }
                }
            }
        }

        /// <summary>
        /// SetZoom(-3, 1), for example, holds a target offset of -3 for one second, after which
        /// FixedUpdate eases back to 0.
        /// </summary>
        public void SetZoom(float newZoom, float duration)
        {
            targetZoom = newZoom;
            zoomResetStopwatch = duration;
        }

        private void OnDestroy()
        {
            // The master's inventory outlives the body, so the hooks set in SetInventoryHook are
            // taken off again.
            if (inventory)
            {
                inventory.onInventoryChanged -= Inventory_onInventoryChanged;
                inventory.onItemAddedClient -= Inventory_onItemAddedClient;
            }

            // Restores the base depth only if one was captured and the camera params still exist.
            if (baseCameraDepth != 0.01337f && !cameraParams.IsNullOrDestroyed())
            {
                cameraParams.data.idealLocalCameraPos.value.z = baseCameraDepth;
            }
        }

        /// <summary>
        /// Uses Death priority so the reset interrupts any running state: "Body" machines move to
        /// MainState unless already there, and "Weapon" machines go to Idle.
        /// </summary>
        public void ResetToNeutral()
        {
            foreach (EntityStateMachine esm in gameObject.GetComponents<EntityStateMachine>())
            {
                if (esm)
                {
                    if (esm.customName == "Body")
                    {
                        if(esm.state.GetType() != typeof(MainState))esm.SetInterruptState(new MainState(), EntityStates.InterruptPriority.Death);
                    }
                    else if (esm.customName == "Weapon")
                    {
                        esm.SetInterruptState(new EntityStates.Idle(), EntityStates.InterruptPriority.Death);
                    }
                }
            }
        }

        public bool SetWeaponState(EntityStates.EntityState newState, EntityStates.InterruptPriority i = EntityStates.InterruptPriority.Skill)
        {
            // Bodies not controlled by a player use Any priority, so their weapon states always
            // interrupt; the return value says whether the machine accepted the state.
            if (!characterBody.isPlayerControlled) i = EntityStates.InterruptPriority.Any;
            return EntityStateMachine.FindByCustomName(gameObject, "Weapon").SetInterruptState(newState, i);
        }

        /// <summary>
        /// Sends clients two messages with this body's network id, the part pickup and an item
        /// notification whose item index comes from the part catalog.
        /// </summary>
        public void ServerGetMonsterPart(int index)
        {
            NetworkIdentity nid = GetComponent<NetworkIdentity>();
            if (!nid) return;

            new SyncMonsterPartPickup(nid.netId, index).Send(NetworkDestination.Clients);
            new SyncItemPickupNotification(nid.netId, (int)PartCatalog.FindItemDefFromPartIndex((MonsterHunter.Modules.PartIndex)index).itemIndex).Send(NetworkDestination.Clients);
        }

        public void ClientGetMonsterPart(int index)
        {
            Debug.Log("MonsterHunterController.ClientGetMonsterPart : Client Get Monster Part");
            // Grants one of the part to the profile of the first local user.
            PartCatalog.AttemptGrantPart((MonsterHunter.Modules.PartIndex)index, LocalUserManager.GetFirstLocalUser().userProfile, 1);
        }
    }
}
