/*
 * Main movement state for the hunter, layering animator upkeep, super-sprint sliding, emotes and
 * jump rules over the stock character main state. Each FixedUpdate writes combat, air, aim and
 * movement parameters to the animator and sets the super-sprint flag from sprintTimer. HandleSlide
 * then asks the MomentumController whether the hunter slides, raises the sprint multiplier and
 * starts or stops the slide effect and looping sound. Update, on the authority only, reads the
 * configured emote keys and interrupts this machine or the Weapon machine. Jumps are refused while
 * the controller's jump lockout is positive, which the charging tackle keeps refreshing.
 */
using BepInEx.Configuration;
using EntityStates;
using MonsterHunter.Content.Components;
using MonsterHunter.Modules;
using MonsterHunter.SkillStates.Emote;
using RoR2;
using UnityEngine;

namespace MonsterHunter.SkillStates.MonsterHunter
{
    public class MainState : GenericCharacterMain
    {
        //Animator
        private Animator animator;

        //Emoting
        public LocalUser localUser;

        //MonsterHunter
        private MonsterHunterController monsterHunter;

        //Momentum
        private MomentumController momentumController;

        //Super sprint (so annoying)
        private float sprintTimer = 0;
        /// <summary>
        /// Remembers the previous super-sprint state, so the sprint sound plays only on the tick
        /// the super sprint begins.
        /// </summary>
        private bool wasSprinting = false;

        private bool wasGrounded2 = false;

        /// <summary>
        /// Recomputed every tick by HandleSlide; the effect instance and sound ID belong to the
        /// current slide and are released when it stops.
        /// </summary>
        private bool isSliding = false;
        private GameObject slideEffectInstance;
        /// <summary>
        /// Sound engine playing ID of the slide loop, stopped in HandleSlide and OnExit; 0 until a
        /// slide starts.
        /// </summary>
        private uint slidePlayID = 0;

        public override void OnEnter()
        {
            base.OnEnter();
            animator = base.modelAnimator;

            monsterHunter = base.GetComponent<MonsterHunterController>();
            momentumController = base.GetComponent<MomentumController>();

            // Finds the local user that owns this body, so emote keys can be ignored while that
            // user's UI has focus.
            this.FindLocalUser();
        }

