/*
 * A second part tagged with "ImpBossBody"; it differs from the eye only in its save key and
 * tokens.
 */
using MonsterHunter.Modules;
using RoR2;
using UnityEngine;

namespace MonsterHunter.Content.MonsterParts
{
    [RegisterPart("ImpFeeler", 1, "ImpBossBody")]
    class ImpFeeler : BaseMonsterPart
    {
        /// <summary>
        /// Renaming this key resets saved counts for this part to zero on the next load.
        /// </summary>
        public override string xmlKey => "rob_monHun_impFeeler";
        public override Color32 partColor => new Color32(242, 4, 67, 255);
        public override string partName => "ROB_IMPFEELER_NAME";
        public override string partDesc => "ROB_IMPFEELER_DESC";
        public override Sprite partIcon => MonsterHunterAssets.mainAssetBundle.LoadAsset<Sprite>("texOverlordIcon");
    }
}
