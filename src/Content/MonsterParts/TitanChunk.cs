/*
 * Declares a part tagged with "TitanBody"; BaseMonsterPart's hooks and helpers handle its count
 * entirely.
 */
using MonsterHunter.Modules;
using RoR2;
using UnityEngine;

namespace MonsterHunter.Content.MonsterParts
{
    [RegisterPart("TitanChunk", 1, "TitanBody")]
    class TitanChunk : BaseMonsterPart
    {
        public override string xmlKey => "rob_monHun_titanChunk";
        public override Color32 partColor => new Color32(242, 4, 67, 255);
        public override string partName => "ROB_TITANCHUNK_NAME";
        public override string partDesc => "ROB_TITANCHUNK_DESC";
        /// <summary>
        /// The icon is reread from the main asset bundle each time partIcon is accessed.
        /// </summary>
        public override Sprite partIcon => MonsterHunterAssets.mainAssetBundle.LoadAsset<Sprite>("texTitanIcon");
    }
}
