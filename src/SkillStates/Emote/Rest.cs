/*
 * An emote state that plays "Rest" through PlayEmote, passing 1.5.
 */
using EntityStates;
using MonsterHunter.Content.Components;

namespace MonsterHunter.SkillStates.Emote
{
	public class Rest : BaseEmote
	{
		public override void OnEnter()
		{
			base.OnEnter();
			PlayEmote("Rest", "", 1.5f);
		}
	}
}
