/*
 * Declares a part tagged with "VagrantBody"; it borrows the titan icon and the shared part colour.
 */
using MonsterHunter.Modules;
using RoR2;
using UnityEngine;

namespace MonsterHunter.Content.MonsterParts
{
    [RegisterPart("VagrantGem", 1, "VagrantBody")]
    class VagrantGem : BaseMonsterPart
    {
        /// <summary>
        /// Saved as an element with this name under the profile XML root.
        /// </summary>
        public override string xmlKey => "rob_monHun_vagrantGem";
        public override Color32 partColor => new Color32(242, 4, 67, 255);
        public override string partName => "ROB_VAGRANTGEM_NAME";
        public override string partDesc => "ROB_VAGRANTGEM_DESC";
        public override Sprite partIcon => MonsterHunterAssets.mainAssetBundle.LoadAsset<Sprite>("texTitanIcon");
    }
}
