/*
 * Groups the data for one weapon: display tokens and icon, the skill it grants, three numeric
 * stats and the model prefab, marked Serializable for Unity.
 */
using System;
using RoR2;
using RoR2.Skills;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Networking;
using HG;
using MonsterHunter.Modules;

[Serializable]
public struct WeaponDefInfo
{
    public string nameToken;
    public string descriptionToken;

    public Sprite icon;

    public SkillDef skillDef;

    public float power;
    public float attackSpeed;
    public float chargeSpeed;

    public GameObject modelPrefab;
}
