// Stand-in for Racing Game Kit's Race_Audio (on "_RaceManager"): holds the race's clips and
// volumes and, once the race has started, plays the background music on its own source
// "raceaudio_bgmusic" (BackgroundMusicPlayer): the clips of BackgroundMusic one after the other
// (or at random with RandomBackground), from the first again with LoopBackground. A new
// BackgroundMusic array is played from its first clip. No sound is made (see AudioSource).
using UnityEngine;

namespace RacingGameKit
{
    public class Race_Audio : MonoBehaviour
    {
        public AudioClip[] BackgroundMusic = new AudioClip[0];
        public AudioSource BackgroundMusicPlayer;
        public float BackgroundMusicVolume = 1f;
        public float EffectsSoundVolume = 1f;
        public bool LoopBackground;
        public bool RandomBackground;
        public AudioClip RaceStart;
        public AudioClip RaceCountDown;

        private Race_Manager raceManager;
        private AudioClip[] playingMusic;
        private int nextClip;

        void Start()
        {
            raceManager = GetComponent<Race_Manager>();
            if (BackgroundMusicPlayer == null)
            {
                GameObject player = new GameObject("raceaudio_bgmusic");
                player.transform.SetParent(transform, false);
                BackgroundMusicPlayer = player.AddComponent<AudioSource>();
            }
        }

        void Update()
        {
            if (raceManager == null || !raceManager.IsRaceStarted || BackgroundMusicPlayer == null || BackgroundMusicPlayer.isPlaying)
            {
                return;
            }
            if (BackgroundMusic == null || BackgroundMusic.Length == 0)
            {
                return;
            }
            if (playingMusic != BackgroundMusic)
            {
                playingMusic = BackgroundMusic;
                nextClip = 0;
            }
            if (nextClip >= BackgroundMusic.Length)
            {
                if (!LoopBackground)
                {
                    return;
                }
                nextClip = 0;
            }
            int clip = RandomBackground ? Random.Range(0, BackgroundMusic.Length) : nextClip;
            nextClip++;
            BackgroundMusicPlayer.clip = BackgroundMusic[clip];
            BackgroundMusicPlayer.volume = BackgroundMusicVolume;
            BackgroundMusicPlayer.Play();
        }
    }
}

// Only imported by the code (src/CarUi.cs); no type of it is used.
namespace RacingGameKit.Sounds
{
}
