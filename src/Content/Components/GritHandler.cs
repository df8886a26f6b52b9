/*
 * Tracks grit, a value that rises each physics tick by the fraction of maximum health just lost,
 * is capped at 0.5, and is cleared on death or at full health. Grit drains once the body has
 * stayed out of danger for a delay. TryProc spends it: with the RAVENOUS enchantment, which it
 * looks up on MonsterHunterController, the whole amount heals at once on the server; otherwise it
 * becomes a three-second regen paid in 0.125-second ticks. An 8-second cooldown blocks both
 * gaining grit and spending it, and sounds, overlays and particles mark reaching the cap, spending
 * and the end of the cooldown.
 */
using MonsterHunter.Modules;
using R2API.Networking;
using R2API.Networking.Interfaces;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.AddressableAssets;

namespace MonsterHunter.Content.Components
{
    public class GritHandler : MonoBehaviour
    {
        /// <summary>
        /// Lifetime in seconds of the second, longer overlay that AddGritOverlay puts on the model.
        /// </summary>
        public float overlayDuration = 3.5f;
        /// <summary>
        /// TryProc does nothing unless grit is strictly above this amount.
        /// </summary>
        public float minimumAmount = 0.1f;

        /// <summary>
        /// Seconds without fresh grit gain, and out of danger, before decay starts; each gain and
        /// each tick in danger resets the countdown to this value.
        /// </summary>
        private float decayDelay = 3f;
        private float decayStopwatch = 0f;
        /// <summary>
        /// Grit lost per second while decaying; at 0.25 a full 0.5 bar empties in 2 seconds.
        /// </summary>
        private float decayRate = 0.25f;
        /// <summary>
        /// Reassigned from cooldown at the end of every FixedUpdate, so at the start of a tick it
        /// still holds the previous tick's value.
        /// </summary>
        public bool onCooldown = false;

        private CharacterBody characterBody;
        private HealthComponent healthComponent;
        private MonsterHunterController monsterHunter;

        /// <summary>
        /// Health fraction from the previous tick, compared with the current one to measure damage;
        /// it starts at 0, so the first tick adds no grit.
        /// </summary>
        private float cachedHealth;

        private float cooldown;

        /// <summary>
        /// Total fraction of full health granted by the current regen; remainingRegenAmount counts
        /// down from it as TryHeal pays out.
        /// </summary>
        public float regenAmount;
        public float remainingRegenAmount;
        /// <summary>
        /// Current health plus the unpaid regen in hit points while regen runs, otherwise 0.
        /// </summary>
        public float predictedHealth;
        public float regenTimer;
        private float regenTickStopwatch;

        /// <summary>
        /// Stored as a fraction of full health, between 0 and the 0.5 cap.
        /// </summary>
        public float grit { get; private set; }

        /// <summary>
        /// Makes MaxGritEffect fire once each time the cap is reached, not on every tick spent at
        /// the cap.
        /// </summary>
        private bool isMax = false;

        private ParticleSystem gritMaxEffect;
        private ParticleSystem gritHealEffect;

        /// <summary>
        /// Borrowed from the controller, so it is only usable after the controller's Awake has set
        /// it, which is why InitVFX runs in Start.
        /// </summary>
        private ChildLocator childLocator => monsterHunter.childLocator;

        private void Awake()
        {
            characterBody = GetComponent<CharacterBody>();
            healthComponent = GetComponent<HealthComponent>();
            monsterHunter = GetComponent<MonsterHunterController>();
        }

        private void Start()
        {
            InitVFX();
        }

        /// <summary>
        /// Either particle system stays null if its child is missing; HandleVFX checks both before
        /// use.
        /// </summary>
        private void InitVFX()
        {
            if (childLocator)
            {
                Transform gritMaxTransform = childLocator.FindChild("GritMaxEffect");
                if (gritMaxTransform)
                {
                    gritMaxEffect = gritMaxTransform.GetComponent<ParticleSystem>();
                }
                Transform gritHealTransform = childLocator.FindChild("GritHealEffect");
                if (gritHealTransform)
                {
                    gritHealEffect = gritHealTransform.GetComponent<ParticleSystem>();
                }
            }
        }

