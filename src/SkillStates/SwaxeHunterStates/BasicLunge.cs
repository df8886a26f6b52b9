/*
 * A skill state that carries the body along its facing. Over duration the speed rises from 0 to
 * lungeMaxVelocity and falls back to 0, following lungeStopwatch, which moves on after each Move;
 * vertical velocity is left to the motor. Subclasses hold or rewind the lunge by changing
 * lungeStopwatch, or replace Move.
 */
using EntityStates;
using UnityEngine;

namespace MonsterHunter.SkillStates.SwaxeHunterStates
{
    public class BasicLunge : BaseSkillState
    {
        public float duration = 1f;
        public float lungeMaxVelocity = 20f;
        protected float lungeStopwatch;

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (base.isAuthority) Move();
            lungeStopwatch += Time.deltaTime;
        }

        public virtual void Move()
        {
            if (!base.characterMotor || !base.characterDirection || lungeStopwatch > duration) return;

            float speed = lungeMaxVelocity * Mathf.Sin(Mathf.PI * Mathf.Clamp01(lungeStopwatch / duration));
            Vector3 velocity = base.characterDirection.forward * speed;
            velocity.y = base.characterMotor.velocity.y;
            base.characterMotor.velocity = velocity;
        }
    }
}
