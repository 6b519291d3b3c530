/*
 * Plays UI, sound-effect and background-music clips through AudioSources found when the scene
 * starts, with a volume setting for effects and one for music. Awake fills the source references
 * first: assigned sources are kept, and empty ones are filled by searching child AudioSources by
 * name. Tagged objects supply a pool of effect channels. When activateNewModeSFX is false, Start
 * narrows a list of every scene AudioSource to the effect sources, and the stop, pause and volume
 * calls use that list instead of the single source and the channels. Each play, stop and pause
 * call first checks its enable flag and returns quietly when that flag is off.
 */
using System.Collections.Generic;
using UnityEngine;

public class Manager_Audio : MonoBehaviour
{
    [Header("AudioSources (Debug)")]
    public bool activateNewModeSFX= true;

    [Header("Default Volums")]
    [Range(0f, 1f)] public float volume_SFX;
    [Range(0f, 1f)] public float volume_BGM;

    [Space(20)]
    [Header("UI AudioClips")]

    [Header("Transitions")]
    public bool enable_TransitionSounds = true;
    public AudioSource audioSourceUI_Transitions;
    public AudioClip clip_OnPressStart;
    public AudioClip clip_OnBack;

    [Header("Buttons")]
    public bool enable_ButtonSounds = true;
    public AudioSource audioSourceUI_Buttons;
    public AudioClip clip_OnClick;
    public AudioClip clip_OnSelect;

    [Space(20)]
    [Header("SFX AudioClips")]
    public bool enable_SFXSounds = true;
    public AudioSource audioSourceSFX;
    public string enumName = "Enum_SFX_ClipName";
    /// <summary>
    /// Channel pool taken from objects tagged SFX_Channel. The channel methods scan it from index
    /// 0, so lower indices are filled first.
    /// </summary>
    public AudioSource[] audioSourceSFX_Channels;
    /// <summary>
    /// Holds every AudioSource in the scene after Awake. Start trims it only when
    /// activateNewModeSFX is false.
    /// </summary>
    public AudioSource[] audioSourceSFX_OldReferences;
    /// <summary>
    /// Channel index of the last clip started by PlayOneShotSFXChannel. The value -1 means nothing
    /// has been started yet.
    /// </summary>
    private int lastIndexChannelPlayedOneShot = -1;

    [Space(20)]
    [Header("BGM AudioClips")]
    public bool enable_BGMSounds = true;
    public AudioSource audioSourceBGM;
    public AudioClip clip_BGMInGame;
    /// <summary>
    /// When true, the press-start and main-menu music calls switch to their own clips. When false,
    /// they keep the in-game track running.
    /// </summary>
    [HideInInspector]public bool bgmMode;
    [HideInInspector] public AudioClip clip_BGMMainMenu;
    [HideInInspector] public AudioClip clip_BGMPressStart;

    /// <summary>
    /// Child AudioSources cached in Awake. FindAudioSourceInChildrenByName searches this array, so
    /// it must be filled before any name lookup runs.
    /// </summary>
    private AudioSource[] audioSources;
    private AudioClip lastClipPlayedOneshot;


    void Awake()
    {
        // FindObjectsOfType returns only active objects, so sources on inactive objects never join
        // this list.
        audioSourceSFX_OldReferences = FindObjectsOfType<AudioSource>();
        // GetComponentsInChildren also includes an AudioSource on this object, and it must run
        // before the name lookups further down.
        audioSources = GetComponentsInChildren<AudioSource>();

        var audioSourcesSFX = GameObject.FindGameObjectsWithTag("SFX_Channel");

        if(audioSourcesSFX != null)
        {
            audioSourceSFX_Channels = new AudioSource[audioSourcesSFX.Length];

            // Fills the array back to front. For three tagged objects returned as A, B, C, the
            // pool becomes [C, B, A].
            var index = audioSourcesSFX.Length - 1;
            foreach (var go in audioSourcesSFX)
            {
                audioSourceSFX_Channels[index] = go.GetComponent<AudioSource>();
                index--;
            }
        }        

        // The name lookups fill only references left empty in the Inspector, so an assigned source
        // always wins over a child named BGM, SFX, Transitions or Buttons.
        if(audioSourceBGM == null)
        {
            audioSourceBGM = FindAudioSourceInChildrenByName("BGM");
        }

        if (audioSourceSFX == null)
        {
            audioSourceSFX = FindAudioSourceInChildrenByName("SFX");
        }

        if (audioSourceUI_Transitions == null)
        {
            audioSourceUI_Transitions = FindAudioSourceInChildrenByName("Transitions");
        }

        if (audioSourceUI_Buttons == null)
        {
            audioSourceUI_Buttons = FindAudioSourceInChildrenByName("Buttons");
        }        
    }

