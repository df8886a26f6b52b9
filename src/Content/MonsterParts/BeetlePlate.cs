/*
 * A second "BeetleQueen2Body" part; only its save key and language tokens set it apart from the
 * carapace.
 */
using MonsterHunter.Modules;
using RoR2;
using UnityEngine;

namespace MonsterHunter.Content.MonsterParts
{
    [RegisterPart("BeetlePlate", 1, "BeetleQueen2Body")]
    class BeetlePlate : BaseMonsterPart
    {
        /// <summary>
        /// Element name that this part's count is written under and read back from.
        /// </summary>
        public override string xmlKey => "rob_monHun_beetlePlate";
        public override Color32 partColor => new Color32(242, 4, 67, 255);
        public override string partName => "ROB_BEETLEPLATE_NAME";
        public override string partDesc => "ROB_BEETLEPLATE_DESC";
        public override Sprite partIcon => MonsterHunterAssets.mainAssetBundle.LoadAsset<Sprite>("texQueenIcon");
    }
}
