/*
 * Declares a part tagged with "BeetleQueen2Body"; its count lives in BaseMonsterPart's per-profile
 * table and in the profile XML.
 */
using MonsterHunter.Modules;
using RoR2;
using UnityEngine;

namespace MonsterHunter.Content.MonsterParts
{
    [RegisterPart("BeetleCarapace", 1, "BeetleQueen2Body")]
    class BeetleCarapace : BaseMonsterPart
    {
        public override string xmlKey => "rob_monHun_beetleCarapace";
        public override Color32 partColor => new Color32(242, 4, 67, 255);
        public override string partName => "ROB_BEETLECARAPACE_NAME";
        public override string partDesc => "ROB_BEETLECARAPACE_DESC";
        /// <summary>
        /// The icon is loaded from the bundle again on every read of this property.
        /// </summary>
        public override Sprite partIcon => MonsterHunterAssets.mainAssetBundle.LoadAsset<Sprite>("texQueenIcon");
    }
}
