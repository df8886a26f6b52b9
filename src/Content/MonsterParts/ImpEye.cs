/*
 * Declares a part tagged with "ImpBossBody"; it uses the overlord icon and the same colour as
 * every other part here.
 */
using MonsterHunter.Modules;
using RoR2;
using UnityEngine;

namespace MonsterHunter.Content.MonsterParts
{
    [RegisterPart("ImpEye", 1, "ImpBossBody")]
    class ImpEye : BaseMonsterPart
    {
        public override string xmlKey => "rob_monHun_impEye";
        public override Color32 partColor => new Color32(242, 4, 67, 255);
        /// <summary>
        /// Passed to the ItemDef as its name token.
        /// </summary>
        public override string partName => "ROB_IMPEYE_NAME";
        public override string partDesc => "ROB_IMPEYE_DESC";
        public override Sprite partIcon => MonsterHunterAssets.mainAssetBundle.LoadAsset<Sprite>("texOverlordIcon");
    }
}