    // Start is called before the first frame update
    void Start()
    {
        // Old mode keeps every scene source except those named BGM, UI, Transitions or Buttons.
        // That way, stopping, pausing or changing effect volume leaves music and UI sounds alone.
        // Sources with any other name stay in the list, including one named SFX.
        if(!activateNewModeSFX)
        {
            var sourcesFound = new List<AudioSource>();

            if (audioSourceSFX_OldReferences != null)
            {
                foreach (var audioSorce in audioSourceSFX_OldReferences)
                {
                    if (!audioSorce.name.Equals("BGM") && !audioSorce.name.Equals("UI") && !audioSorce.name.Equals("Transitions") && !audioSorce.name.Equals("Buttons"))
                    {
                        sourcesFound.Add(audioSorce);
                    }
                }
                audioSourceSFX_OldReferences = sourcesFound.ToArray();
            }
        }        
    }

    //#####################################################
    //#     Find Component     
    //#####################################################

    public AudioSource FindAudioSourceInChildrenByName(string aSourceName)
    {
        AudioSource tmpAudioSource = null;
        // Returns the first child whose GameObject name matches exactly, with case counted. It
        // returns null when no child matches.
        foreach (var audioSource in audioSources)
        {
            if (audioSource.name.Equals(aSourceName))
            {
                tmpAudioSource = audioSource;
                break;
            }
        }

        return tmpAudioSource;
    }

    public AudioClip FindAudioClipByName(string aClipName)
    {
        AudioClip tmpAudioClip = null;
        // Logs only for names other than "None" and the empty string, so those two count as a
        // deliberate request for no clip.
        if (tmpAudioClip == null && !aClipName.Equals("None") && !aClipName.Equals(""))
        {
            Debug.Log("Manager_Audio: \"" + aClipName + "\" not found.");
        }

        return tmpAudioClip;
    }

    //#####################################################
    //#     Sound Player     
    //#####################################################
    #region Public Callings

    //##### UI #######

    public void PlayOnPressStart()
    {
        AudioClip tmpAudioClip = clip_OnPressStart;
        // The UI play methods share one pattern: the enable flag and the source must be present, a
        // missing clip is logged, and a clip is dropped if the source is already sounding. Because
        // of this last rule, repeated presses don't stack. A second transition requested during
        // the first is simply not heard.
        if (enable_TransitionSounds && audioSourceUI_Transitions != null)
        {
            if (tmpAudioClip != null)
            {
                if (!audioSourceUI_Transitions.isPlaying)
                {
                    audioSourceUI_Transitions.PlayOneShot(tmpAudioClip, volume_SFX);
                }
            }
            else
            {
                Debug.Log("Manager_Audio: \"clip_OnPressStart\" not assigned.");
            }            
        }
    }

    public void PlayOnBack()
    {
        AudioClip tmpAudioClip = clip_OnBack;
        if (enable_TransitionSounds && audioSourceUI_Transitions != null)
        {
            if (tmpAudioClip != null)
            {
                if (!audioSourceUI_Transitions.isPlaying)
                {
                    audioSourceUI_Transitions.PlayOneShot(tmpAudioClip, volume_SFX);
                }
            }
            else
            {
                Debug.Log("Manager_Audio: \"clip_OnBack\" not assigned.");
            }
        }
    }

