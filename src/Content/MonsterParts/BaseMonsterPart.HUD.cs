/*
 * The part's HUD panel: a prefab with the part's icon and a money-style counter that a
 * MonsterPartPanelController keeps at the local user's count of this part; MainPlugin puts a copy
 * of it in each HUD.
 */
using RoR2.UI;
using UnityEngine;
using UnityEngine.UI;

namespace MonsterHunter.Content.MonsterParts
{
    public abstract partial class BaseMonsterPart
    {
        public GameObject hudElementPrefab { get; private set; }

        private void CreateHUDElement()
        {
            hudElementPrefab = new GameObject(GetType().Name + "Panel");
            hudElementPrefab.AddComponent<Image>().sprite = partIcon;
            hudElementPrefab.AddComponent<MoneyText>();
            hudElementPrefab.AddComponent<MonsterPartPanelController>().partToTrack = this;
        }
    }
}
