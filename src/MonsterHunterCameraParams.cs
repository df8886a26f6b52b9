/*
 * Names the five camera setups: default, aim, emote, close and far.
 */
using MonsterHunter.Modules;
using RoR2;
using static RoR2.CameraTargetParams;
using MonoMod.Cil;

enum MonsterHunterCameraParams
{
    DEFAULT,
    AIM,
    EMOTE,
    CLOSE,
    FAR,
}
