/*
 * Holds the greatsword charge for the secondary skill, on the ground or in the air, and hands the
 * built charge to a release state. Each time stopwatch passes the stage time, AddCharge spends one
 * secondary stock, raises charge, shortens the next stage by 10% and plays feedback. With no stock
 * left it stops adding, and the hold runs toward a forced release. Letting go of the button,
 * running out of stock for long enough, or landing during an air charge moves on. The next state
 * is AirSlash in the air, or LeapSlash or SlashStartup on the ground depending on movement input,
 * and each is given charge and the boost flag. OnEnter raises mass and grants armor, and OnExit
 * reverses both.
 */
using System;
using UnityEngine;
using RoR2;
using EntityStates;
using static MonsterHunter.Modules.MonsterHunterAssets;
using MonsterHunter.Content.Survivors;
using MonsterHunter.SkillStates.MonsterHunter.Skill;
using MonsterHunter.Modules;
using static MonsterHunter.Content.Survivors.MonsterHunter;
using RoR2.UI;
using RoR2.Projectile;
using TMPro;
using UnityEngine.Networking;
using UnityEngine.AddressableAssets;
using RoR2.Skills;
using EntityStates.Croco;
using R2API;
using MonsterHunter.SkillStates.MonsterHunter.HunterArts;
using EntityStates.Jellyfish.Weapon;

namespace MonsterHunter.SkillStates.MonsterHunter.Greatsword
{
    public class ChargeSlash : BaseMonsterHunterSkillState
    {
        public float baseDuration = 1f;
        /// <summary>
        /// Multiplier on duration for the forced release once stock is empty. With a duration of
        /// 0.81, the release comes 1.62s after the last stage.
        /// </summary>
        private float lateWindow = 2f;

        /// <summary>
        /// Stages built so far. It starts at 0 and is passed to whichever release state follows.
        /// </summary>
        public int charge = 0;

        // state variables
        private float duration;
        private float stopwatch;

        /// <summary>
        /// Chosen once in OnEnter from grounded status. It fixes the animations, sounds, stage time
        /// and release path for the whole hold.
        /// </summary>
        private bool airSlash = false;
        private bool isBoosted = false;
        
        /// <summary>
        /// Upward speed limit applied every tick.
        /// </summary>
        private float cap = 3f;

        private RoR2.CharacterCameraParams cameraParams;

        protected override bool normalizeModel => true;
        /// <summary>
        /// Turning is allowed only while charging in the air.
        /// </summary>
        protected override bool turningAllowed => airSlash;

        public override void OnEnter()
        {
            base.OnEnter();
            
            duration = baseDuration;
            
            // Mass is multiplied by 100 here and by 0.01 in OnExit, which returns it to its value
            // up to float rounding.
            base.characterMotor.mass *= 100f;

            // A pending boost is used up on entry, so it applies to this charge only.
            isBoosted = monsterHunter.boostTimer > 0f;
            monsterHunter.boostTimer = 0f;

            // The buff is added only where the server is active, paired with the matching removal
            // in OnExit.
            if(NetworkServer.active) base.characterBody.AddBuff(RoR2.RoR2Content.Buffs.ArmorBoost);

            if(!base.isGrounded)
            {
                PlaySound("sfx_mh_foley_02");
                PlaySound("sfx_mh_charge_start");

                if(isBoosted)
                    PlayAnimation("FullBody, Override", "ChargeAirBoosted", "Action.playbackRate", duration, 0f);
                else
                    PlayAnimation("FullBody, Override", "ChargeAir", "Action.playbackRate", duration, 0f);

                // An air charge cuts velocity to a quarter, sets a small upward speed of 3, and
                // uses a 0.36s stage time instead of 1s.
                base.characterMotor.velocity *= 0.25f;
                base.characterMotor.velocity.y = 3f;

                airSlash = true;

                duration = 0.36f;
            }
            else
            {
                PlaySound("sfx_mh_foley_01");
                PlaySound("sfx_mh_charge_start");
                PlayCrossfade("FullBody, Override", "ChargeGroundStart", "Action.playbackRate", duration * 0.5f, 0.1f);
            }
        }