        /// <summary>
        /// Counted down every fixed tick; canBomb is true once it reaches zero or below.
        /// </summary>
        public float bombCD = 0f;
        public bool canBomb => bombCD <= 0f;

        private void FixedUpdate()
        {
            // Timers count down without a floor and may go well below zero; every check below
            // compares them against zero.
            decayStopwatch -= Time.fixedDeltaTime;
            cooldown -= Time.fixedDeltaTime;
            regenTimer -= Time.fixedDeltaTime;
            regenTickStopwatch -= Time.fixedDeltaTime;
            bombCD -= Time.fixedDeltaTime;

            // Because onCooldown still holds the previous tick's value, this runs on exactly the
            // tick the cooldown runs out.
            if (onCooldown && cooldown <= 0f)
            {
                Util.PlaySound("sfx_mh_passive_ready", base.gameObject);
                if (characterBody.modelLocator && characterBody.modelLocator.modelTransform)
                {
                    TemporaryOverlayInstance temporaryOverlayInstance2 = TemporaryOverlayManager.AddOverlay(characterBody.modelLocator.modelTransform.gameObject);
                    temporaryOverlayInstance2.duration = 0.25f;
                    temporaryOverlayInstance2.destroyComponentOnEnd = true;
                    temporaryOverlayInstance2.originalMaterial = Addressables.LoadAssetAsync<Material>("RoR2/DLC2/Chef/matYesChefOverlay.mat").WaitForCompletion();
                    temporaryOverlayInstance2.inspectorCharacterModel = characterBody.modelLocator.modelTransform.GetComponent<CharacterModel>();
                    temporaryOverlayInstance2.alphaCurve = AnimationCurve.EaseInOut(0f, 5f, 1f, 0f);
                    temporaryOverlayInstance2.animateShaderAlpha = true;
                }
            }

            // With FORTIFY the authority spends grit automatically at 30% health or below;
            // TryProc's own cooldown and minimum checks stop this repeating every tick.
            if (Util.HasEffectiveAuthority(base.gameObject) && monsterHunter && monsterHunter.HasEnchantment("FORTIFY"))
            {
                if (healthComponent && healthComponent.alive && healthComponent.healthFraction <= 0.3f)
                {
                    TryProc();
                }
            }

            if (healthComponent)
            {
                if (!healthComponent.alive)
                {
                    grit = 0f;
                }
                else
                {
                    // Only drops in health count, and only outside the cooldown; health falling
                    // from 0.8 to 0.6 in one tick adds 0.2 grit.
                    if (cachedHealth > healthComponent.healthFraction && cooldown <= 0f)
                    {
                        grit += cachedHealth - healthComponent.healthFraction;
                        decayStopwatch = decayDelay;
                    }
                    cachedHealth = healthComponent.healthFraction;
                    // Clamps to the cap and plays the max effect only on the tick the cap is first
                    // reached.
                    if (grit >= 0.5f)
                    {
                        if (!isMax) MaxGritEffect();
                        grit = 0.5f;
                        isMax = true;
                    }
                    else
                    {
                        isMax = false;
                    }
                    // Being at full health wipes the bank, so healing to full discards stored
                    // grit.
                    if (healthComponent.healthFraction >= 1f) grit = 0f;
                }
            }

            // While the body is in danger the decay countdown is held at its full delay, so decay
            // begins only decayDelay seconds after leaving danger.
            if (characterBody && !characterBody.outOfDanger)
            {
                decayStopwatch = decayDelay;
            }
            if (decayStopwatch <= 0f)
            {
                TryDecay();
            }

            if (regenTimer > 0f)
            {
                if (regenTickStopwatch <= 0f)
                {
                    // A 0.125-second interval gives 24 heal ticks over the 3-second regen that
                    // TryProc sets.
                    regenTickStopwatch = 0.125f;
                    TryHeal();
                }
                float remainingRegenAmt = remainingRegenAmount;

                predictedHealth = healthComponent.health + (remainingRegenAmt * healthComponent.fullHealth);
            }
            else
            {
                // Clears regenAmount so HandleVFX stops the heal particles; remainingRegenAmount
                // is left as it was.
                regenAmount = 0f;
                predictedHealth = 0f;
            }

            HandleVFX();

            onCooldown = cooldown > 0f;
        }

