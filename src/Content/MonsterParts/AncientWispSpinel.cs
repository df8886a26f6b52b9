/*
 * A second part tagged with "MoffeinAncientWispBody"; it shares the shard's colour and icon but
 * has its own save key and tokens.
 */
using MonsterHunter.Modules;
using RoR2;
using UnityEngine;

namespace MonsterHunter.Content.MonsterParts
{
    [RegisterPart("AncientWispSpinel", 1, "MoffeinAncientWispBody")]
    class AncientWispSpinel : BaseMonsterPart
    {
        /// <summary>
        /// Changing this key makes existing saves load this part's count as zero.
        /// </summary>
        public override string xmlKey => "rob_monHun_ancientWispSpinel";
        public override Color32 partColor => new Color32(242, 4, 67, 255);
        public override string partName => "ROB_ANCIENTWISPSPINEL_NAME";
        public override string partDesc => "ROB_ANCIENTWISPSPINEL_DESC";
        public override Sprite partIcon => MonsterHunterAssets.mainAssetBundle.LoadAsset<Sprite>("texTitanIcon");
    }
}
