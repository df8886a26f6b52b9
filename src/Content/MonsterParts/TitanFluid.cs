/*
 * A second "TitanBody" part; its class name and save key say fluid, while its tokens use the
 * BLASTFLUID keys.
 */
using MonsterHunter.Modules;
using RoR2;
using UnityEngine;

namespace MonsterHunter.Content.MonsterParts
{
    [RegisterPart("TitanFluid", 1, "TitanBody")]
    class TitanFluid : BaseMonsterPart
    {
        public override string xmlKey => "rob_monHun_titanFluid";
        public override Color32 partColor => new Color32(242, 4, 67, 255);
        public override string partName => "ROB_BLASTFLUID_NAME";
        public override string partDesc => "ROB_BLASTFLUID_DESC";
        /// <summary>
        /// Uses the colossus icon, unlike the chunk, which uses the titan icon.
        /// </summary>
        public override Sprite partIcon => MonsterHunterAssets.mainAssetBundle.LoadAsset<Sprite>("texColossusIcon");
    }
}
