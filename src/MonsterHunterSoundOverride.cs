/*
 * Pairs a sound event name with a replacement name, marked Serializable so Unity can store it in
 * assets.
 */
using MonsterHunter.Content.Survivors;
using MonsterHunter.Modules;
using RoR2;
using System;
using UnityEngine;
using UnityEngine.Networking;

[Serializable]
public struct MonsterHunterSoundOverride
{
    public string originalSoundString;

    public string newSoundString;
}
