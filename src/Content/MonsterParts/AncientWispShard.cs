/*
 * Declares a monster part tied by its RegisterPart attribute to "MoffeinAncientWispBody";
 * BaseMonsterPart does all of its counting and saving.
 */
using MonsterHunter.Modules;
using RoR2;
using UnityEngine;

namespace MonsterHunter.Content.MonsterParts
{
    [RegisterPart("AncientWispShard", 1, "MoffeinAncientWispBody")]
    class AncientWispShard : BaseMonsterPart
    {
        /// <summary>
        /// Must be unique among parts, since each part's count is saved under this element name.
        /// </summary>
        public override string xmlKey => "rob_monHun_ancientWispShard";
        public override Color32 partColor => new Color32(242, 4, 67, 255);
        public override string partName => "ROB_ANCIENTWISPSHARD_NAME";
        public override string partDesc => "ROB_ANCIENTWISPSHARD_DESC";
        public override Sprite partIcon => MonsterHunterAssets.mainAssetBundle.LoadAsset<Sprite>("texTitanIcon");
    }
}