        /// <summary>
        /// Plays the heal particles while a regen with a positive amount runs, and the max
        /// particles while grit is capped, hiding the latter during regen.
        /// </summary>
        private void HandleVFX()
        {
            if (gritHealEffect)
            {
                if (regenTimer > 0f && regenAmount > 0f)
                {
                    if (!gritHealEffect.isPlaying) gritHealEffect.Play();
                }
                else if (gritHealEffect.isPlaying) gritHealEffect.Stop();
            }
            if (gritMaxEffect)
            {
                if (grit >= 0.5f && regenTimer <= 0f)
                {
                    if (!gritMaxEffect.isPlaying) gritMaxEffect.Play();
                }
                else
                {
                    if (gritMaxEffect.isPlaying) gritMaxEffect.Stop();
                }
            }
        }

        /// <summary>
        /// Pays regenAmount / 3 / 8 per tick, which spreads it over 3 seconds at 8 ticks a second;
        /// grit 0.3 gives 0.0125 of full health per tick, 0.3 over 24 ticks. Only the server heals,
        /// but every instance lowers remainingRegenAmount.
        /// </summary>
        private void TryHeal()
        {
            if (!healthComponent) return;

            float tickAmount = regenAmount;
            tickAmount /= 3;
            tickAmount /= 8;

            remainingRegenAmount -= tickAmount;

            if (NetworkServer.active) healthComponent.Heal(tickAmount * healthComponent.fullHealth, default(ProcChainMask), false);
        }

        private void TryDecay()
        {
            // Clamp01 stops grit at 0 instead of going negative.
            grit = Mathf.Clamp01(grit - (decayRate * Time.fixedDeltaTime));
        }

        /// <summary>
        /// Sends a SyncGritProc message with this object's network id to clients, and returns
        /// silently when there is no NetworkIdentity.
        /// </summary>
        public void TryProcAuthority()
        {
            NetworkIdentity nid = GetComponent<NetworkIdentity>();
            if (!nid) return;

            new SyncGritProc(nid.netId).Send(NetworkDestination.Clients);
        }

        /// <summary>
        /// Both branches play the same sounds, start an 8-second cooldown, show an overlay scaled
        /// by the grit spent and then zero grit; they differ only in how the heal is delivered.
        /// </summary>
        public void TryProc()
        {
            if (cooldown > 0f) return;
            if (grit <= minimumAmount) return;

            // RAVENOUS cancels any running regen and heals the full grit amount at once.
            if (monsterHunter.HasEnchantment("RAVENOUS"))
            {
                Util.PlaySound("sfx_heartsteel", base.gameObject);
                Util.PlaySound("sfx_mh_passive_heal", base.gameObject);
                cooldown = 8f;

                regenTimer = 0f;
                regenAmount = 0f;
                remainingRegenAmount = 0f;

                // For example, grit 0.4 on a body with 1000 maximum health heals 400 in one call.
                if (NetworkServer.active) healthComponent.Heal(grit * healthComponent.fullHealth, default(ProcChainMask), false);
                AddGritOverlay(grit);

                grit = 0f;
            }
            else
            {
                Util.PlaySound("sfx_heartsteel", base.gameObject);
                Util.PlaySound("sfx_mh_passive_heal", base.gameObject);
                cooldown = 8f;

                // Turns grit into a 3-second regen that FixedUpdate pays out through TryHeal.
                regenTimer = 3f;
                regenAmount = grit;
                remainingRegenAmount = grit;

                AddGritOverlay(grit);

                grit = 0f;
            }
        }

