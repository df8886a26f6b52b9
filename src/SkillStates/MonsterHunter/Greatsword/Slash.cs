/*
 * Declares a skill state that adds nothing to BaseMonsterHunterSkillState.
 */
using R2API;
using RoR2;
using EntityStates;
using UnityEngine;
using KinematicCharacterController;
using UnityEngine.Networking;

namespace MonsterHunter.SkillStates.MonsterHunter.Greatsword
{
    public class Slash : BaseMonsterHunterSkillState
    {
    }
}
