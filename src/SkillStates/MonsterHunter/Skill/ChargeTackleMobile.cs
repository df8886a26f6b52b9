/*
 * Charges a tackle while the third skill input is held. Charge progress grows from 0 to 1 over a
 * duration scaled by attack speed, and is written to the shared monsterHunter component each tick.
 * While charging, the body carries extra mass and an armor buff, moves slowed, and shows a charge
 * effect, a zoom and a tackle crosshair, all undone in OnExit. Reaching full charge triggers a
 * one-time flash, an overlay and an effect rescale. Releasing the input hands the current charge
 * to TackleStartup, which leads on to Tackle.
 */
using EntityStates;
using HG;
using KinematicCharacterController;
using MonsterHunter.Modules;
using R2API.Networking.Interfaces;
using RoR2;
using RoR2.Audio;
using RoR2.Skills;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Networking;
using static MonsterHunter.Modules.MonsterHunterAssets;

namespace MonsterHunter.SkillStates.MonsterHunter.Skill
{
    public class ChargeTackleMobile : BaseMonsterHunterSkillState
    {
        public float baseDuration = 3f;
        private float duration;
        private float stopwatch;
        private bool charged = false;
        private GameObject chargeEffectInstance;
        private uint playID;
        public override void OnEnter()
        {
            base.OnEnter();
            // Higher attack speed fills the charge faster; at attack speed 1.5, full charge takes
            // 3 / 1.5 = 2 seconds.
            duration = (baseDuration) / attackSpeedStat;
            // Mass is raised a hundredfold while charging; OnExit multiplies it by 0.01 to bring
            // it back, so the two steps must stay paired.
            characterMotor.mass *= 100f;
            base.PlaySound("sfx_mh_tackle_charge", loop: true);
            base.PlaySound("sfx_mh_tackle_charge_foley", loop: true);
            // Only this loop's playing ID is kept, because OnExit stops it by that ID.
            playID = base.PlaySound("sfx_mh_tackle_loop", loop: true);
            // The buff is added only where the server is active; OnExit removes it under the same
            // check.
            if (NetworkServer.active)
            {
                base.characterBody.AddBuff(RoR2Content.Buffs.ArmorBoost);
            }
            base.PlayCrossfade("FullBody, Override", "BufferEmpty", 0.1f);
            this.PlayAnimation("Gesture, Override", "ChargeTackle", "Action.playbackRate", duration + 0.5f, 0f);

            // The effect is parented to the thruster muzzle and given zero local offset and
            // rotation so it sits on that child; OnExit destroys it.
            chargeEffectInstance = UnityEngine.Object.Instantiate(MonsterHunterAssets.swordChargeEffect, FindModelChild("ThrusterMuzzle"));
            chargeEffectInstance.transform.localPosition = Vector3.zero;
            chargeEffectInstance.transform.localRotation = Quaternion.identity;

            monsterHunter.SetZoom(1.5f, duration);
            base.characterBody._defaultCrosshairPrefab = tackleCrosshairPrefab;
        }
        public override void OnExit()
        {
            base.OnExit();
            PlayAnimation("Gesture, Override", "BufferEmpty");
            characterMotor.mass *= 0.01f;
            if (NetworkServer.active)
            {
                base.characterBody.RemoveBuff(RoR2Content.Buffs.ArmorBoost);
            }
            if (chargeEffectInstance)
            {
                EntityState.Destroy(chargeEffectInstance);
            }
            base.characterBody._defaultCrosshairPrefab = crosshairPrefab;
            AkSoundEngine.StopPlayingID(playID);
        }
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            stopwatch += Time.fixedDeltaTime;
            base.characterBody.outOfCombatStopwatch = 0f;
            characterBody.isSprinting = false;
            base.StartAimMode(0.1f);
            // Example: with duration 2, after 0.5 seconds the stored value is 0.25; clamping holds
            // it at 1 once the stopwatch passes duration.
            monsterHunter.storedChargeValue = Mathf.Clamp01(Util.Remap(stopwatch, 0f, duration, 0f, 1f));

            // Movement input is scaled down each tick, to three quarters while charging and to
            // half once fully charged.
            if (!charged)
                characterMotor.moveDirection *= 0.75f;
            else
                characterMotor.moveDirection *= 0.5f;

            // The charged flag makes this block run once, on the first tick at or past full
            // duration.
            if (stopwatch >= duration && !charged)
            {
                charged = true;
                PlaySound("sfx_mh_charge_max", loop: true);
                if (modelLocator && modelLocator.modelTransform)
                {
                    TemporaryOverlayInstance temporaryOverlay = TemporaryOverlayManager.AddOverlay(modelLocator.modelTransform.gameObject);
                    temporaryOverlay.duration = 1f;
                    temporaryOverlay.destroyComponentOnEnd = true;
                    temporaryOverlay.originalMaterial = Addressables.LoadAssetAsync<Material>("RoR2/DLC2/Chef/matYesChefOverlay.mat").WaitForCompletion();
                    temporaryOverlay.inspectorCharacterModel = modelLocator.modelTransform.GetComponent<CharacterModel>();
                    temporaryOverlay.alphaCurve = AnimationCurve.EaseInOut(0f, 5f, 1f, 0f);
                    temporaryOverlay.animateShaderAlpha = true;
                }
                if (chargeEffectInstance)
                {
                    chargeEffectInstance.transform.Find("Sparks").localScale = Vector3.one * 0.1f;
                    chargeEffectInstance.transform.Find("Sparks/Backdrop").localScale = Vector3.one * 0.75f;
                    chargeEffectInstance.transform.Find("Sparks/Flare (3)").localScale = Vector3.one * 1.25f;
                    EffectData effectData = new EffectData
                    {
                        origin = chargeEffectInstance.transform.position,
                        rotation = chargeEffectInstance.transform.rotation
                    };
                    EffectManager.SpawnEffect(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/LunarGolem/MuzzleflashLunarGolemTwinShot.prefab").WaitForCompletion(), effectData, transmit: false);
                }
            }
            if (this.charged)
            {
                // Reapplied every tick after full charge with a short 0.1 duration, so the zoom
                // holds only while the state keeps running.
                monsterHunter.SetZoom(-3f, 0.1f);
            }
            if (base.isAuthority)
            {
                // Only the authority decides on release, and the 0.1 second minimum stops a tap
                // from ending the charge on its first tick. Example: releasing after 1 second of a
                // 2 second duration passes a charge of 0.5.
                if (base.inputBank && !base.inputBank.skill3.down && stopwatch >= 0.1f)
                {
                    this.outer.SetNextState(new TackleStartup
                    {
                        charge = Mathf.Clamp01(Util.Remap(stopwatch, 0f, duration, 0f, 1f))
                    });
                    return;
                }
            }
        }
        public override InterruptPriority GetMinimumInterruptPriority()
        {
            // Pain is returned as the lowest priority that may interrupt the charge; an
            // interruption still runs the OnExit cleanup.
            return InterruptPriority.Pain;
        }
    }
}
