/*
 * Plays one-off sound effects and swaps the race's background music the first time a qualifying
 * collider enters this trigger. OnTriggerEnter filters the collider, either to the player's car or
 * to configured tags or names, and calls DoTriggerFunctions. That method adds AudioSource
 * components for the effects and starts fading out the existing music source. Update then polls
 * flags set by the FadeOutMusic and FadeInMusic coroutines. Without blending, it swaps the clip in
 * after the fade-out and fades back in; with blending, a second source fades in alongside the old
 * one and replaces it in the Race_Audio manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RacingGameKit;
public class TriggerSounds : MonoBehaviour
{
    [Header("Trigger Settings")]
    [Space(5)]
    public bool detectPlayerOnly = true;

    /// <summary>
    /// Consulted only when detectPlayerOnly is false; tags are checked first, and names only when
    /// this array is null or empty.
    /// </summary>
    public string[] tagsObjectsToDetect;
    public string[] namesObjectsToDetect;

    /// <summary>
    /// Each non-null clip gets its own AudioSource on this object, unless randomOneFXSoundOnly
    /// picks a single index.
    /// </summary>
    public AudioClip[] clipsFXToPlay;

    public bool randomOneFXSoundOnly;

    [Space(2)]
    public AudioClip clipBGMToPlay;

    [Space(10)]
    public string nameOfBGMObject = "raceaudio_bgmusic";

    /// <summary>
    /// When true, the new clip plays on a second source that fades in while the old one fades out;
    /// when false, the clip is swapped onto the same source after the fade-out finishes.
    /// </summary>
    public bool blendingBGMMusics;

    public float secondsToFadeOutMusic = 2.0f;
    public float secondsToFadeInMusic = 2.0f;

    //Debug
    [Space(15)]
    [Header("Debug References")]
    [Space(5)]
    public Race_Audio audioManager;
    public Racer_Register carRacerRegister;

    /// <summary>
    /// Set by DoTriggerFunctions; OnTriggerEnter returns early while it is true, so the trigger
    /// fires once.
    /// </summary>
    public bool triggerUsed = false;
    /// <summary>
    /// Parallel to clipsFXToPlay by index; slots for null clips, or for unpicked clips in random
    /// mode, stay null.
    /// </summary>
    AudioSource[] audioSourcesFX;
    AudioSource audioSourceBGM;
    AudioSource audioSourceBGM_Blending;

    /// <summary>
    /// Handshake between the fade coroutines and Update: each Started flag is set when its
    /// coroutine begins and each Ended flag when its loop exits; Update reads both pairs and resets
    /// them.
    /// </summary>
    bool fadeOutCoroutineStarted = false;
    bool fadeInCoroutineStarted = false;

    bool fadeOutCoroutineEnded = false;
    bool fadeInCoroutineEnded = false;

    // Use this for initialization
    void Start()
    {
        if (audioManager == null)
        {
            // Expects an object named _RaceManager with a Race_Audio component; both fade loops
            // read its BackgroundMusicVolume.
            audioManager = GameObject.Find("_RaceManager").GetComponent<Race_Audio>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Every frame, entries that are null or finished are destroyed; once no entry is playing,
        // the block clears the array so it stops running.
        if(audioSourcesFX != null && audioSourcesFX.Length > 0)
        {
            bool canBeDestroyed = true;

            foreach (AudioSource audioSourceFX in audioSourcesFX)
            {
                if(audioSourceFX != null && audioSourceFX.isPlaying == true)
                {
                    canBeDestroyed = false;
                }
                else
                {
                    Destroy(audioSourceFX);
                }
            }

            if(canBeDestroyed == true)
            {
                // Removes every AudioSource on this object, not only the ones tracked in the
                // array.
                AudioSource[] raceAudioSources = gameObject.GetComponents<AudioSource>();

                foreach (AudioSource raceAudioSource in raceAudioSources)
                {
                    Destroy(raceAudioSource);
                }

                audioSourcesFX = null;
            }
        }

        if (blendingBGMMusics == false)
        {
            // Non-blending swap: once the fade-out has finished, the new clip goes into the
            // manager's first BackgroundMusic slot and onto the faded source, then fades back in.
            // Resetting the fade-out flags keeps this block from repeating on later frames.
            if (clipBGMToPlay != null && fadeOutCoroutineStarted == true && fadeOutCoroutineEnded == true)
            {
                audioManager.BackgroundMusic[0] = clipBGMToPlay;

                audioSourceBGM.clip = clipBGMToPlay;

                if (fadeInCoroutineStarted == false)
                {
                    StartCoroutine(FadeInMusic(audioSourceBGM, secondsToFadeInMusic));

                    fadeInCoroutineStarted = true;
                }

                fadeOutCoroutineStarted = false;

                fadeOutCoroutineEnded = false;
            }
        }

        // Runs once per finished fade-in. In blending mode, when the fade-in is at least as long
        // as the fade-out, the old source is removed only after the new one reaches full volume.
        if(fadeInCoroutineStarted == true && fadeInCoroutineEnded == true)
        {
            fadeInCoroutineStarted = false;

            fadeInCoroutineEnded = false;

            if (blendingBGMMusics == true)
            {
                if (audioSourceBGM_Blending != null && (secondsToFadeInMusic >= secondsToFadeOutMusic))
                {
                    Destroy(audioSourceBGM);

                    audioManager.BackgroundMusicPlayer = audioSourceBGM_Blending;
                }
            }
        }

        // Blending with a shorter fade-in waits for the longer fade-out before the handover.
        // Example: 1 s in and 3 s out means the new source is at full volume after 1 s, but the
        // old one is removed only after 3 s.
        if (blendingBGMMusics == true)
        {
            if(audioSourceBGM_Blending != null && secondsToFadeInMusic < secondsToFadeOutMusic && fadeOutCoroutineStarted == true && fadeOutCoroutineEnded == true)
            {
                Destroy(audioSourceBGM);

                audioManager.BackgroundMusicPlayer = audioSourceBGM_Blending;
            }
        }
    }

    IEnumerator FadeOutMusic(AudioSource source, float seconds)
    {
        float lerp = 0f;
        // lerp grows by deltaTime/seconds per frame, so the volume falls linearly from
        // BackgroundMusicVolume to 0. Mathf.Lerp clamps lerp to 1, which gives exactly 0 and ends
        // the loop. Example: volume 0.8, 2 s and 0.5 s elapsed give lerp 0.25 and volume 0.6. A
        // manager volume of 0 skips the loop and sets the end flag at once.
        while (Mathf.Lerp(audioManager.BackgroundMusicVolume, 0, lerp) > 0.0f)
        {
            lerp = lerp + Time.deltaTime / seconds;
            source.volume = Mathf.Lerp(audioManager.BackgroundMusicVolume, 0, lerp);
            yield return null;
        }

        fadeOutCoroutineEnded = true;
    }

    IEnumerator FadeInMusic(AudioSource source, float seconds)
    {
        float lerp = 0;
        // Mirrors the fade-out, rising from 0 to BackgroundMusicVolume; seconds of 0 gives an
        // infinite step, so the first pass jumps straight to the end value.
        while (Mathf.Lerp(0.0f, audioManager.BackgroundMusicVolume, lerp) < audioManager.BackgroundMusicVolume)
        {
            lerp = lerp + Time.deltaTime / seconds;
            source.volume = Mathf.Lerp(0, audioManager.BackgroundMusicVolume, lerp);
            yield return null;
        }

        fadeInCoroutineEnded = true;
    }

    void DoTriggerFunctions()
    {
        if (clipsFXToPlay != null && clipsFXToPlay.Length > 0)
        {
            // Sized to the whole clip list so indexes match clipsFXToPlay.
            audioSourcesFX = new AudioSource[clipsFXToPlay.Length];

            if (randomOneFXSoundOnly == false)
            {
                for (int i = 0; i < clipsFXToPlay.Length; i++)
                {
                    if (clipsFXToPlay[i] != null)
                    {
                        audioSourcesFX[i] = gameObject.AddComponent<AudioSource>();

                        // Scales the new source's default volume by the global effects volume from
                        // GameMaster.
                        audioSourcesFX[i].volume = audioSourcesFX[i].volume * GameMaster.Instance.effectsVolume;

                        audioSourcesFX[i].clip = clipsFXToPlay[i];

                        audioSourcesFX[i].Play();
                    }
                }
            }
            else
            {
                // The integer overload of Random.Range excludes the maximum, so index runs from 0
                // to Length-1.
                int index = UnityEngine.Random.Range(0, clipsFXToPlay.Length);

                audioSourcesFX[index] = gameObject.AddComponent<AudioSource>();

                audioSourcesFX[index].volume = audioSourcesFX[index].volume * GameMaster.Instance.effectsVolume;

                audioSourcesFX[index].clip = clipsFXToPlay[index];

                audioSourcesFX[index].Play();
            }
        }

        if (clipBGMToPlay != null)
        {
            GameObject musicManager = GameObject.Find(nameOfBGMObject);

            if (musicManager != null)
            {
                audioSourceBGM = musicManager.GetComponent<AudioSource>();
                if (audioSourceBGM == null)
                {
                    audioSourceBGM = musicManager.AddComponent<AudioSource>();
                }

                // The fade-out starts only if none is already running on this trigger.
                if (audioSourceBGM != null)
                {
                    if (fadeOutCoroutineStarted == false)
                    {
                        StartCoroutine(FadeOutMusic(audioSourceBGM, secondsToFadeOutMusic));

                        fadeOutCoroutineStarted = true;
                    }

                    if(blendingBGMMusics == true)
                    {
                        if (fadeInCoroutineStarted == false)
                        {
                            // Copies loop, volume and mute from the old source; FadeInMusic
                            // overwrites the copied volume on its first frame, starting near 0.
                            audioSourceBGM_Blending = musicManager.AddComponent<AudioSource>();

                            audioSourceBGM_Blending.clip = clipBGMToPlay;
                            audioSourceBGM_Blending.loop = audioSourceBGM.loop;

                            audioSourceBGM_Blending.volume = audioSourceBGM.volume;
                            audioSourceBGM_Blending.mute = audioSourceBGM.mute;

                            audioSourceBGM_Blending.Play();

                            StartCoroutine(FadeInMusic(audioSourceBGM_Blending, secondsToFadeInMusic));

                            fadeInCoroutineStarted = true;
                        }
                    }                    
                }
            }
        }

        // Marks the trigger used even when nothing could play, for example when the music object
        // was not found.
        triggerUsed = true;
    }

    void OnTriggerEnter(Collider other)
    {
        if(this.enabled == false)
        {
            return;
        }

        // In WorldRallyCup and Arcade modes, entries after the race has finished or the game is
        // over are ignored.
        if (DirectorUp._cup.gameMode == GameMode.WorldRallyCup || DirectorUp._cup.gameMode == GameMode.Arcade)
        {
            if (TimeAttackManager.isRaceFinished || TimeAttackManager.isGameOver)
            {
                return;
            }
        }

        if (triggerUsed == true)
        {
            return;
        }

        if (detectPlayerOnly == true)
        {
            // Rejects colliders tagged MainCamera, children of such objects, and layer 24 before
            // looking for a car.
            if (other.tag.Equals("MainCamera") || (other.transform.parent != null && other.transform.parent.tag.Equals("MainCamera")) || other.gameObject.layer == 24)
            {
                return;
            }

            CarController hitrb = other.transform.root.gameObject.GetComponent<CarController>();

            // A car counts if it is flagged isPlayer or has an input assigned; the register is
            // read from the collider's own object, not the car root.
            if (hitrb != null && (hitrb.isPlayer == true || hitrb.input != null))
            {
                carRacerRegister = other.gameObject.GetComponent<Racer_Register>();

                // Returns without setting triggerUsed, so a later entry in the right direction can
                // still fire the trigger.
                if (carRacerRegister == null || carRacerRegister.IsWrongWay == true)
                {
                    return;
                }

                DoTriggerFunctions();
            }
        }
        else
        {
            if(tagsObjectsToDetect != null && tagsObjectsToDetect.Length > 0)
            {
                for(int i = 0; i < tagsObjectsToDetect.Length; i++)
                {
                    // Without a break, a collider matching several entries runs DoTriggerFunctions
                    // for each one, because triggerUsed is checked only at method entry.
                    if (other.tag.Equals(tagsObjectsToDetect[i]))
                    {
                        DoTriggerFunctions();
                    }
                }
            }
            else if(namesObjectsToDetect != null && namesObjectsToDetect.Length > 0)
            {
                for (int i = 0; i < namesObjectsToDetect.Length; i++)
                {
                    if (other.name.Equals(namesObjectsToDetect[i]))
                    {
                        DoTriggerFunctions();
                    }
                }
            }
        }
    }
}
