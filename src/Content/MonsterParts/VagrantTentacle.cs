/*
 * A second "VagrantBody" part; like the gem it uses the titan icon, but it has its own save key
 * and tokens.
 */
using MonsterHunter.Modules;
using RoR2;
using UnityEngine;

namespace MonsterHunter.Content.MonsterParts
{
    [RegisterPart("VagrantTentacle", 1, "VagrantBody")]
    class VagrantTentacle : BaseMonsterPart
    {
        /// <summary>
        /// Must not match another part's key, or both parts would read and write one saved element.
        /// </summary>
        public override string xmlKey => "rob_monHun_vagrantTentacle";
        public override Color32 partColor => new Color32(242, 4, 67, 255);
        public override string partName => "ROB_VAGRANTTENTACLE_NAME";
        public override string partDesc => "ROB_VAGRANTTENTACLE_DESC";
        public override Sprite partIcon => MonsterHunterAssets.mainAssetBundle.LoadAsset<Sprite>("texTitanIcon");
    }
}
