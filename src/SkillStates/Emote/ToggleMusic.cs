/*
 * A short state that toggles a MusicPlayer on the body. It plays a gesture, toggles once at a
 * quarter of its duration, and lets the authority return to the main state at full duration.
 * Toggling destroys an existing player and hides the headphones model, or shows the headphones and
 * adds a player whose track is chosen from rng. The authority uses one set of event names and
 * other peers use the "_Local" set. rng is also written and read in the state's network
 * serialization.
 */
using EntityStates;
using MonsterHunter.Content.Components;
using RoR2;
using UnityEngine;

namespace MonsterHunter.SkillStates.Emote
{
	public class ToggleMusic : BaseState
	{
		/// <summary>
		/// With 0.6, the toggle happens at 0.15 s and the state ends at 0.6 s.
		/// </summary>
		private float duration = 0.6f;

		/// <summary>
		/// Latches after the first toggle, so later ticks past the threshold do nothing.
		/// </summary>
		private bool hasToggled = false;
		private int rng;

		public override void OnEnter()
		{
			// Rounded to a whole number from 0 to 100; other peers keep the value they were sent.
			if (base.isAuthority) rng = Mathf.RoundToInt(UnityEngine.Random.value * 100f);
			base.OnEnter();
			if (GetComponent<MonsterHunterController>())
			{
				base.PlayCrossfade("Gesture Additive, Left", "ToggleMusic", "Emote.playbackRate", duration, 0.05f);
			}
		}

		public override void FixedUpdate()
		{
			base.FixedUpdate();
			if (!hasToggled && base.fixedAge >= 0.25f * duration)
			{
				hasToggled = true;
				TryToggleMusic();
				Util.PlaySound("sfx_hunk_button_click", base.gameObject);
			}
			if (base.isAuthority && base.fixedAge >= duration)
			{
				outer.SetNextStateToMain();
			}
		}

		private void TryToggleMusic()
		{
			Transform headphones = FindModelChild("HeadphonesModel");
			MusicPlayer musicPlayer = GetComponent<MusicPlayer>();
			if (musicPlayer)
			{
				Destroy(musicPlayer);
				if (headphones)
				{
					headphones.gameObject.SetActive(false);
				}
			}
			else
			{
				if (headphones)
				{
					headphones.gameObject.SetActive(true);
				}
				if (base.isAuthority)
				{
					musicPlayer = base.gameObject.AddComponent<MusicPlayer>();
					musicPlayer.bgmString = "Play_Dante_SDT_System_Devils_Never_Cry";
					// The checks overwrite in order of falling thresholds, so the smallest
					// matching one wins: rng 15 passes < 60, < 40 and < 20 but fails < 10, ending
					// on the < 20 string. Values from 60 to 100 keep the first string.
					if (rng < 60)
						musicPlayer.bgmString = "Play_Dante_SDT_System_Fighting_Breath";
					if (rng < 40)
						musicPlayer.bgmString = "Play_Dante_SDT_System_Devil_May_Cry_Anime";
					if (rng < 20)
						musicPlayer.bgmString = "Play_Dante_SDT_System_Burn_In_Hell";
					if (rng < 10)
						musicPlayer.bgmString = "Play_Dante_SDT_System_Number_One";
				}
				else
				{
					musicPlayer = base.gameObject.AddComponent<MusicPlayer>();
					musicPlayer.bgmString = "Play_Dante_SDT_System_Devils_Never_Cry_Local";
					if (rng < 60)
						musicPlayer.bgmString = "Play_Dante_SDT_System_Fighting_Breath_Local";
					if (rng < 40)
						musicPlayer.bgmString = "Play_Dante_SDT_System_Devil_May_Cry_Anime_Local";
					if (rng < 20)
						musicPlayer.bgmString = "Play_Dante_SDT_System_Burn_In_Hell_Local";
					if (rng < 10)
						musicPlayer.bgmString = "Play_Dante_SDT_System_Number_One_Local";
				}
			}
		}
		/// <summary>
		/// Sends rng along with the state.
		/// </summary>
		public override void OnSerialize(UnityEngine.Networking.NetworkWriter writer)
		{
			writer.Write(rng);
		}

		public override void OnDeserialize(UnityEngine.Networking.NetworkReader reader)
		{
			rng = reader.ReadInt32();
		}
	}
}
