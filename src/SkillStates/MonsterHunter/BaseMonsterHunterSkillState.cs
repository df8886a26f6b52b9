/*
 * Shared base for the hunter's skill states. It looks up the body's MonsterHunterController on
 * entry and offers small helpers for enchantments, sounds and item checks. Subclasses change its
 * behaviour by overriding flags: turningAllowed locks the facing, normalizeModel tilts the model
 * to the floor for the state's span, and noCollision moves the body to the fake-actor layer until
 * exit. The inputDirection property sorts move input into forward, back or none relative to the
 * aim. FixedUpdate also drives the animator's airBlend from whether the body is grounded.
 */
using EntityStates;
using MonsterHunter.Content.Components;
using RoR2;
using UnityEngine;

namespace MonsterHunter.SkillStates.MonsterHunter
{
    public class BaseMonsterHunterSkillState : BaseSkillState
    {
        /// <summary>
        /// Refreshed on every entry; null when the body has no MonsterHunterController.
        /// </summary>
        protected MonsterHunterController monsterHunter;
        private Animator _animator;

        public enum InputDirection
        {
            None,
            Forward,
            Back,
            Left,
            Right
        }

        /// <summary>
        /// When true, OnEnter moves the body to the fake-actor layer and OnExit puts it back on the
        /// default layer.
        /// </summary>
        protected virtual bool noCollision => false;

        protected virtual bool isWeapon => true;

        protected virtual void CancelAttack() { }

        protected bool HasEnchantment(string enchantment)
        {
            // Without a controller, no enchantment counts as present.
            if (!monsterHunter) return false;
            return monsterHunter.HasEnchantment(enchantment);
        }
        protected uint PlaySound(string soundString, bool useOverrides = true)
        {
            return Util.PlaySound(soundString, gameObject);
        }
        protected uint PlaySound(string soundString, float pitch)
        {
            // This overload goes through the attack-speed sound call with the given pitch.
            return Util.PlayAttackSpeedSound(soundString, gameObject, pitch);
        }
        protected virtual bool HasItem(ItemDef itemDef)
        {
            if (characterBody && characterBody.inventory)
            {
                // Any positive count of effective stacks means the item is held.
                return characterBody.inventory.GetItemCountEffective(itemDef) > 0;
            }
            return false;
        }

        protected InputDirection inputDirection
        {
            get
            {
                // No move input gives None.
                if (inputBank && inputBank.moveVector == Vector3.zero) return InputDirection.None;

                bool advancedJoystick = true;
                if (advancedJoystick)
                {
                    // The aim direction is flattened to the body's height, so looking up or down
                    // does not affect the comparison.
                    var playerForward = transform.position + inputBank.aimDirection * 5f;
                    playerForward.y = transform.position.y;
                    var playerForwardVector = playerForward - transform.position;

                    // Vector3.Angle returns 0 to 180 degrees, so forward needs 20 or less and back
                    // needs 150 or more. For example, input at 90 degrees to the aim matches
                    // neither and yields None.
                    var angle = Vector3.Angle(inputBank.moveVector, playerForwardVector);
                    //Order here matters
                    if (angle <= 20f)
                    {
                        return InputDirection.Forward;
                    }
                    else if (angle >= 150f && angle <= 210f)
                    {
                        return InputDirection.Back;
                    }
                }
                return InputDirection.None;
            }
        }

        protected virtual bool turningAllowed { get { return true;  } }
        protected virtual bool normalizeModel { get { return false; } }

        public override void FixedUpdate()
        {
            // Writing aimTimer both before and after base.FixedUpdate keeps it negative for the
            // whole tick. Pinning the move vector to the current facing then keeps the body from
            // turning.
            if(!turningAllowed) characterBody.aimTimer = -1;

            base.FixedUpdate();

            if(!turningAllowed)
            {
                characterBody.aimTimer = -1;
                characterDirection.moveVector = characterDirection.forward;
            }

            if (_animator)
            {
                if (isGrounded) _animator.SetFloat("airBlend", 0f);
                else _animator.SetFloat("airBlend", 1f);
            }
        }

        public override void OnEnter()
        {
            // The controller is looked up before base.OnEnter, so it is available during base
            // setup.
            ValidateControllerReference();
            base.OnEnter();
            _animator = GetModelAnimator();

            if (!turningAllowed)
            {
                characterDirection.moveVector = characterDirection.forward;
            }

            if (normalizeModel) modelLocator.normalizeToFloor = true;

            if(noCollision)
            {
                gameObject.layer = LayerIndex.fakeActor.intVal;
                // The motor's collidable layers are rebuilt after the layer change so the motor
                // uses the new layer; OnExit does the same when restoring the default layer.
                characterMotor.Motor.RebuildCollidableLayers();
            }
        }

        public override void OnExit()
        {
            base.OnExit();
            // When turning was locked, turn speed is restored from the controller's base value.
            if(!turningAllowed) characterDirection.turnSpeed = monsterHunter.baseTurnSpeed;
            if (normalizeModel) modelLocator.normalizeToFloor = false;

            if (noCollision)
            {
                gameObject.layer = LayerIndex.defaultLayer.intVal;
                characterMotor.Motor.RebuildCollidableLayers();
            }
        }

        protected void ValidateControllerReference()
        {
            monsterHunter = gameObject.GetComponent<MonsterHunterController>();
        }
    }
}
