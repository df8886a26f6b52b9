/*
 * Keeps a MoneyText on the same object showing the first local user's count of one part, and
 * refreshes it every physics step.
 */
using MonsterHunter.Modules;
using RoR2;
using RoR2.UI;
using UnityEngine;
using UnityEngine.UI;

namespace MonsterHunter.Content.MonsterParts
{
    public class MonsterPartPanelController : MonoBehaviour
    {
        public MoneyText moneyText;
        public UserProfile profile;
        public BaseMonsterPart partToTrack;

        public void Awake()
        {
            // The profile is fixed here, so later profile changes are not picked up.
            profile = LocalUserManager.GetFirstLocalUser().userProfile;
            if (profile != null && this.TryGetComponent<MoneyText>(out var moneyText))
            {
                this.moneyText = moneyText;
                // partToTrack is read here, so it must be set before Awake runs.
                this.moneyText.targetValue = (int) partToTrack.GetNumbedOfOwnedPart(profile);
            }

            // Config can force the panel active.
            if (Config.showAllParts.Value)
                this.gameObject.SetActive(true);
        }
        
        public void FixedUpdate()
        {
            if (profile != null && moneyText != null)
            {
                moneyText.targetValue = (int) partToTrack.GetNumbedOfOwnedPart(profile);
            }
        }
    }
}