    public void PlayOnClick()
    {
        AudioClip tmpAudioClip = clip_OnClick;
        // PlayOnClick and PlayOnSelect share audioSourceUI_Buttons. A select sound still playing
        // will therefore swallow a click that comes right after it, and the reverse.
        if (enable_ButtonSounds && audioSourceUI_Buttons != null)
        {
            if (tmpAudioClip != null)
            {
                if (!audioSourceUI_Buttons.isPlaying)
                {
                    audioSourceUI_Buttons.PlayOneShot(tmpAudioClip, volume_SFX);
                }
            }
            else
            {
                Debug.Log("Manager_Audio: \"clip_OnClick\" not assigned.");
            }            
        }
    }

    public void PlayOnSelect()
    {
        AudioClip tmpAudioClip = clip_OnSelect;
        if (enable_ButtonSounds && audioSourceUI_Buttons != null)
        {
            if (tmpAudioClip != null)
            {
                if (!audioSourceUI_Buttons.isPlaying)
                {
                    audioSourceUI_Buttons.PlayOneShot(tmpAudioClip, volume_SFX);
                }
            }
            else
            {
                Debug.Log("Manager_Audio: \"clip_OnSelect\" not assigned.");
            }
        }
    }

    //##### SFX ######

    public void PlaySFXByName(string clipName)
    {
        // Plays only when FindAudioClipByName yields a clip. Overlapping calls layer their clips
        // on the single SFX source.
        if (enable_SFXSounds && audioSourceSFX != null)
        {
            AudioClip audioClip = FindAudioClipByName(clipName);
            if (audioClip != null)
            {
                audioSourceSFX.PlayOneShot(audioClip, volume_SFX);
            }
        }
    }

    public void PlaySFX(AudioClip clip)
    {
        if (enable_SFXSounds && audioSourceSFX != null)
        {          
            if(clip != null)
            {
                audioSourceSFX.PlayOneShot(clip, volume_SFX);
            }           
        }
    }

    public void PlayOnlyOnceSFXByName(string clipName)
    {
        if (enable_SFXSounds && audioSourceSFX != null)
        {
            AudioClip audioClip = FindAudioClipByName(clipName);
            if (audioClip != null )
            {
                // Unlike PlaySFXByName, this skips the clip whenever the SFX source is already
                // playing anything, not just the same clip.
                if(!audioSourceSFX.isPlaying)
                {
                    audioSourceSFX.PlayOneShot(audioClip, volume_SFX);
                }                
            }
        }
    }

    public void PlayOnlyOnceSFX(AudioClip clip)
    {
        if (enable_SFXSounds && audioSourceSFX != null)
        {
            if (clip != null)
            {
                if (!audioSourceSFX.isPlaying)
                {
                    audioSourceSFX.PlayOneShot(clip, volume_SFX);
                }                
            }
        }
    }

    /// <summary>
    /// Returns the channel index used, or -1 when effects are disabled, the clip is null, or no
    /// channel is free. It walks the channels in order. If the previous one-shot clip is still
    /// playing on its own channel and is reached first, that index is returned and nothing new
    /// starts. Otherwise the first idle channel plays the clip. Example: with channel 0 idle and
    /// channel 1 still playing the same clip, the loop reaches idle channel 0 first, so the clip
    /// plays again there.
    /// </summary>
    public int PlayOneShotSFXChannel(AudioClip clip)
    {
        int indexChannel = -1;

        if (enable_SFXSounds && audioSourceSFX_Channels != null)
        {
            if (clip != null)
            {
                int i = 0;
                bool notFound = true;
                foreach (var channel in audioSourceSFX_Channels)
                {                                                            
                    if(lastClipPlayedOneshot != null && lastClipPlayedOneshot.Equals(clip) && lastIndexChannelPlayedOneShot == i && channel.isPlaying)
                    {
                        indexChannel = i;
                        notFound = false;
                        break;
                    }

                    if (!channel.isPlaying)
                    {
                        // Pitch is reset because SetPitchSFXChannel may have changed it for an
                        // earlier clip on this channel. Volume is set on the channel itself, so
                        // PlayOneShot runs at full scale.
                        channel.pitch = 1;
                        channel.volume = volume_SFX;
                        // PlayOneShot leaves channel.clip untouched, so clip-based lookups such as
                        // StopSFXChannel(clip) and the pitch methods won't find a clip started
                        // this way.
                        channel.PlayOneShot(clip);
                        lastClipPlayedOneshot = clip;
                        lastIndexChannelPlayedOneShot = i;

                        indexChannel = i;
                        notFound = false;
                        break;
                    }

                    i++;
                }

                if(notFound)
                {
                    Debug.Log("All SFX channels busy. Need to add more channels on Manager_Audio.");
                }
            }
        }

        return indexChannel;
    }

