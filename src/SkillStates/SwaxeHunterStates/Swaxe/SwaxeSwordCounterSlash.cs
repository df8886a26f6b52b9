/*
 * A one-second counter stance. The server spawns a counter hurtbox tied to this body, keeps it on
 * the main hurtbox every tick and destroys it on exit. When time runs out, the authority collects
 * the damage recorded by SwaxeCounterReporter and starts a retaliation slash that uses triple that
 * amount.
 */
using System;
using EntityStates;
using MonsterHunter.Modules;
using MonsterHunter.Content.Components;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace MonsterHunter.SkillStates.SwaxeHunterStates.Swaxe {
    public class SwaxeSwordCounterSlash : BaseSkillState {
		public float baseDuration => 1f;

		private GameObject counter;
		private Transform mainhurtBoxTransform;

		public override void OnEnter() {
			base.OnEnter();
			PlayAnimation("FullBody, Override", "Counter", "Action.playbackRate", baseDuration, 0f);
			this.mainhurtBoxTransform = base.FindModelChild("MainHurtbox");

			if (NetworkServer.active)
			{
				counter = Instantiate(MonsterHunterAssets.counterHurtBoxPrefab, mainhurtBoxTransform.position, mainhurtBoxTransform.rotation);
				counter.GetComponent<SwaxeCounterHurtBox>().Init(base.gameObject);
			}

		}

		public override void FixedUpdate() {
			base.FixedUpdate();
			if (NetworkServer.active)
			{
				counter.transform.position = mainhurtBoxTransform.position; 
			}

			if (base.isAuthority && base.fixedAge > baseDuration) {
				// The collected damage is tripled into the next state's coefficient: 10 received
				// gives a coefficient of 30.
				float receivedDamage = base.GetComponent<SwaxeCounterReporter>().ConsumeDamageAuthority();
				this.outer.SetNextState(new SwaxeSwordCounterSlashRetaliate {
					inDamage = receivedDamage * 3
				});
            }
        }

        public override void OnExit() {
            if (NetworkServer.active) {
				// Destroying the hurtbox on every exit means an interrupted counter does not leave
				// it behind.
				Destroy(counter);
			}
			base.OnExit();
		}
	}
}
