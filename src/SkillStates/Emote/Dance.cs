/*
 * An emote state that plays "Dance" and, on exit, ends trails through the model's animation-event
 * component.
 */
using EntityStates;
using MonsterHunter.Content.Components;

namespace MonsterHunter.SkillStates.Emote
{
	public class Dance : BaseEmote
	{
		public override void OnEnter()
		{
			base.OnEnter();
			PlayEmote("Dance", "", 0f);
		}

		public override void OnExit()
		{
			base.OnExit();
			// Either the model or the component may be absent; the trails are then left alone.
			if (modelLocator && modelLocator.modelTransform)
			{
				MonsterHunterAnimationEvents animationEvents = modelLocator.modelTransform.GetComponent<MonsterHunterAnimationEvents>();
				if (animationEvents)
				{
					animationEvents.EndTrails();
				}
			}
		}
	}
}