        public override void OnExit()
        {
            base.OnExit();
            // Stops the slide loop so it does not keep playing after the state is left, and ends
            // a running slide's speed and effect the way HandleSlide does.
            AkSoundEngine.StopPlayingID(slidePlayID);
            if (isSliding)
            {
                characterBody.sprintingSpeedMultiplier = 1.45f;
                characterBody.RecalculateStats();
                if (slideEffectInstance) EntityState.Destroy(slideEffectInstance);
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            if (animator)
            {
                bool inCombat = false;
                // Counts as in combat when either the danger timer or the combat timer has not run
                // out.
                if (!this.characterBody.outOfDanger || !this.characterBody.outOfCombat) inCombat = true;

                animator.SetBool("inCombat", inCombat);

                if (this.isGrounded) animator.SetFloat("airBlend", 0f);
                else animator.SetFloat("airBlend", 1f);

                animator.SetFloat("aimDir", this.inputBank.aimDirection.y);

                // The moving value eases toward 1 while there is input or the body is airborne,
                // and toward 0 otherwise, by 5 times the fixed delta per tick. At 50 ticks per
                // second, a value of 0 reaches 0.1 after one tick.
                if (this.inputBank.moveVector != Vector3.zero || !this.isGrounded) animator.SetFloat("moving", Mathf.Lerp(animator.GetFloat("moving"), 1f, Time.fixedDeltaTime * 5f));
                else animator.SetFloat("moving", Mathf.Lerp(animator.GetFloat("moving"), 0f, Time.fixedDeltaTime * 5f));


                
            }

            // Sprinting counts sprintTimer up and anything else resets it; a sprintTimer of 1 or
            // more counts as super sprinting.
            if (characterBody.isSprinting) sprintTimer += Time.fixedDeltaTime;
            else sprintTimer = 0f;
            if (sprintTimer >= 1f) // super sprinting
            {
                if (!wasSprinting)
                {
                    Util.PlaySound("sfx_dante_sprint", gameObject);

                    EffectData effectData = new EffectData();
                    effectData.rotation = Util.QuaternionSafeLookRotation(base.characterDirection.forward);
                    effectData.origin = characterBody.corePosition;
                }

                wasSprinting = true;
                animator.SetBool("isSuperSprinting", true);
            }

            else
            {
                wasSprinting = false;
                animator.SetBool("isSuperSprinting", false);
            }

            HandleSlide();
        }

        private void HandleSlide()
        {
            // The base multiplier is written every tick, so when a slide ends sprinting returns to
            // 1.45.
            characterBody.sprintingSpeedMultiplier = 1.45f;

            if(sprintTimer >= 1f)
            {
                // Momentum calculation is switched on while super sprinting, and a desired
                // momentum of 0.5 or more turns the slide on.
                momentumController.shouldCalc = true;
                if (momentumController.desiredMomentum >= 0.5f) isSliding = true;
                else isSliding = false;
            }
            else
            {
                isSliding = false;
            }

            animator.SetBool("isSliding", isSliding);

            if(isSliding)
            {
                characterBody.sprintingSpeedMultiplier = 1.75f;
                if (!slideEffectInstance)
                {
                    // Stats are recalculated when a slide starts and when it ends, so the changed
                    // sprint multiplier takes effect.
                    characterBody.RecalculateStats();
                    // Reuses the stock slide effect under the model's Root child when that prefab
                    // is present.
                    if (EntityStates.Commando.SlideState.slideEffectPrefab) slideEffectInstance = GameObject.Instantiate(EntityStates.Commando.SlideState.slideEffectPrefab, FindModelChild("Root"));
                    slidePlayID = Util.PlaySound("sfx_dante_slide_loop", gameObject);
                }
            }
            else
            {
                if (slideEffectInstance)
                {
                    characterBody.RecalculateStats();
                    EntityState.Destroy(slideEffectInstance);
                }

                // The loop sound is stopped on every tick without a slide.
                AkSoundEngine.StopPlayingID(slidePlayID);
            }
        }

        public override void Update()
        {
            base.Update();

            // Keys are read only on the authority copy. The standing emotes also need ground
            // contact; the music toggle does not.
            if (base.isAuthority)
            {
                if (this.characterMotor.isGrounded)
                {
                    this.CheckEmote<Rest>(Config.restKey);
                    this.CheckEmote<Taunt>(Config.tauntKey);
                }
                this.CheckMovingEmote<ToggleMusic>(Config.danceKey);
            }
        }

        public override void ProcessJump()
        {
            // Jumps are refused while the controller's lockout stopwatch is above zero.
            if (monsterHunter && monsterHunter.jumpLockoutStopwatch > 0) return;

            base.ProcessJump();
        }

        public override bool TryPerformJump(float horizontalBonus, float verticalBonus)
        {
            // The jump sound plays on every attempt that reaches this method, whatever the base
            // call returns.
            Util.PlaySound("sfx_mh_jump", gameObject);

            return base.TryPerformJump(horizontalBonus, verticalBonus);
        }

        private bool HasItem(ItemDef itemDef)
        {
            if (characterBody && characterBody.inventory)
            {
                return characterBody.inventory.GetItemCount(itemDef) > 0;
            }
            return false;
        }

        private void CheckEmote(KeyCode keybind, EntityState state)
        {
            if (Input.GetKeyDown(keybind))
            {
                if (!this.localUser.isUIFocused)
                {
                    this.outer.SetInterruptState(state, InterruptPriority.Any);
                }
            }
        }

        /// <summary>
        /// Looks for the local user again on each press, in case it was not found on entry. The
        /// emote is skipped when there is no local user or its UI has focus.
        /// </summary>
        private void CheckEmote<T>(ConfigEntry<KeyboardShortcut> keybind) where T : EntityState, new()
        {
            if (Config.GetKeyPressed(keybind))
            {
                FindLocalUser();
                if (localUser != null && !this.localUser.isUIFocused)
                {
                    // Priority Any lets the emote replace the current state on this machine.
                    this.outer.SetInterruptState(new T(), InterruptPriority.Any);
                }
            }
        }

        private void CheckMovingEmote<T>(ConfigEntry<KeyboardShortcut> keybind) where T : EntityState, new()
        {
            if (Config.GetKeyPressed(keybind))
            {
                FindLocalUser();
                if (localUser != null && !this.localUser.isUIFocused)
                {
                    // Only the machine named Weapon receives the moving emote, so this movement
                    // state keeps running.
                    foreach(EntityStateMachine esm in gameObject.GetComponents<EntityStateMachine>())
                    {
                        if (esm.customName == "Weapon") esm.SetInterruptState(new T(), InterruptPriority.Any);
                    }
                }
            }
        }

        private void FindLocalUser()
        {
            // Matches by cached body; localUser stays null for a body that no local user controls.
            if (localUser == null)
            {
                if (this.characterBody)
                {
                    foreach (LocalUser localUser in LocalUserManager.readOnlyLocalUsersList)
                    {
                        if (localUser.cachedBody == this.characterBody)
                        {
                            this.localUser = localUser;
                            break;
                        }
                    }
                }
            }
        }
    }
}
