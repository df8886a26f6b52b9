/*
 * An emote state that plays "Taunt" through PlayEmote, passing 1.5.
 */
using EntityStates;
using MonsterHunter.Content.Components;

namespace MonsterHunter.SkillStates.Emote
{
	public class Taunt : BaseEmote
	{
		public override void OnEnter()
		{
			base.OnEnter();
			PlayEmote("Taunt", "", 1.5f);
		}
	}
}
