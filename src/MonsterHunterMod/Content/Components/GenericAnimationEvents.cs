/*
 * Gives a Unity animation event a public PlaySound(string) target that plays the named sound on
 * this object.
 */
using UnityEngine;
using RoR2;
using UnityEngine.Networking;
using RoR2.Networking;
using MonsterHunter.Content;

namespace MonsterHunterMod.Content.Components
{
    public class GenericAnimationEvents : MonoBehaviour
    {
        public void PlaySound(string soundString)
        {
            Util.PlaySound(soundString, base.gameObject);
        }
    }
}
