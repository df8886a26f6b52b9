/*
 * The game's part of a run: starts the run and spawns a registered body for the first local user
 * (with a master holding its inventory and a HUD that follows it) and a target body of the monster
 * team in front of it (3 units unless chosen), then steps time at the fixed rate while it feeds
 * the player's inputs to the body's input bank, as the game's player controller does. The mod's
 * model art is absent, so the blank model is given the hit box groups its states name, one box in
 * front of the body each. It logs each state each machine enters, each hit and each death.
 *
 * Inputs, taken in order: hold:BUTTON, release:BUTTON, tap:BUTTON (BUTTON is primary, secondary,
 * utility, special, jump or sprint), move:X,Z (move input, 0,0 to stop), key:KEYCODE (a key down
 * for one frame), wait:SECONDS, hurt:AMOUNT (the target's shot hits the hunter), end:win or
 * end:loss (the run ends). Before the first input: body:NAME, target:NAME and distance:UNITS choose
 * the bodies and the target's distance, difficulty:COEFFICIENT the run's difficulty (2 unless
 * chosen), and skill:SLOT=INDEX the variant the user's loadout picks in a skill slot of the body
 * (SLOT is the slot's skill name: Primary, Secondary, Utility, Special, Weapon).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using EntityStates;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace MonsterHunter.Host
{
    public class Run
    {
        static readonly string[] hitBoxGroupNames = { "Sword", "Body", "Lunge", "Discharge" };
        static Run current;

        public readonly GameObject hunter, target;
        public readonly RoR2.UI.HUD hud;
        public readonly RoR2.Run game;
        public readonly List<string> log = new List<string>();
        readonly Dictionary<string, bool> held = new Dictionary<string, bool>();
        Vector3 move;
        readonly TextWriter output;

        static Run()
        {
            EntityStateMachine.onStateEntered += (machine, state) => current?.Write(machine.gameObject.name + " " + machine.customName + ": " + state.GetType().Name);
            GlobalEventManager.onServerDamageDealt += report => current?.Write("hit " + report.victim.gameObject.name + " " + report.damageDealt.ToString("0.##", CultureInfo.InvariantCulture)
                + " (health " + report.victim.health.ToString("0.##", CultureInfo.InvariantCulture) + ")");
            GlobalEventManager.onCharacterDeathGlobal += report => current?.Write("died " + report.victim.gameObject.name);
        }

        public Run(string bodyName = "RobMonsterHunterBody", string targetName = "BeetleQueen2Body", float distance = 3f, TextWriter output = null, params (string slot, int variant)[] loadout)
        {
            Program.Start();
            current = this;
            this.output = output;
            SceneRunner.Unload();
            SceneRunner.Play();
            game = new GameObject("Run").AddComponent<RoR2.Run>();

            hunter = Spawn(bodyName, TeamIndex.Player, Vector3.zero);
            foreach (var (slot, variant) in loadout) hunter.GetComponents<GenericSkill>().Single(s => s.skillName == slot).loadoutVariantIndex = variant;
            CharacterBody body = hunter.GetComponent<CharacterBody>();
            body.isPlayerControlled = true;
            body.master = new GameObject("PlayerMaster", typeof(CharacterMaster), typeof(Inventory)).GetComponent<CharacterMaster>();
            LocalUserManager.GetFirstLocalUser().cachedBody = body;
            hud = new GameObject("HUD").AddComponent<RoR2.UI.HUD>();
            hud.targetBodyObject = hunter;
            Transform model = body.modelLocator.modelTransform;
            foreach (string groupName in hitBoxGroupNames)
            {
                Transform box = model.Find("HitBox" + groupName);
                box.localPosition = new Vector3(0f, 0f, 3f);
                box.localScale = new Vector3(6f, 10f, 8f);
                HitBoxGroup group = model.gameObject.AddComponent<HitBoxGroup>();
                group.groupName = groupName;
                group.hitBoxes = new[] { box.gameObject.AddComponent<HitBox>() };
            }

            target = Spawn(targetName, TeamIndex.Monster, new Vector3(0f, 0f, distance));
            target.GetComponent<CharacterBody>().baseMaxHealth = 5000f;
        }

        static GameObject Spawn(string bodyName, TeamIndex team, Vector3 position)
        {
            GameObject prefab = Program.FindBodyPrefab(bodyName) ?? throw new ArgumentException("no body named " + bodyName);
            GameObject body = UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity);
            body.GetComponent<TeamComponent>().teamIndex = team;
            NetworkServer.Spawn(body);
            return body;
        }

        void Write(string line)
        {
            line = Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " " + line;
            log.Add(line);
            output?.WriteLine(line);
        }

        public CharacterBody hunterBody => hunter.GetComponent<CharacterBody>();
        public HealthComponent targetHealth => target.GetComponent<HealthComponent>();
        public EntityStateMachine Machine(string name) => EntityStateMachine.FindByCustomName(hunter, name);
        /// <summary>The names of the states a machine of the hunter entered, in order.</summary>
        public List<string> Entered(string machine) => log.Where(l => l.Contains(hunter.name + " " + machine + ": ")).Select(l => l.Substring(l.LastIndexOf(' ') + 1)).ToList();
        public List<float> Hits(GameObject victim) => log.Where(l => l.Contains(" hit " + victim.name + " ")).Select(l => float.Parse(l.Split(' ')[3], CultureInfo.InvariantCulture)).ToList();

        /// <summary>Steps the run by whole fixed frames for the given time.</summary>
        public Run Wait(float seconds)
        {
            for (int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / Time.fixedDeltaTime)); frames > 0; frames--) Frame();
            return this;
        }

        void Frame()
        {
            InputBankTest input = hunter ? hunter.GetComponent<InputBankTest>() : null;
            if (input)
            {
                input.moveVector = move;
                input.skill1.PushState(Held("primary"));
                input.skill2.PushState(Held("secondary"));
                input.skill3.PushState(Held("utility"));
                input.skill4.PushState(Held("special"));
                input.jump.PushState(Held("jump"));
                input.sprint.PushState(Held("sprint"));
                input.rawSprintInput.PushState(Held("sprint"));
            }
            SceneRunner.Step();
            Input.pressed.Clear();
        }

        bool Held(string button) => held.TryGetValue(button, out bool down) && down;

        /// <summary>Carries out one input (see the top of this file).</summary>
        public Run Do(string input)
        {
            string verb = input.Split(':')[0], value = input.Substring(verb.Length + 1);
            switch (verb)
            {
                case "hold": held[value] = true; break;
                case "release": held[value] = false; break;
                case "tap": held[value] = true; Frame(); held[value] = false; break;
                case "move": string[] xz = value.Split(','); move = new Vector3(float.Parse(xz[0], CultureInfo.InvariantCulture), 0f, float.Parse(xz[1], CultureInfo.InvariantCulture)); break;
                case "key": Input.pressed.Add((KeyCode)Enum.Parse(typeof(KeyCode), value)); Frame(); break;
                case "wait": Wait(float.Parse(value, CultureInfo.InvariantCulture)); break;
                case "hurt": Shoot(float.Parse(value, CultureInfo.InvariantCulture)); break;
                case "end": game.EndRun(value == "win"); break;
                default: throw new ArgumentException("unknown input " + input);
            }
            return this;
        }

        /// <summary>The target's shot at the hunter: it meets the outermost hurt box at the hunter's main one, the last laid there.</summary>
        void Shoot(float damage)
        {
            Vector3 at = Util.FindBodyMainHurtBox(hunterBody).transform.position;
            HurtBox hurtBox = UnityEngine.Object.FindObjectsOfType<HurtBox>().Last(h => h.healthComponent && Vector3.Distance(h.transform.position, at) < 0.01f);
            hurtBox.healthComponent.TakeDamage(new DamageInfo { attacker = target, damage = damage, position = at });
        }

        /// <summary>The command line's run: chooses the bodies, plays the inputs and prints the outcome.</summary>
        public static Run Play(string[] inputs, TextWriter output)
        {
            string Choice(string key, string fallback) => inputs.Where(i => i.StartsWith(key + ":")).Select(i => i.Substring(key.Length + 1)).LastOrDefault() ?? fallback;
            string[] choices = { "body:", "target:", "distance:", "skill:", "difficulty:" };
            var loadout = inputs.Where(i => i.StartsWith("skill:")).Select(i => i.Substring(6).Split('=')).Select(p => (p[0], int.Parse(p[1]))).ToArray();
            var run = new Run(Choice("body", "RobMonsterHunterBody"), Choice("target", "BeetleQueen2Body"), float.Parse(Choice("distance", "3"), CultureInfo.InvariantCulture), output, loadout);
            run.game.difficultyCoefficient = float.Parse(Choice("difficulty", "2"), CultureInfo.InvariantCulture);
            run.Wait(0.5f);
            foreach (string input in inputs.Where(i => !choices.Any(i.StartsWith))) run.Do(input);
            var controller = run.hunter ? run.hunter.GetComponent<Content.Components.MonsterHunterController>() : null;
            if (controller && controller.weaponDef) output.WriteLine("weapon " + controller.weaponDef.nameToken + ", enchantments " + string.Join(", ", controller.weaponDef.enchantments));
            HealthComponent health = run.hunter ? run.hunter.GetComponent<HealthComponent>() : null;
            output.WriteLine("target health " + run.targetHealth.health.ToString("0.##", CultureInfo.InvariantCulture));
            output.WriteLine("hunter health " + (health ? health.health.ToString("0.##", CultureInfo.InvariantCulture) : "gone")
                + ", secondary stock " + (run.hunter ? run.hunter.GetComponent<SkillLocator>().secondary.stock.ToString() : "gone"));
            return run;
        }
    }
}