        public override void OnExit()
        {
            base.OnExit();

            base.characterMotor.mass *= 0.01f;

            if(NetworkServer.active) base.characterBody.RemoveBuff(RoR2.RoR2Content.Buffs.ArmorBoost);
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            stopwatch += Time.fixedDeltaTime;

            monsterHunter.jumpLockoutStopwatch = 0.100f;
            characterBody.outOfCombatStopwatch = 0f;
            characterBody.isSprinting = false;

            if(airSlash) StartAimMode(0.1f, false);

            // For example, charge 2 gives 0.25 - 4 = -3.75.
            monsterHunter.SetZoom(0.25f + charge * -2f, 1f);

            // upward speed cap
            if (base.characterMotor.velocity.y >= cap)
            {
                base.characterMotor.velocity.y = cap;
            }

            // On the ground the player cannot move, and in the air steering is reduced to 75%.
            if(base.isGrounded)
                base.characterMotor.moveDirection *= 0f;
            else
                base.characterMotor.moveDirection *= 0.75f;

            // Rising speed in the air is scaled by the hunter's fallSpeedModifier each tick.
            if (base.characterMotor.velocity.y > 0f && airSlash)
            {
                base.characterMotor.velocity.y *= monsterHunter.fallSpeedModifier;
            }
            
            // With no stock left AddCharge does nothing and stopwatch keeps growing. After twice
            // the stage time, the authority forces the release as if the button had been let go.
            if(base.skillLocator && base.skillLocator.secondary && base.skillLocator.secondary.stock == 0)
            {
                if (stopwatch >= duration * lateWindow)
                {
                    if (base.isAuthority)
                    {
                        if (airSlash)
                        {
                            outer.SetNextState(new AirSlash{ charge = charge, isBoosted = isBoosted });
                            return;
                        }
                        else if (inputBank.moveVector.magnitude > 0.1f)
                        {
                            outer.SetNextState(new LeapSlash { charge=charge, isBoosted = isBoosted });
                        }
                        else
                        {
                            outer.SetNextState(new SlashStartup { charge = charge, isBoosted = isBoosted });
                        }
                        return;
                    }
                }
            }

            // For example, the first ground stage is 1 × 0.5 = 0.5s, and with all three FOCUS
            // enchantments it is divided by 1.1 × 1.2 × 1.3 = 1.716, about 0.29s. Air stages and
            // later ground stages get no halving.
            float finalDuration = duration;

            // StandStill bonus
            if ((charge == 0 && !airSlash) ) finalDuration *= 0.5f;

            if (HasEnchantment("FOCUS1")) finalDuration /= 1.1f;
            if (HasEnchantment("FOCUS2")) finalDuration /= 1.2f;
            if (HasEnchantment("FOCUS3")) finalDuration /= 1.3f;

            // stopwatch is reset inside AddCharge, so each stage is timed from the previous one.
            if (stopwatch >= finalDuration)
            {
                AddCharge();
            }

            if(base.isAuthority)
            {
                if(!airSlash)
                {
                    // A ground release is taken only after 0.4s in the state, so a quick tap still
                    // charges for that long. Moving picks LeapSlash, and standing still picks
                    // SlashStartup.
                    if (inputBank && !inputBank.skill2.down && base.fixedAge >= (1f-0.6f))
                    {
                        if (inputBank.moveVector.magnitude > 0.1f)
                        {
                            outer.SetNextState(new LeapSlash { charge=charge, isBoosted = isBoosted });
                        }
                        else
                        {
                            outer.SetNextState(new SlashStartup { charge=charge, isBoosted = isBoosted });
                        }
                    }
                }
                else
                {
                    // The air release needs 0.25s in the state, and landing at any time also
                    // releases into AirSlash.
                    if (inputBank && !inputBank.skill2.down && base.fixedAge >= (1f - 0.75f))
                    {
                        outer.SetNextState(new AirSlash{ charge=charge, isBoosted=isBoosted });
                        return;
                    }
                    else if(base.isGrounded)
                    {
                        outer.SetNextState(new AirSlash{ charge=charge, isBoosted=isBoosted });
                    }
                }
            }
        }

