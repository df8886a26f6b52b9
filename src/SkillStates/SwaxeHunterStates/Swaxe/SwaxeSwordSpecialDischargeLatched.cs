/*
 * Keeps the hunter clinging to a hit target while the inherited discharge attack repeats. OnEnter
 * creates an anchor object parented to the target's hurtbox at the stored offset, disables the
 * model locator and counts the body as a fake actor. Update and authority FixedUpdate then ease
 * the motor and model toward that anchor. StopRiding undoes the fake-actor count, re-enables the
 * model locator and destroys the anchor; it takes effect once, because it returns early when the
 * locator is already enabled. The target and offset are written with the state so receiving copies
 * resolve the same hurtbox.
 */
using KinematicCharacterController;
using MonsterHunter.Content.Survivors;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace MonsterHunter.SkillStates.SwaxeHunterStates.Swaxe
{
    public class SwaxeSwordSpecialDischargeLatched : SwaxeSwordSpecialDischarge
    {
        /// <summary>
        /// Set by the lunge state before entry, or read from the network in OnDeserialize; the
        /// anchor is parented to it.
        /// </summary>
        public HurtBox targetHurtBox;
        /// <summary>
        /// Position relative to the target's transform; its negation is the direction the hunter
        /// faces.
        /// </summary>
        public Vector3 offset = Vector3.zero;

        /// <summary>
        /// As a child of the target transform, the anchor follows the target's movement and
        /// rotation.
        /// </summary>
        private GameObject _anchor;
        private Vector3 _initialPosition;
        /// <summary>
        /// Previous smoothed position and rotation, used to take a partial step toward the goal on
        /// each call.
        /// </summary>
        private Vector3 _lastPosition;
        private Quaternion _lastRotation;
        private Transform _modelTransform;

        public override void OnEnter()
        {
            base.OnEnter();

            // Paired with the decrement in StopRiding.
            characterBody.fakeActorCounter++;

            _anchor = new GameObject("aliemAnchor");
            // A target that could not be resolved leaves the anchor unplaced; FixedUpdate then
            // stops the riding.
            if (targetHurtBox)
            {
                _anchor.transform.SetParent(targetHurtBox.transform);
                _anchor.transform.position = targetHurtBox.transform.position + offset;
            }
            // Faces the anchor back toward the target's centre, since the offset points from the
            // centre out to the anchor.
            _anchor.transform.rotation = Util.QuaternionSafeLookRotation(-offset);

            _modelTransform = GetModelTransform();

            // Falls back to the body transform when there is no model.
            _initialPosition = _modelTransform ? _modelTransform.position : transform.position;
            _lastPosition = this._initialPosition;
            _lastRotation = transform.rotation;

            // With the locator disabled, the model can be placed directly by UpdateRidingPosition.
            modelLocator.enabled = false;
        }

        public override void Update()
        {
            base.Update();
            // Once StopRiding has destroyed the anchor there is nothing left to follow.
            if (targetHurtBox != null && _anchor)
            {
                UpdateRidingPosition();
            }
        }

        private void UpdateRidingPosition(bool fixedUpdate = false)
        {
            // The first blend reaches the anchor after about a third of a second: fixedAge times 3
            // hits 1 at 0.333 s, and Lerp clamps beyond that. The second blend moves halfway from
            // the last position, so a steady 2 m gap becomes 1 m, then 0.5 m.
            var position = Vector3.Lerp(_initialPosition, _anchor.transform.position, fixedAge * 3f);
            position = Vector3.Lerp(_lastPosition, position, 0.5f);

            // Sets the kinematic motor's position directly instead of moving it by velocity.
            characterMotor.Motor.SetPosition(position);

            if (_modelTransform)
            {
                _modelTransform.position = position;
                // Rotation eases 10% of the way toward the anchor's facing on each call.
                var rotation = Quaternion.Lerp(_lastRotation, _anchor.transform.rotation, 0.1f);
                _modelTransform.rotation = rotation;

                characterDirection.forward = -offset;
                _lastRotation = rotation;
            }

            _lastPosition = position;
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            // A dead or missing target ends the riding at once.
            if (targetHurtBox && targetHurtBox.healthComponent.alive)
            {
                if (isAuthority && characterMotor)
                {
                    // Zeroing all motion every tick stops the motor from drifting away from the
                    // position it was set to.
                    characterMotor.moveDirection = Vector3.zero;
                    characterMotor.velocity = Vector3.zero;
                    characterMotor.rootMotion = Vector3.zero;

                    if (targetHurtBox != null)
                    {
                        UpdateRidingPosition(fixedUpdate: true);
                    }
                    else
                    {
                        StopRiding();
                    }
                }
            }
            else
            {
                StopRiding();
            }
        }

        private void StopRiding()
        {
            // Already restored, so repeated calls from FixedUpdate and OnExit change nothing.
            if (modelLocator.enabled)
            {
                return;
            }

            characterBody.fakeActorCounter--;
            modelLocator.enabled = true;

            Object.Destroy(_anchor);
        }

        public override void OnExit()
        {
            StopRiding();
            base.OnExit();
        }

        public override void OnSerialize(NetworkWriter writer)
        {
            // The write order (base data, offset, then hurtbox reference) must match the read
            // order in OnDeserialize.
            base.OnSerialize(writer);
            writer.Write(offset);
            writer.Write(HurtBoxReference.FromHurtBox(targetHurtBox));
        }

        public override void OnDeserialize(NetworkReader reader)
        {
            base.OnDeserialize(reader);
            offset = reader.ReadVector3();
            // The reference is resolved to the receiver's own hurtbox object.
            targetHurtBox = reader.ReadHurtBoxReference().ResolveHurtBox();
        }
    }
}
