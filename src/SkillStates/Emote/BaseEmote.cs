/*
 * Base of the standing emotes. PlayEmote plays the named full-body animation and sound; a positive
 * duration ends the emote after that many seconds, while 0 keeps it playing. On the authority any
 * move or jump input also ends it. Leaving clears the animation and stops the sound.
 */
using EntityStates;
using RoR2;
using UnityEngine;

namespace MonsterHunter.SkillStates.Emote
{
	public class BaseEmote : BaseState
	{
		private float duration;
		private uint activePlayID;

		protected void PlayEmote(string animString, string soundString, float animDuration)
		{
			duration = animDuration;
			base.PlayAnimation("FullBody, Override", animString, "Emote.playbackRate", animDuration > 0f ? animDuration : 1f);
			if (!string.IsNullOrEmpty(soundString)) activePlayID = Util.PlaySound(soundString, base.gameObject);
		}

		public override void FixedUpdate()
		{
			base.FixedUpdate();
			if (!base.isAuthority) return;

			bool moved = base.inputBank && (base.inputBank.moveVector != Vector3.zero || base.inputBank.jump.down);
			if (moved || (duration > 0f && base.fixedAge >= duration))
			{
				outer.SetNextStateToMain();
			}
		}

		public override void OnExit()
		{
			base.OnExit();
			base.PlayAnimation("FullBody, Override", "BufferEmpty");
			if (activePlayID != 0) AkSoundEngine.StopPlayingID(activePlayID);
		}

		public override InterruptPriority GetMinimumInterruptPriority()
		{
			return InterruptPriority.Any;
		}
	}
}