        private void AddCharge()
        {
            // With no stock there is no further stage. Stock is only read when skillLocator and
            // the secondary slot exist.
            if(base.skillLocator && base.skillLocator.secondary && base.skillLocator.secondary.stock == 0) return;

            charge++;
            stopwatch = 0f;
            
            if(base.skillLocator && base.skillLocator.secondary)
            base.skillLocator.secondary.DeductStock(1);

            // Each stage is 10% shorter, so without enchantments ground stages run 0.5 (halved),
            // 0.9 and 0.81 seconds.
            duration *= 0.9f;

            if(!airSlash)
            {
                PlayAnimation("FullBody, Override", "ChargeGround", "Action.playbackRate", duration, 0f);
            }
            
            // Past charge 3 the third sound repeats at a rising pitch: charge 4 plays at 2.5 and
            // charge 5 at 3.
            float pitch = 0.5f + charge * 0.5f;

            if(!airSlash)
            {
                if (HasEnchantment("ROCKSTEADY")) TryStun();

                if(charge == 1) PlaySound("sfx_mh_charge2_01");
                else if(charge == 2) PlaySound("sfx_mh_charge2_02");
                else if(charge == 3) PlaySound("sfx_mh_charge2_03");
                else PlaySound("sfx_mh_charge2_03", pitch);
            
                EffectManager.SpawnEffect(MonsterHunterAssets.groundPunchEffectPrefab, new EffectData{ origin = this.transform.position + Vector3.up * -1.1f, rotation = Quaternion.identity, scale = 1f}, false);
            }
            else
            {
                if(charge == 1) PlaySound("sfx_mh_charge2_01_air");
                else if(charge == 2) PlaySound("sfx_mh_charge2_02_air");
                else if(charge == 3) PlaySound("sfx_mh_charge2_03_air");
                else PlaySound("sfx_mh_charge2_03_air", pitch);
            }

            // Flashes the model with an overlay whose alpha eases from 1 to 0 over 0.5s. The
            // material is loaded synchronously with WaitForCompletion.
            if(base.modelLocator && base.modelLocator.modelTransform)
            {
                TemporaryOverlayInstance temporaryOverlayInstance = RoR2.TemporaryOverlayManager.AddOverlay(base.modelLocator.modelTransform.gameObject);
                temporaryOverlayInstance.duration = 0.5f;
                temporaryOverlayInstance.destroyComponentOnEnd = true;
                temporaryOverlayInstance.originalMaterial = Addressables.LoadAssetAsync<Material>("RoR2/Base/CritOnUse/matFullCrit.mat").WaitForCompletion();
                temporaryOverlayInstance.inspectorCharacterModel = base.modelLocator.modelTransform.GetComponent<CharacterModel>();
                temporaryOverlayInstance.alphaCurve = AnimationCurve.EaseInOut(0f, 1f, 1f, 0f);
                temporaryOverlayInstance.animateShaderAlpha = true;
            }
        }

        /// <summary>
        /// Fires a zero-damage blast on the authority with radius 5 around the hunter. It stuns for
        /// 1s, lifts targets with 500 upward force, ignores line of sight and never hits the
        /// hunter.
        /// </summary>
        private void TryStun()
        {
            PlaySound("sfx_rob_heavyboot_land");

            if(isAuthority)
            {
                BlastAttack blastAttack = new BlastAttack();

                blastAttack.radius = 5f;
                blastAttack.procCoefficient = 1f;
                blastAttack.position = base.transform.position;
                blastAttack.attacker = base.gameObject;
                blastAttack.crit = false;
                blastAttack.baseDamage = 0f;
                blastAttack.falloffModel = BlastAttack.FalloffModel.None;
                blastAttack.baseForce = 0f;
                blastAttack.bonusForce = Vector3.up * 500f;
                blastAttack.teamIndex = TeamComponent.GetObjectTeam(blastAttack.attacker);
                blastAttack.damageType = DamageType.NonLethal | DamageType.BypassArmor | DamageType.Stun1s | DamageType.BypassBlock;
                blastAttack.attackerFiltering = AttackerFiltering.NeverHitSelf;
                blastAttack.losType = BlastAttack.LoSType.None;
                
                blastAttack.Fire();
            }
        }
        /// <summary>
        /// Only Pain priority or higher can interrupt the charge.
        /// </summary>
        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Pain;
        }
        
    }
}
