/*
 * Tests monster parts, part counts in the profile, the HUD panels and notification cards, and one
 * skill tooltip. They drive the host in two ways: in process through a Run or Program.Start, and
 * as a separate process through PlayTests.Host, whose saved profile XML is read back from a fresh
 * folder. Part counts live on the first local user's UserProfile. The hunter's discovered-item set
 * is static and is shared with every other test in the process.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using MonsterHunter.Content.Components;
using MonsterHunter.Content.Components.UI;
using MonsterHunter.Content.MonsterParts;
using MonsterHunter.Host;
using MonsterHunter.Modules;
using RoR2;
using RoR2.UI;
using TMPro;
using Run = MonsterHunter.Host.Run;
using UnityEngine;
using Xunit;
using static MonsterHunter.Tests.PlayTests;

namespace MonsterHunter.Tests
{
    /// <summary>Monster parts, the HUD and the profile, through the host's run, console and profile file.</summary>
    public class PartTests
    {
        [Fact]
        public void DroppedPartIsCollectedGrantedAndShown()
        {
            // Empties the static discovered set so that parts found by earlier tests in this
            // process do not carry into this one.
            Content.Survivors.MonsterHunter.discoveredItems.Clear();
            // At 2 units the dropped part lands within the hunter's reach and is collected. The
            // looting test in PlayTests uses 5 units so that its pickup stays.
            Run run = Play(distance: 2f);
            UserProfile profile = LocalUserManager.GetFirstLocalUser().userProfile;
            // Drops one part from the target and checks that exactly one pickup appears. It then
            // waits for the pickup to be collected and checks that the profile count rose by
            // exactly one. It returns the part's identifier so the caller can tell which part
            // dropped.
            string Collect()
            {
                Content.Survivors.MonsterHunter.TryDropPart(run.target.GetComponent<CharacterBody>());
                MonsterPartInteraction pickup = Object.FindObjectsOfType<MonsterPartInteraction>().Single();
                // The pickup is not interactable from the target's Interactor. The count below can
                // therefore rise only through the wait.
                Assert.Equal(Interactability.Disabled, pickup.GetInteractability(run.target.GetComponent<Interactor>()));
                // The count is read before the wait, so the check compares against the starting
                // count plus one rather than a fixed number.
                int before = PartCatalog.GetPartAmount(PartCatalog.FindPartIndex(pickup.identifier), profile);
                run.Wait(0.5f);
                // Together with Single above, this requires that each call starts and ends with no
                // pickup in the scene.
                Assert.Empty(Object.FindObjectsOfType<MonsterPartInteraction>());
                Assert.Equal(before + 1, PartCatalog.GetPartAmount(PartCatalog.FindPartIndex(pickup.identifier), profile));
                return pickup.identifier;
            }
            string first = Collect();
            ItemDef itemDef = PartCatalog.FindItemDefFromPartIndex(PartCatalog.FindPartIndex(first));
            int count = PartCatalog.GetPartAmount(PartCatalog.FindPartIndex(first), profile);
            // Exactly one card may exist for this part's ItemDef. Its description shows the
            // localized pickup token.
            MonsterPartNotification card = MonsterPartNotificationHandler.instance.notifications.Single(n => n.itemDef == itemDef);
            Assert.Equal(Language.GetString(itemDef.pickupToken), card.transform.Find("DescriptionBox/Description").GetComponent<TextMeshProUGUI>().text);
            // The HUD panel tracking this ItemDef shows the profile count through
            // MoneyText.targetValue.
            Assert.Equal(count, run.hud.GetComponentsInChildren<MonsterPartPanelController>().Single(p => p.partToTrack.itemDef == itemDef).GetComponent<MoneyText>().targetValue);

            // Other parts may drop in between. The loop collects them until the first identifier
            // comes up again, and then the card found earlier shows count + 1. For example, 1
            // becomes "2".
            while (Collect() != first) { }
            Assert.Equal((count + 1).ToString(), card.transform.Find("AmountBox/Amount").GetComponent<TextMeshProUGUI>().text);
        }

        [Fact]
        public void PartCountIsReadFromAndSavedToTheProfileFileAndCopied()
        {
            string folder = NewFolder();
            // The profile is pre-seeded with 5. After one give in the host process the file must
            // read 6, which shows the host loaded the existing count before adding and saving.
            File.WriteAllText(Path.Combine(folder, Program.profileFile), "<UserProfile><rob_monHun_impEye>5</rob_monHun_impEye></UserProfile>");
            PlayTests.Host(folder, "give_monsterpart ImpEye");
            Assert.Equal("6", XDocument.Load(Path.Combine(folder, Program.profileFile)).Root.Element("rob_monHun_impEye").Value);

            // The second half runs in process. Program.profileFile is then loaded without a
            // folder, so it resolves against the current directory.
            Program.Start();
            RoR2.Console.instance.SubmitCmd("give_monsterpart ImpEye");
            // The grant with PartIndex.None happens before the read below, so its effect, if any,
            // is in both the count and the file.
            PartCatalog.AttemptGrantPart(PartIndex.None, LocalUserManager.GetFirstLocalUser().userProfile);
            int owned = PartCatalog.GetPartAmount(PartCatalog.FindPartIndex("ImpEye"), LocalUserManager.GetFirstLocalUser().userProfile);
            Assert.Equal(owned.ToString(), XDocument.Load(Program.profileFile).Root.Element("rob_monHun_impEye").Value);
            // The profile is built straight from XML and then copied into a new profile. The copy
            // must keep the count of 5.
            UserProfile profile = XmlUtility.FromXml(XDocument.Parse("<UserProfile><rob_monHun_impEye>5</rob_monHun_impEye></UserProfile>")), copy = new UserProfile();
            UserProfile.Copy(profile, copy);
            Assert.Equal(5, PartCatalog.GetPartAmount(PartCatalog.FindPartIndex("ImpEye"), copy));
        }

        [Fact]
        public void ConsoleGivesAndListsParts()
        {
            string folder = NewFolder();
            // The commands add 3, then the default of 1, for a total of 4. Next come a give with
            // no identifier and a give with an unknown one, and finally the list.
            string output = PlayTests.Host(folder, "give_monsterpart ImpEye 3", "give_monsterpart ImpEye", "give_monsterpart", "give_monsterpart Nope", "list_monsterparts");
            XElement saved = XDocument.Load(Path.Combine(folder, Program.profileFile)).Root;
            Assert.Equal("4", saved.Element("rob_monHun_impEye").Value);
            // Every other element in the saved root must read "0", so neither failing command
            // granted anything.
            Assert.All(saved.Elements().Where(e => e.Name != "rob_monHun_impEye"), e => Assert.Equal("0", e.Value));
            Assert.Contains("\"give_monsterpart\" command requires a string identifier to give", output);
            Assert.Contains("Couldn't find part for id \"Nope\"", output);
            // Each listed line shows the count, the identifier, the body it drops from and its
            // weight.
            Assert.Contains("4 | ImpEye from ImpBossBody @ weight of 1", output);
        }

        [Fact]
        public void SecondaryTooltipShowsBonusFromHealthAboveBase()
        {
            Run run = Play();
            // Full health is raised to 1.5 times its value, which is 50% above base. After 0.1 s
            // the secondary tooltip ends with "+50%".
            run.hunter.GetComponent<HealthComponent>().fullHealth *= 1.5f;
            run.Wait(0.1f);
            Assert.EndsWith("Current bonus: <style=cIsHealth>+50%</style></style>", run.hud.skillIcons[1].GetComponent<TooltipProvider>().overrideBodyText);
        }
    }
}
