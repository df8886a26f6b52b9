/*
 * Plays the sound event named by bgmString while the object is active, and stops it when the
 * object is disabled or destroyed. When disableBGM is set, it also adds a MusicTrackOverride with
 * priority 90000 that points at the empty music track, which silences the area music, and it
 * removes that override on teardown.
 */
using RoR2;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace MonsterHunter.Content.Components
{
    public class MusicPlayer : MonoBehaviour
    {
        public string bgmString = "";
        public bool disableBGM = true;

        /// <summary>
        /// Zero means no event is playing: OnDisable stops the event and clears it. OnEnable and
        /// Start both check it, so bgmString is posted only while it is still zero.
        /// </summary>
        private uint playID = 0;
        private MusicTrackOverride musicTrackOverride;

        private void OnEnable()
        {
            if (disableBGM)
            {
                musicTrackOverride = base.gameObject.AddComponent<MusicTrackOverride>();
                musicTrackOverride.track = Addressables.LoadAssetAsync<MusicTrackDef>("RoR2/Base/Common/MusicTrackDefs/muNone.asset").WaitForCompletion();
                musicTrackOverride.priority = 90000;
            }
            if (playID == 0) playID = Util.PlaySound(bgmString, base.gameObject);
        }
        private void Start()
        {
            // On the first enable, which AddComponent runs, bgmString is not set yet, so it starts
            // here instead.
            if (playID == 0) playID = Util.PlaySound(bgmString, base.gameObject);
        }

        private void OnDestroy()
        {
            AkSoundEngine.StopPlayingID(this.playID);
            if (musicTrackOverride)
                Destroy(musicTrackOverride);
        }

        private void OnDisable()
        {
            AkSoundEngine.StopPlayingID(this.playID);
            playID = 0;
            if (musicTrackOverride)
                Destroy(musicTrackOverride);
        }
    }

    public class SOTASTY : MonoBehaviour
    {
    }
}