    public void PlayOneShotSFXChannelByIndex(AudioClip clip, int index)
    {
        if (enable_SFXSounds && audioSourceSFX_Channels != null)
        {
            if (clip != null)
            {
                // An index out of range or a busy channel makes the call do nothing, without a log
                // or a return value.
                if(index >= 0 && index < audioSourceSFX_Channels.Length)
                {
                    var channel = audioSourceSFX_Channels[index];

                    if (!channel.isPlaying)
                    {
                        channel.pitch = 1;
                        channel.volume = volume_SFX;
                        channel.PlayOneShot(clip);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the channel index, or -1 as in PlayOneShotSFXChannel. If a channel is already
    /// playing this clip and is reached before any idle channel, its index is returned without
    /// restarting it. This prevents a looping sound from being started twice. Channels busy with a
    /// different clip are skipped.
    /// </summary>
    public int PlaySFXChannel(AudioClip clip, bool isLoop)
    {
        int indexChannel = -1;

        if (enable_SFXSounds && audioSourceSFX_Channels != null)
        {
            if (clip != null)
            {
                var i = 0;
                bool notFound = true;
                foreach (var channel in audioSourceSFX_Channels)
                {
                    if (channel.isPlaying && channel.clip != null)
                    {
                        if(channel.clip.Equals(clip))
                        {
                            indexChannel = i;
                            notFound = false;
                            break;
                        }
                    }
                    else if(!channel.isPlaying)
                    {
                        channel.pitch = 1;
                        // Assigning channel.clip and calling Play, rather than PlayOneShot, is
                        // what makes the channel findable later by StopSFXChannel(clip) and the
                        // pitch methods.
                        channel.clip = clip;
                        channel.volume = volume_SFX;
                        channel.loop = isLoop;
                        channel.Play();

                        indexChannel = i;
                        notFound = false;
                        break;
                    }

                    i++;
                }

                if (notFound)
                {
                    Debug.Log("All SFX channels busy. Need to add more channels on Manager_Audio.");
                }
            }
        }

        return indexChannel;
    }

    /// <summary>
    /// Stops only the first playing channel holding this clip. Clearing its clip also stops the
    /// pitch methods from matching it afterwards.
    /// </summary>
    public void StopSFXChannel(AudioClip clip)
    {
        if (enable_SFXSounds && audioSourceSFX_Channels != null)
        {
            foreach (var channel in audioSourceSFX_Channels)
            {
                if (channel.isPlaying && channel.clip != null)
                {
                    if (channel.clip.Equals(clip))
                    {
                        channel.Stop();
                        channel.clip = null;
                        break;
                    }
                }
            }
        }
    }

    public void StopSFXChannel(int index)
    {
        if (enable_SFXSounds && audioSourceSFX_Channels != null)
        {
            if(index >= 0 && index < audioSourceSFX_Channels.Length)
            {
                // A channel that is paused or idle isn't playing, so it is neither stopped nor
                // cleared here.
                if(audioSourceSFX_Channels[index].isPlaying)
                {
                    audioSourceSFX_Channels[index].Stop();
                    audioSourceSFX_Channels[index].clip = null;
                }
            }            
        }
    }

    public void SetPitchSFXChannel(AudioClip clip, float pitch)
    {
        if (enable_SFXSounds && audioSourceSFX_Channels != null)
        {
            foreach (var channel in audioSourceSFX_Channels)
            {
                // Matches the clip field whether or not the channel is still playing, and changes
                // only the first match.
                if (channel.clip != null && channel.clip.Equals(clip))
                {
                    channel.pitch = pitch;
                    break;
                }                
            }
        }
    }

    public float GetPitchSFXChannel(AudioClip clip)
    {
        // Returns 0 when effects are disabled or no channel holds the clip. Since channels are
        // started at pitch 1, a result of 0 marks "not found".
        var pitchResult = 0f;

        if (enable_SFXSounds && audioSourceSFX_Channels != null)
        {
            foreach (var channel in audioSourceSFX_Channels)
            {
                if (channel.clip != null && channel.clip.Equals(clip))
                {
                    pitchResult = channel.pitch;
                    break;
                }
            }
        }

        return pitchResult;
    }

    //##### BGM ######

    public void PlayBGM()
    {
        if (enable_BGMSounds && audioSourceBGM != null)
        {            
            // Always sets the in-game clip and starts it from the beginning, even if that track is
            // already playing.
            if (clip_BGMInGame != null)
            {
                audioSourceBGM.clip = clip_BGMInGame;
                audioSourceBGM.volume = volume_BGM;
                audioSourceBGM.loop = true;
                audioSourceBGM.Play();
            }
            else
            {
                Debug.Log("Manager_Audio: \"clip_BGMInGame\" not assigned.");
            }            
        }
    }

    public void PlayBGMPressStart()
    {
        if (enable_BGMSounds && audioSourceBGM != null)
        {
            // Mode on: stops whatever is playing and starts the press-start clip. Mode off: the
            // in-game track is started only when the source is silent, so music already running
            // carries on across menus without restarting.
            if(bgmMode)
            {
                StopBGM();

                if (clip_BGMPressStart != null)
                {
                    audioSourceBGM.clip = clip_BGMPressStart;
                    audioSourceBGM.volume = volume_BGM;
                    audioSourceBGM.loop = true;
                    audioSourceBGM.Play();
                }
                else
                {
                    Debug.Log("Manager_Audio: \"clip_BGMPressStart\" not assigned.");
                }
            }
            else
            {
                if (clip_BGMInGame != null)
                {
                    if (!audioSourceBGM.isPlaying)
                    {
                        audioSourceBGM.clip = clip_BGMInGame;
                        audioSourceBGM.volume = volume_BGM;
                        audioSourceBGM.loop = true;
                        audioSourceBGM.Play();
                    }
                }
                else
                {
                    Debug.Log("Manager_Audio: \"clip_BGMInGame\" not assigned.");
                }
            }
            
        }
    }

    public void PlayBGMMainMenu()
    {
        if (enable_BGMSounds && audioSourceBGM != null)
        {
            // Follows the same two-way rule as PlayBGMPressStart, using the main-menu clip when
            // bgmMode is on.
            if (bgmMode)
            {
                StopBGM();

                if (clip_BGMMainMenu != null)
                {
                    audioSourceBGM.clip = clip_BGMMainMenu;
                    audioSourceBGM.volume = volume_BGM;
                    audioSourceBGM.loop = true;
                    audioSourceBGM.Play();
                }
                else
                {
                    Debug.Log("Manager_Audio: \"clip_BGMMainMenu\" not assigned.");
                }
            }
            else
            {
                if (clip_BGMInGame != null)
                {
                    if (!audioSourceBGM.isPlaying)
                    {
                        audioSourceBGM.clip = clip_BGMInGame;
                        audioSourceBGM.volume = volume_BGM;
                        audioSourceBGM.loop = true;
                        audioSourceBGM.Play();
                    }
                }
                else
                {
                    Debug.Log("Manager_Audio: \"clip_BGMInGame\" not assigned.");
                }
            }
        }
    }

    public void StopBGM()
    {
        if (enable_BGMSounds && audioSourceBGM != null)
        {
            // A paused source isn't playing, so paused music is neither stopped nor cleared by
            // this call.
            if (audioSourceBGM.isPlaying)
            {
                audioSourceBGM.loop = false;
                audioSourceBGM.Stop();
                audioSourceBGM.clip = null;
            }
        }
    }

    public void StopSFX()
    {
        if(enable_SFXSounds)
        {
            // New mode stops the single SFX source and every channel. Clearing each clip makes
            // later clip lookups miss them. Old mode only calls Stop on each source in the
            // filtered list.
            if (activateNewModeSFX)
            {
                if (audioSourceSFX != null && audioSourceSFX.isPlaying)
                {
                    audioSourceSFX.loop = false;
                    audioSourceSFX.Stop();
                    audioSourceSFX.clip = null;
                }

                if (audioSourceSFX_Channels != null)
                {
                    foreach (var channel in audioSourceSFX_Channels)
                    {
                        channel.loop = false;
                        channel.Stop();
                        channel.clip = null;
                    }
                }
            }
            else
            {
                if (audioSourceSFX_OldReferences != null)
                {
                    foreach (var audioSorce in audioSourceSFX_OldReferences)
                    {
                        audioSorce.Stop();
                    }
                }
            }
        }        
    }

    public void PauseBGM()
    {
        if (enable_BGMSounds)
        {
            // Acts as a toggle: a playing track is paused and anything else is unpaused. Calling
            // it twice returns the music to its first state.
            if (audioSourceBGM.isPlaying)
            {
                audioSourceBGM.Pause();
            }
            else
            {
                audioSourceBGM.UnPause();
            }
        }
    }

    public void PauseSFX()
    {
        if(enable_SFXSounds)
        {
            if (activateNewModeSFX)
            {
                if (audioSourceSFX != null)
                {
                    if (audioSourceSFX.isPlaying)
                    {
                        audioSourceSFX.Pause();
                    }
                    else
                    {
                        audioSourceSFX.UnPause();
                    }
                }

                if (audioSourceSFX_Channels != null)
                {
                    // Each channel flips on its own. If only some channels were paused beforehand,
                    // one call pauses the playing ones and resumes the paused ones.
                    foreach (var channel in audioSourceSFX_Channels)
                    {
                        if (channel.isPlaying)
                        {
                            channel.Pause();
                        }
                        else
                        {
                            channel.UnPause();
                        }
                    }
                }
            }
            else
            {
                if (audioSourceSFX_OldReferences != null)
                {
                    foreach (var audioSorce in audioSourceSFX_OldReferences)
                    {
                        if (audioSorce.isPlaying)
                        {
                            audioSorce.Pause();
                        }
                        else
                        {
                            audioSorce.UnPause();
                        }
                    }
                }
            }
        }        
    }

    public void ChangeVolumeSFX(float newVolume)
    {
        if(enable_SFXSounds)
        {
            // Stored first so that later plays use the new level, including the UI sounds, which
            // pass volume_SFX as their scale. With effects disabled, nothing changes, not even the
            // stored value.
            volume_SFX = newVolume;

            if(activateNewModeSFX)
            {
                if(audioSourceSFX != null)
                {
                    // Sets the source's own volume. Single-source one-shots also scale by
                    // volume_SFX, so these two multiply: at 0.5 each, a one-shot on audioSourceSFX
                    // plays at 0.25.
                    audioSourceSFX.volume = newVolume;
                }

                if(audioSourceSFX_Channels != null)
                {
                    foreach (var channel in audioSourceSFX_Channels)
                    {
                        channel.volume = newVolume;
                    }
                }
            }
            else
            {
                if (audioSourceSFX_OldReferences != null)
                {
                    foreach (var audioSorce in audioSourceSFX_OldReferences)
                    {
                        audioSorce.volume = newVolume;
                    }
                }
            }
        }        
    }

    #endregion  
}