        /// <summary>
        /// Adds two fading overlays whose starting alphas grow with the grit spent: a one-second
        /// flash, then a longer fade that lasts overlayDuration.
        /// </summary>
        private void AddGritOverlay(float cachedGrit)
        {
            if (characterBody.modelLocator && characterBody.modelLocator.modelTransform)
            {
                // Maps grit from 0 to 0.5 onto alpha 0.25 to 3; grit 0.25 starts the flash at
                // 1.625.
                float alpha = Util.Remap(cachedGrit, 0f, 0.5f, 0.25f, 3f);
                TemporaryOverlayInstance temporaryOverlayInstance = TemporaryOverlayManager.AddOverlay(characterBody.modelLocator.modelTransform.gameObject);
                temporaryOverlayInstance.duration = 1f;
                temporaryOverlayInstance.destroyComponentOnEnd = true;
                temporaryOverlayInstance.originalMaterial = MonsterHunterAssets.gritOverlay1;
                temporaryOverlayInstance.inspectorCharacterModel = characterBody.modelLocator.modelTransform.GetComponent<CharacterModel>();
                temporaryOverlayInstance.alphaCurve = AnimationCurve.EaseInOut(0f, alpha, 1f, 0f);
                temporaryOverlayInstance.animateShaderAlpha = true;

                alpha = Util.Remap(cachedGrit, 0f, 0.5f, 0.25f, 1f);
                TemporaryOverlayInstance temporaryOverlayInstance2 = TemporaryOverlayManager.AddOverlay(characterBody.modelLocator.modelTransform.gameObject);
                temporaryOverlayInstance2.duration = overlayDuration;
                temporaryOverlayInstance2.destroyComponentOnEnd = true;
                temporaryOverlayInstance2.originalMaterial = MonsterHunterAssets.gritOverlay2;
                temporaryOverlayInstance2.inspectorCharacterModel = characterBody.modelLocator.modelTransform.GetComponent<CharacterModel>();
                temporaryOverlayInstance2.alphaCurve = AnimationCurve.EaseInOut(0f, alpha, 1f, 0f);
                temporaryOverlayInstance2.animateShaderAlpha = true;
            }
        }

        /// <summary>
        /// Plays the cap sound and two short overlays, one half-second grit flash at alpha 2 and
        /// one quarter-second flash using the game's chef material.
        /// </summary>
        private void MaxGritEffect()
        {
            Util.PlaySound("sfx_mh_grit_max", gameObject);

            if (characterBody.modelLocator && characterBody.modelLocator.modelTransform)
            {
                float alpha = 2f;
                TemporaryOverlayInstance temporaryOverlayInstance = TemporaryOverlayManager.AddOverlay(characterBody.modelLocator.modelTransform.gameObject);
                temporaryOverlayInstance.duration = 0.5f;
                temporaryOverlayInstance.destroyComponentOnEnd = true;
                temporaryOverlayInstance.originalMaterial = MonsterHunterAssets.gritOverlay1;
                temporaryOverlayInstance.inspectorCharacterModel = characterBody.modelLocator.modelTransform.GetComponent<CharacterModel>();
                temporaryOverlayInstance.alphaCurve = AnimationCurve.EaseInOut(0f, alpha, 1f, 0f);
                temporaryOverlayInstance.animateShaderAlpha = true;

                TemporaryOverlayInstance temporaryOverlayInstance2 = TemporaryOverlayManager.AddOverlay(characterBody.modelLocator.modelTransform.gameObject);
                temporaryOverlayInstance2.duration = 0.25f;
                temporaryOverlayInstance2.destroyComponentOnEnd = true;
                temporaryOverlayInstance2.originalMaterial = Addressables.LoadAssetAsync<Material>("RoR2/DLC2/Chef/matYesChefOverlay.mat").WaitForCompletion();
                temporaryOverlayInstance2.inspectorCharacterModel = characterBody.modelLocator.modelTransform.GetComponent<CharacterModel>();
                temporaryOverlayInstance2.alphaCurve = AnimationCurve.EaseInOut(0f, 5f, 1f, 0f);
                temporaryOverlayInstance2.animateShaderAlpha = true;
            }
        }
    }
}
