// Stand-in for the game's entity state classes (EntityStates namespace), which can't be had here.
// A state runs inside an EntityStateMachine: OnEnter, FixedUpdate (advancing fixedAge), Update
// (advancing age) and OnExit; helpers reach the body's components. Animation and sound calls only
// record what was asked, as nothing is played.
using RoR2;
using RoR2.Skills;
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace EntityStates
{
    public enum InterruptPriority { Any, Skill, PrioritySkill, Pain, Frozen, Vehicle, Death }

    public struct SerializableEntityStateType
    {
        public Type stateType { get; }
        public SerializableEntityStateType(Type stateType) { this.stateType = stateType; }
    }

    public class EntityState
    {
        public EntityStateMachine outer;
        public float fixedAge { get; set; }
        public float age { get; set; }
        public GameObject gameObject => outer.gameObject;
        public Transform transform => gameObject.transform;
        public bool isAuthority => outer.networkIdentity == null || outer.networkIdentity.hasAuthority;
        public CharacterBody characterBody => GetComponent<CharacterBody>();
        public CharacterMotor characterMotor => GetComponent<CharacterMotor>();
        public CharacterDirection characterDirection => GetComponent<CharacterDirection>();
        public InputBankTest inputBank => GetComponent<InputBankTest>();
        public SkillLocator skillLocator => GetComponent<SkillLocator>();
        public HealthComponent healthComponent => GetComponent<HealthComponent>();
        public TeamComponent teamComponent => GetComponent<TeamComponent>();
        public ModelLocator modelLocator => GetComponent<ModelLocator>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Transform cachedModelTransform => GetModelTransform();
        protected Animator modelAnimator => GetModelAnimator();
        public static string lastAnimation;

        public virtual void OnEnter() { }
        public virtual void FixedUpdate() { fixedAge += Time.fixedDeltaTime; }
        public virtual void Update() { age += Time.deltaTime; }
        public virtual void OnExit() { }
        public virtual InterruptPriority GetMinimumInterruptPriority() => InterruptPriority.Any;
        public virtual void OnSerialize(NetworkWriter writer) { }
        public virtual void OnDeserialize(NetworkReader reader) { }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public static void Destroy(UnityEngine.Object obj) => UnityEngine.Object.Destroy(obj);
        public Transform GetModelTransform() => modelLocator ? modelLocator.modelTransform : null;
        public Animator GetModelAnimator() { Transform t = GetModelTransform(); return t ? t.GetComponent<Animator>() : null; }
        public ChildLocator GetModelChildLocator() { Transform t = GetModelTransform(); return t ? t.GetComponent<ChildLocator>() : null; }
        public Transform FindModelChild(string childName) { ChildLocator l = GetModelChildLocator(); return l ? l.FindChild(childName) : null; }
        public TeamIndex GetTeam() => teamComponent ? teamComponent.teamIndex : TeamIndex.None;
        public Ray GetAimRay() => inputBank ? new Ray(inputBank.aimOrigin, inputBank.aimDirection) : new Ray(transform.position, transform.forward);
        public void StartAimMode(float duration = 2f) { if (characterBody) characterBody.SetAimTimer(duration); }
        /// <summary>
        /// snap is ignored here; in the game it turns the character to face the aim at once.
        /// </summary>
        public void StartAimMode(float duration, bool snap) => StartAimMode(duration);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : UnityEngine.Object => UnityEngine.Object.Instantiate(original, position, rotation);

        public void PlayAnimation(string layerName, string animationStateName) => lastAnimation = layerName + "/" + animationStateName;
        public void PlayAnimation(string layerName, string animationStateName, string playbackRateParam, float duration, float transition = 0f) => PlayAnimation(layerName, animationStateName);
        public void PlayCrossfade(string layerName, string animationStateName, float crossfadeDuration) => PlayAnimation(layerName, animationStateName);
        public void PlayCrossfade(string layerName, string animationStateName, string playbackRateParam, float duration, float crossfadeDuration) => PlayAnimation(layerName, animationStateName);
        public uint PlaySound(string soundName, bool loop = false) => Util.PlaySound(soundName, gameObject);
    }

    public class BaseState : EntityState
    {
        public struct HitStopCachedState
        {
            public Vector3 characterVelocity;
            public string playbackName;
            public float playbackRate;
        }

        /// <summary>
        /// These read the body's live stats on each access, whereas the game's BaseState copies
        /// them once when the state is entered. A stat change mid-state therefore shows up here but
        /// not in the game.
        /// </summary>
        public float attackSpeedStat => characterBody ? characterBody.attackSpeed : 1f;
        public float damageStat => characterBody ? characterBody.damage : 0f;
        public float critStat => characterBody ? characterBody.crit : 0f;
        public float moveSpeedStat => characterBody ? characterBody.moveSpeed : 0f;
        public bool isGrounded => characterMotor && characterMotor.isGrounded;

        public bool RollCrit() => characterBody && Util.CheckRoll(critStat, characterBody.master);
        /// <summary>
        /// This does nothing here, unlike the game, where it kicks the camera.
        /// </summary>
        public void AddRecoil(float verticalMin, float verticalMax, float horizontalMin, float horizontalMax) { }

        public HitStopCachedState CreateHitStopCachedState(CharacterMotor motor, Animator animator, string playbackRateAnimationParameter)
        {
            var state = new HitStopCachedState { characterVelocity = motor ? motor.velocity : Vector3.zero, playbackName = playbackRateAnimationParameter };
            if (animator) state.playbackRate = animator.GetFloat(playbackRateAnimationParameter);
            return state;
        }

        public void ConsumeHitStopCachedState(HitStopCachedState state, CharacterMotor motor, Animator animator)
        {
            if (motor) motor.velocity = state.characterVelocity;
            if (animator) animator.SetFloat(state.playbackName, state.playbackRate);
        }
    }

    public class BaseSkillState : BaseState
    {
        public GenericSkill activatorSkillSlot { get; set; }
    }

    public class GenericCharacterMain : BaseState
    {
        public virtual void ProcessJump()
        {
            if (inputBank && inputBank.jump.justPressed) TryPerformJump(1f, 1f);
        }

        /// <summary>
        /// horizontalBonus is ignored here and horizontal velocity is left as it is, whereas the
        /// game scales horizontal jump speed by it.
        /// </summary>
        public virtual bool TryPerformJump(float horizontalBonus, float verticalBonus)
        {
            if (!characterMotor || !characterBody || characterMotor.jumpCount >= characterBody.maxJumpCount) return false;
            characterMotor.jumpCount++;
            characterMotor.velocity.y = characterBody.jumpPower * verticalBonus;
            characterBody.Jump();
            return true;
        }

        /// <summary>On the authority: moves along the input, jumps, sprints and fires the skill of each held button.</summary>
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (!isAuthority || !inputBank) return;
            if (characterMotor) characterMotor.moveDirection = inputBank.moveVector;
            if (characterDirection) characterDirection.moveVector = inputBank.moveVector;
            if (characterBody) characterBody.isSprinting = inputBank.sprint.down;
            ProcessJump();
            if (!skillLocator) return;
            HandleSkill(skillLocator.primary, inputBank.skill1);
            HandleSkill(skillLocator.secondary, inputBank.skill2);
            HandleSkill(skillLocator.utility, inputBank.skill3);
            HandleSkill(skillLocator.special, inputBank.skill4);
        }

        static void HandleSkill(GenericSkill skill, InputBankTest.ButtonState button)
        {
            if (skill && skill.skillDef && button.down && (!skill.skillDef.mustKeyPress || button.justPressed)) skill.ExecuteIfReady();
        }
    }

    public class GenericCharacterDeath : BaseState
    {
        /// <summary>
        /// Nothing here reads shouldAutoDestroy or removes the dead body, unlike the game, where
        /// the server destroys it some time after death when this is true.
        /// </summary>
        public virtual bool shouldAutoDestroy => true;
        public virtual void PlayDeathAnimation(float crossfadeDuration = 0.1f) => PlayCrossfade("Body", "Death", crossfadeDuration);
        public override void OnEnter() { base.OnEnter(); PlayDeathAnimation(); }
        public override InterruptPriority GetMinimumInterruptPriority() => InterruptPriority.Death;
    }

    public class Idle : EntityState { }
}

// The game's own states that the mod reads settings from or names; these values are the stand-in's own.
namespace EntityStates.Croco
{
    public class BaseLeap : BaseState
    {
        public static float aimVelocity = 3f, airControl = 0.15f, forwardVelocity = 3f, minimumY = 0.05f, upwardVelocity = 7f;
    }
}

namespace EntityStates.Commando
{
    public class SlideState : BaseState
    {
        /// <summary>
        /// This is never assigned here, so it stays null, unlike the game, which loads an effect
        /// into it.
        /// </summary>
        public static GameObject slideEffectPrefab;
    }
}

namespace EntityStates.Commando.CommandoWeapon { public class FirePistol2 : BaseState { } }
namespace EntityStates.LemurianBruiserMonster { public class FireMegaFireball : BaseState { } }
namespace EntityStates.Jellyfish.Weapon { public class JellyNova : BaseState { } }
namespace EntityStates.AI.Walker { public class Wander : BaseState { } }
