// Stand-in for the game's character body prefabs, which can't be had here. Every body is made the
// same plain way, with the components a game body carries: its "Body" and "Weapon" state machines,
// skill locator, rigidbody (mass 100), motor, input bank, interactor, health, team, death behaviour and a blank placeholder model
// whose "MainHurtbox" child is the body's hurt box. Its stats are plain defaults.
using EntityStates;
using KinematicCharacterController;
using UnityEngine;
using UnityEngine.Networking;

namespace RoR2
{
    public static class GameBodies
    {
        public static GameObject Make(string bodyName)
        {
            var body = new GameObject(bodyName);
            SceneRunner.Enter(body, false);
            body.AddComponent<NetworkIdentity>();
            body.AddComponent<TeamComponent>();
            CharacterBody characterBody = body.AddComponent<CharacterBody>();
            characterBody.baseMaxHealth = 100f;
            characterBody.baseDamage = 12f;
            characterBody.baseMoveSpeed = 7f;
            characterBody.baseAcceleration = 80f;
            characterBody.baseJumpPower = 15f;
            characterBody.baseAttackSpeed = 1f;
            body.AddComponent<Rigidbody>().mass = 100f;
            body.AddComponent<KinematicCharacterMotor>();
            body.AddComponent<CharacterMotor>();
            body.AddComponent<CharacterDirection>();
            body.AddComponent<InputBankTest>();
            body.AddComponent<HealthComponent>();
            body.AddComponent<SkillLocator>();
            body.AddComponent<CameraTargetParams>();
            body.AddComponent<SetStateOnHurt>();
            body.AddComponent<Interactor>();

            EntityStateMachine bodyMachine = body.AddComponent<EntityStateMachine>();
            bodyMachine.customName = "Body";
            bodyMachine.mainStateType = new SerializableEntityStateType(typeof(GenericCharacterMain));
            EntityStateMachine weaponMachine = body.AddComponent<EntityStateMachine>();
            weaponMachine.customName = "Weapon";
            weaponMachine.mainStateType = new SerializableEntityStateType(typeof(Idle));
            CharacterDeathBehavior death = body.AddComponent<CharacterDeathBehavior>();
            death.deathStateMachine = bodyMachine;
            death.deathState = new SerializableEntityStateType(typeof(GenericCharacterDeath));
            death.idleStateMachine = new[] { weaponMachine };

            GameObject model = Placeholders.Make(typeof(GameObject), "mdl" + bodyName.Replace("Body", "")) as GameObject;
            model.transform.SetParent(body.transform);
            body.AddComponent<ModelLocator>().modelTransform = model.transform;
            HurtBox hurtBox = model.transform.Find("MainHurtbox").gameObject.AddComponent<HurtBox>();
            hurtBox.healthComponent = body.GetComponent<HealthComponent>();
            return body;
        }
    }
}
