/*
 * Starts the plugin through Program.Start and picks the mod's content pack by its identifier. The
 * pack must register the RobMonsterHunter survivor, whose body prefab is the pack's first body.
 * Every skill's activation state type, Combo and Moonbreaker among them, must also appear among
 * the pack's entity state types.
 */
using System;
using System.Linq;
using MonsterHunter.Host;
using MonsterHunter.SkillStates.MonsterHunter.Greatsword;
using MonsterHunter.SkillStates.MonsterHunter.HunterArts;
using RoR2;
using RoR2.ContentManagement;
using Xunit;

namespace MonsterHunter.Tests
{
    public class PluginStartTests
    {
        [Fact]
        public void AwakeRegistersSurvivorSkillsAndStates()
        {
            ContentPack pack = Program.Start().Single(p => p.identifier == MainPlugin.MODUID);

            SurvivorDef survivor = pack.survivorDefs.ToArray().Single(s => s.cachedName == "RobMonsterHunter");
            Assert.Equal("RobMonsterHunter", survivor.cachedName);
            Assert.Same(survivor.bodyPrefab, pack.bodyPrefabs[0]);

            Type[] skillStates = pack.skillDefs.ToArray().Select(s => s.activationState.stateType).ToArray();
            Assert.Contains(typeof(Combo), skillStates);
            Assert.Contains(typeof(Moonbreaker), skillStates);
            // Assert.Subset fails if any skill activates a state type that the pack does not
            // register.
            Assert.Subset(pack.entityStateTypes.ToArray().ToHashSet(), skillStates.ToHashSet());
        }
    }
}
