/*
 * Plays background music, sound effects and voices through a pool of AudioSource components added
 * to one persistent object. Awake creates the sources and loads the saved volumes, and Update
 * applies mute every frame and volumes when flagged. Built-in clips come from the BGM, SE and
 * Voice arrays by index, while InitBGM and InitSE load numbered clips from downloaded asset
 * bundles into dictionaries used by PlayExBGM and PlayExSE. is_next_bgm lets a new track cancel a
 * running fade-out, and tmp_vol holds the normal BGM volume while a temporary scaled volume is
 * active.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Found lazily on first access and then cached; returns null if no SoundManager exists in the
    /// loaded scenes.
    /// </summary>
    protected static SoundManager instance;
    public static SoundManager Instance
    {
        get
        {
			if (instance == null) {
				instance = (SoundManager)FindObjectOfType(typeof(SoundManager));
			}

			return instance;
        }
    }

    /// <summary>
    /// Shared settings read by every Play method and pushed to all sources in Update.
    /// </summary>
    public SoundVolume volume = new SoundVolume();
    /// <summary>
    /// Looping source for the main track, which also plays the loop half after an intro.
    /// </summary>
    private AudioSource BGMsource;
    /// <summary>
    /// Non-looping source that plays only the intro clip of an intro-plus-loop track.
    /// </summary>
    private AudioSource BGMIntrosource;
    /// <summary>
    /// Non-looping source used by PlayBGMOneShot; neither StopBGM nor FadeOut touches it.
    /// </summary>
    private AudioSource BGMOneShotsource;
    public AudioClip[] BGM;
    
    /// <summary>
    /// Sixteen one-shot SE slots; a request takes the first idle slot and is dropped when every
    /// slot is busy.
    /// </summary>
    private AudioSource[] SEsources = new AudioSource[16];
    /// <summary>
    /// Two looping SE slots, handed back to callers by PlaySELoop.
    /// </summary>
    private AudioSource[] SELoopsources = new AudioSource[2];
    public AudioClip[] SE;
    /// <summary>
    /// Set by every track start and cleared by both stops; FadeOut checks it each step and quits,
    /// so a fade never silences a newly started track.
    /// </summary>
    private bool is_next_bgm;
    
    /// <summary>
    /// Sixteen voice slots, filled first-idle like the SE pool.
    /// </summary>
    private AudioSource[] VoiceSources = new AudioSource[16];
    public AudioClip[] Voice;
    
    /// <summary>
    /// A value of -1 means no temporary BGM volume is active; any other value is the volume to
    /// restore.
    /// </summary>
    private float tmp_vol = -1;

    public class BGMClip
    {
        public AudioClip intro;
        public AudioClip loop;
    }
    
    /// <summary>
    /// Bundle-loaded tracks, keyed by the numbers passed to InitBGM.
    /// </summary>
    private Dictionary<int, BGMClip> BGM_LIST = new Dictionary<int, BGMClip>();
    /// <summary>
    /// Maps an SE index to how many copies of it were recently starting; AttenuatePlay uses the
    /// count to delay and quieten repeats.
    /// </summary>
    private Hashtable cue = new Hashtable();
    private Dictionary<int, AudioClip> SE_LIST = new Dictionary<int, AudioClip>();
    
    void Awake()
    {
		// Keeps the object and its sources alive across scene loads, so audio continues through
		// scene changes.
		DontDestroyOnLoad(gameObject);
        
        // Loop flags are set once here, and no Play method changes them afterwards.
        BGMOneShotsource = gameObject.AddComponent<AudioSource>();
        BGMOneShotsource.loop = false;
        BGMIntrosource = gameObject.AddComponent<AudioSource>();
        BGMIntrosource.loop = false;
        
        BGMsource = gameObject.AddComponent<AudioSource>();
        BGMsource.loop = true;
        
        for (int i = 0; i < SEsources.Length; i++)
        {
            SEsources[i] = gameObject.AddComponent<AudioSource>();
        }
        
        for (int i = 0; i < SELoopsources.Length; i++)
        {
            SELoopsources[i] = gameObject.AddComponent<AudioSource>();
            SELoopsources[i].loop = true;
        }
        
        for (int i = 0; i < VoiceSources.Length; i++)
        {
            VoiceSources[i] = gameObject.AddComponent<AudioSource>();
        }

        // Loads the saved volumes, then raises the flag so the first Update writes them to every
        // source.
        volume.Init();
        volume.isChange = true;
    }
    
    /// <summary>
    /// Mute is applied every frame, but volumes only when isChange is set. This means a direct
    /// write to a volume field is not heard until a SetVol call sets the flag.
    /// </summary>
    void Update()
    {
        BGMIntrosource.mute = volume.Mute;
        BGMsource.mute      = volume.Mute;
        BGMOneShotsource.mute = volume.Mute;
        foreach (AudioSource audio in SEsources)
        {
            audio.mute = volume.Mute;
        }
        foreach (AudioSource audio in SELoopsources)
        {
            audio.mute = volume.Mute;
        }
        foreach (AudioSource audio in VoiceSources)
        {
            audio.mute = volume.Mute;
        }
        
        if (volume.isChange)
        {
            BGMIntrosource.volume = volume.BGM;
            BGMsource.volume = volume.BGM;
            BGMOneShotsource.volume = volume.BGM;
            foreach (AudioSource audio in SEsources)
            {
                audio.volume = volume.SE;
            }
            foreach (AudioSource audio in SELoopsources)
            {
                audio.volume = volume.SE;
            }
            foreach (AudioSource audio in VoiceSources)
            {
                audio.volume = volume.Voice;
            }

            volume.isChange = false;
        }
    }
    
    public void PlayBGM(int index)
    {
        // Out-of-range indexes are ignored silently.
        if (0 > index || BGM.Length <= index)
        {
            return;
        }
        // Compares the assigned clip rather than playback state; StopBGM and FadeOut clear the
        // clip, which lets the same track start again.
        if (BGMsource.clip == BGM[index])
        {
            return;
        }
        // Restores any temporary volume first, so the new track starts at the normal volume.BGM.
        BackTmpVolumeBGM();
        BGMIntrosource.Stop();
        BGMsource.Stop();
        BGMsource.clip = BGM[index];
        // Volume is written directly because Update writes it only when isChange is set.
        BGMsource.volume = volume.BGM;
        BGMsource.time = 0;
        BGMsource.Play();
        
        is_next_bgm = true;
    }
    
    public void PlayBGM(AudioClip clip)
    {
        if (clip == null)
        {
            return;
        }
        if (BGMsource.clip == clip)
        {
            return;
        }
        BackTmpVolumeBGM();
        BGMIntrosource.Stop();
        BGMsource.Stop();
        BGMsource.clip = clip;
        BGMsource.volume = volume.BGM;
        BGMsource.time = 0;
        BGMsource.Play();
        
        is_next_bgm = true;
    }

    /// <summary>
    /// Works like PlayBGM but starts time seconds into the clip, for example 30 to resume halfway
    /// through.
    /// </summary>
    public void PlayHalfWayBGM(int index, float time)
    {
        if (0 > index || BGM.Length <= index)
        {
            return;
        }
        if (BGMsource.clip == BGM[index])
        {
            Debug.Log("PlayHalfWayBGM 0 " + index); 
            return;
        }
        BackTmpVolumeBGM();
        BGMIntrosource.Stop();
        BGMsource.Stop();
        BGMsource.clip = BGM[index];
        BGMsource.volume = volume.BGM;
        BGMsource.time = time;
        BGMsource.Play();
        
        is_next_bgm = true;
    }

    /// <summary>
    /// BackTmpVolumeBGM runs even when the call returns early.
    /// </summary>
    public void PlayBGMClip(AudioClip intro, AudioClip loop)
    {
        BackTmpVolumeBGM();
        // Sameness is judged by the loop clip's sample count, not by clip identity.
        if (BGMsource.clip != null && BGMsource.clip.samples == loop.samples)
        {
            return;
        }
        // Without an intro, this becomes a plain PlayBGM of the loop clip.
        if (intro == null)
        {
            PlayBGM(loop);
            return;
        }
        BGMsource.Stop();
        BGMIntrosource.Stop();
        BGMIntrosource.clip = intro;
        BGMsource.clip = loop;
        BGMIntrosource.volume = volume.BGM;
        BGMsource.volume = volume.BGM;
        // Schedules the loop 0.1 s before the intro ends, so the two overlap briefly; a 12.0 s
        // intro starts the loop at 11.9 s.
        double len = BGMIntrosource.clip.length;
        len -= 0.1f;
        BGMIntrosource.time = 0;
        BGMsource.time = 0;
        BGMIntrosource.Play();
        BGMsource.PlayDelayed((float)len);
        
        is_next_bgm = true;
    }

    public void PlayBGMClipDelay(AudioClip intro, AudioClip loop)
    {
        StartCoroutine(PlayDalaySound(intro, loop));
    }
    
    /// <summary>
    /// Unity treats a yielded float like null, so this resumes on the next frame and then calls
    /// PlayBGMClip.
    /// </summary>
    private IEnumerator PlayDalaySound(AudioClip intro, AudioClip loop)
    {
        float wait_time = 0.2f;
        yield return wait_time;
        PlayBGMClip(intro, loop);
    }
    
    /// <summary>
    /// Stops the main intro and loop sources before the index check, so a rejected index still
    /// leaves them stopped.
    /// </summary>
    public void PlayBGMOneShot(int index)
    {
        BGMIntrosource.Stop();
        BGMsource.Stop();
        
        if (0 > index || BGM.Length <= index)
        {
            return;
        }
        BGMOneShotsource.Stop();
        BGMOneShotsource.time = 0;
        BGMOneShotsource.clip = BGM[index];
        BGMOneShotsource.volume = volume.BGM;
        BGMOneShotsource.Play();
        
        is_next_bgm = true;
    }
    
    /// <summary>
    /// Checks only the intro and loop sources; the one-shot source is not counted.
    /// </summary>
    public bool IsPlayBGM()
    {
        if (BGMIntrosource.isPlaying)
        {
            return true;
        }
        if (BGMsource.isPlaying)
        {
            return true;
        }
        return false;
    }
    
    public void StopBGM()
    {
        BGMIntrosource.Stop();
        BGMsource.Stop();
        BGMsource.clip = null;
        
        is_next_bgm = false;
    }

    /// <summary>
    /// Clears is_next_bgm first, because FadeOut would otherwise quit at once; the clips are
    /// cleared only after the fade ends.
    /// </summary>
    public void StopBGM(bool is_fade, float frame = 20.0f)
    {
        is_next_bgm = false;
        StartCoroutine(FadeOut(frame));
    }
    
    /// <summary>
    /// Rebuilds the dictionary and matches each number to a download entry named bgm_ plus three
    /// digits, so 7 becomes bgm_007; numbers without an entry are skipped, and a repeated number
    /// makes Add throw.
    /// </summary>
    public void InitBGM(List<int> list)
    {
        BGM_LIST = new Dictionary<int, BGMClip>();
        
        List<MDownloadContents> mdc_list = DataManager.Instance.GetBGMMDownloadContentsList();
        for (int i=0; i < list.Count; ++i)
        {
            MDownloadContents mDC = mdc_list.Find(x => x.content == "bgm_" + list[i].ToString("D3"));
            
            if (mDC != null)
            {
                BGMClip bgmClip = LoadClip(mDC);
                BGM_LIST.Add(list[i], bgmClip);
            }
        }
    }
    
    public bool IsBGLoaded()
    {
        if (BGM_LIST.Count > 0)
        {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Reads the assets named intro and loop, each becoming null if absent, then unloads the bundle
    /// with false so the loaded clips stay usable.
    /// </summary>
    public BGMClip LoadClip(MDownloadContents contents)
    {
        AssetBundle assetBundle = AssetBundle.CreateFromFile(contents.GetPath());
        
        BGMClip clip = new BGMClip();
        clip.intro = assetBundle.Load("intro") as AudioClip;
        clip.loop  = assetBundle.Load("loop") as AudioClip;
        assetBundle.Unload(false);
        Destroy(assetBundle);
        
        return clip;
    }
    
    /// <summary>
    /// Unknown indexes are ignored; a null intro falls back to looping the loop clip alone.
    /// </summary>
    public void PlayExBGM(int index)
    {
        if (!BGM_LIST.ContainsKey(index))
        {
            return;
        }
        
        BGMClip bgm_clip = BGM_LIST[index];
        
        if (bgm_clip.intro == null)
        {
            PlayBGM(bgm_clip.loop);
        }
        else
        {
            PlayBGMClip(bgm_clip.intro, bgm_clip.loop);
        }
    }
    
    /// <summary>
    /// Dropping the references lets UnloadUnusedAssets free the clips.
    /// </summary>
    public void ResetExBGM()
    {
        BGM_LIST.Clear();
        
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Plays at pitch 1 and the current SE volume in the first idle slot.
    /// </summary>
    public void PlaySE(int index)
    {
        if (0 > index || SE.Length <= index)
        {
            return;
        }
        float se_vol = volume.SE;
        float se_pitch = 1f;
        foreach (AudioSource audio in SEsources)
        {
            if (audio.isPlaying)
            {
                continue;
            }
            audio.clip = SE[index];
            audio.volume = se_vol;
            audio.pitch = se_pitch;
            audio.Play();
            break;
        }
    }

    /// <summary>
    /// Returns the source so the caller can stop that loop; returns null for a bad index or when
    /// both loop slots are busy.
    /// </summary>
    public AudioSource PlaySELoop(int index)
    {
        if (0 > index || SE.Length <= index)
        {
            return null;
        }
        float se_vol = volume.SE;
        float se_pitch = 1f;
        foreach (AudioSource audio in SELoopsources)
        {
            if (audio.isPlaying)
            {
                continue;
            }
            audio.clip = SE[index];
            audio.volume = se_vol;
            audio.pitch = se_pitch;
            audio.Play();

            return audio;
        }
        return null;
    }

    /// <summary>
    /// Goes through AttenuatePlay, which may delay, quieten or drop the sound depending on how many
    /// copies are already playing.
    /// </summary>
    public void PlaySE(int index, bool isAttenuate)
    {
        if (0 > index || SE.Length <= index)
        {
            return;
        }

        StartCoroutine(AttenuatePlay(index));

    }

    private IEnumerator AttenuatePlay(int index)
    {
        bool isAttenuate = false;

        foreach (AudioSource audio in SEsources)
        {
            if (audio.isPlaying && audio.clip == SE[index]) 
            {
                isAttenuate = true;
                break;
            }
        }

        float delay = 0f;
        // While the clip is already playing, waits two frames per recorded copy, so at 60 fps with
        // cue 3 the wait is 0.1 s; a targetFrameRate of -1 gives a negative value, and the check
        // below then skips the wait.
        if (isAttenuate && cue.ContainsKey(index))
        {
            delay = (1f / Application.targetFrameRate * 2 * (int)cue[index]);
        }
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }
        // SEの最大再生数
        int max_same_se = 5;
        // 同じSEの再生数
        int play_same_count = 0;
        float se_vol = volume.SE;
        float se_pitch = 1f;

        // Counts copies of this clip that started within the last 0.25 s and stores that count in
        // cue.
        foreach (AudioSource audio in SEsources)
        {
            if (audio.isPlaying && audio.clip == SE[index] && audio.time < 0.25f)
            {
                play_same_count++;
                if (cue.ContainsKey(index))
                {
                    cue[index] = play_same_count;
                }
                else
                {
                    cue.Add(index, 1);
                }
            }
        }

        // Volume becomes SE times SE times 0.6 to the power of the count, so SE 0.5 with 2 copies
        // gives 0.5*0.5*0.36 = 0.09.
        if (play_same_count > 1)
        {
            se_vol *= volume.SE * Mathf.Pow(0.6f, play_same_count);
        }
        else
        {
            // With one copy or none, cue resets to 1, which keeps the next delay at its minimum.
            cue[index] = 1;
        }

        // Five or more recent copies drop the request.
        if (play_same_count >= max_same_se)
        {
            yield break;
        }

        foreach (AudioSource audio in SEsources)
        {
            if (audio.isPlaying)
            {
                continue;
            }
            audio.clip = SE[index];
            audio.volume = se_vol;
            audio.pitch = se_pitch;
            audio.Play();
            yield break;
        }
    }

    /// <summary>
    /// Also stops the looping SE slots through StopLoopSE.
    /// </summary>
    public void StopSE()
    {
        foreach (AudioSource audio in SEsources)
        {
            audio.Stop();
            audio.clip = null;
        }

        StopLoopSE();
    }

    public void StopLoopSE()
    {
        foreach (AudioSource audio in SELoopsources)
        {
            audio.Stop();
            audio.clip = null;
        }
    }

    /// <summary>
    /// Uses the same naming as InitBGM with the se_ prefix, and takes each bundle's main asset as
    /// the clip.
    /// </summary>
    public void InitSE(List<int> list)
    {
        SE_LIST = new Dictionary<int, AudioClip>();

        List<MDownloadContents> mdc_list = DataManager.Instance.GetSEMDownloadContentsList();
        for (int i=0; i < list.Count; ++i)
        {
            MDownloadContents mDC = mdc_list.Find(x => x.content == "se_" + list[i].ToString("D3"));
            if (mDC != null)
            {
                AssetBundle bundle = AssetBundle.CreateFromFile(mDC.GetPath());
                AudioClip clip = bundle.mainAsset as AudioClip;
                SE_LIST.Add(list[i], clip);
                bundle.Unload(false);
                Destroy(bundle);
            }
        }
    }
    
    /// <summary>
    /// Caps a clip at five simultaneous copies, matched by clip name, and leaves the slot's volume
    /// and pitch as they were last set.
    /// </summary>
    public void PlayExSE(int index)
    {
        if (!SE_LIST.ContainsKey(index))
        {
            return;
        }
        
        AudioClip clip = SE_LIST[index];
        
        int count = 0;
        foreach (AudioSource audio in SEsources)
        {
            if (audio.clip != null && clip.name == audio.clip.name && audio.isPlaying)
            {
                count++;
            }
        }
        if (count >= 5)
        {
            return;
        }
        
        foreach (AudioSource audio in SEsources)
        {
            if (audio.isPlaying)
            {
                continue;
            }
            audio.clip = clip;
            audio.Play();
            break;
        }
    }
    
    /// <summary>
    /// Returns the source used, or null for an unknown index, a reached cap or a full pool.
    /// </summary>
    public AudioSource PlayExSE_Loop(int index)
    {
        if (!SE_LIST.ContainsKey(index))
        {
            return null;
        }

        AudioClip clip = SE_LIST[index];

        int count = 0;
        foreach (AudioSource audio in SEsources)
        {
            if (audio.clip != null && clip.name == audio.clip.name && audio.isPlaying)
            {
                count++;
            }
        }
        if (count >= 5)
        {
            return null;
        }

        foreach (AudioSource audio in SEsources)
        {
            if (audio.isPlaying)
            {
                continue;
            }
            audio.clip = clip;
            audio.Play();

            return audio;
        }

        return null;
    }
    

    /// <summary>
    /// Plays any clip in the first idle SE slot, with no copy cap.
    /// </summary>
    public void PlayEx2SE(AudioClip audio)
    {
        foreach (AudioSource source in SEsources)
        {
            if (source.isPlaying)
            {
                continue;
            }
            source.clip = audio;
            source.Play();
            break;
        }
    }
    
    /// <summary>
    /// Unloads assets only when something had been loaded.
    /// </summary>
    public void ResetExSE()
    {
        if (SE_LIST.Count > 0)
        {
            SE_LIST.Clear();
            
            Resources.UnloadUnusedAssets();   
        }
    }

    /// <summary>
    /// Voice volume comes from Update and is not set here.
    /// </summary>
    public void PlayVoice(int index)
    {
        if (0 > index || Voice.Length <= index)
        {
            return;
        }
        foreach (AudioSource audio in VoiceSources)
        {
            if (audio.isPlaying)
            {
                continue;
            }
            audio.clip = Voice[index];
            audio.Play();
            break;
        }
    }

    public void StopVoice()
    {
        foreach (AudioSource audio in VoiceSources)
        {
            audio.Stop();
            audio.clip = null;
        }
    }
    
    private IEnumerator FadeOut(float frame)
    {
        // With the default frame of 20, each of the 20 steps waits 20/60/20 s, about 1/60 s, so
        // the fade lasts about a third of a second.
        float time = frame / 60;
        float fps  = frame;
        float bgm_vol  = volume.BGM;
        while (bgm_vol > 0)
        {
            if (is_next_bgm)
            {
                yield break;
            }
            // Each step subtracts 1/frame of the starting volume, so the volume reaches zero after
            // frame steps.
            bgm_vol -= volume.BGM / fps;
            if (bgm_vol < 0)
            {
                bgm_vol = 0;
            }
            BGMIntrosource.volume = bgm_vol;
            BGMsource.volume      = bgm_vol;
            
            if (bgm_vol == 0)
            {
                break;
            }
           // Waits in real time, so the fade still runs when Time.timeScale is 0.
           yield return (StartCoroutine(WaitForSecondsIgnoreTimeScale(time / fps)));
        }
        
        // If a new track started during the fade, its clips are left alone.
        if (!is_next_bgm)
        {
            BGMIntrosource.Stop();
            BGMIntrosource.clip = null;
            BGMsource.Stop();
            BGMsource.clip = null;
        }
    }
    
    /// <summary>
    /// Applies the scale only once: 0.8 scaled by 0.5 becomes 0.4 and stores 0.8, and later calls
    /// do nothing until BackTmpVolumeBGM runs.
    /// </summary>
    public void SetTmpVolumeBGM(float _vol)
    {
        if (tmp_vol == -1)
        {
            tmp_vol = volume.BGM;
            float vol = volume.BGM * _vol;
            volume.SetVolBGM(vol);
        }
    }
    
    /// <summary>
    /// Restores the saved volume, raises isChange for Update, and returns tmp_vol to -1.
    /// </summary>
    public void BackTmpVolumeBGM()
    {
        if (tmp_vol > -1)
        {
            volume.BGM = tmp_vol;
            volume.SetVolBGM(tmp_vol);
            tmp_vol = -1;                                                                            
        }
    }
    
    /// <summary>
    /// Polls realtimeSinceStartup once per frame, independent of timeScale.
    /// </summary>
    protected IEnumerator WaitForSecondsIgnoreTimeScale(float pauseTime)
    {
        float pauseFinishTime = Time.realtimeSinceStartup + pauseTime;
        while (Time.realtimeSinceStartup < pauseFinishTime)
        {
            yield return 0;
        }
    }
    
    /// <summary>
    /// Clears the clips without other changes, so the same-track check in PlayBGM no longer
    /// matches.
    /// </summary>
    public void ClearBGM()
    {
        BGMIntrosource.clip = null;
        BGMsource.clip = null;
    }
    
}

/// <summary>
/// Holds the three volumes and the mute state; each SetVol method raises isChange so that
/// SoundManager.Update applies it.
/// </summary>
[System.Serializable]
public class SoundVolume
{
    public bool Mute;
    public bool isChange;
    
    public float BGM = 1.0f;
    public float Voice = 1.0f;
    public float SE = 1.0f;
    
    /// <summary>
    /// Loads each saved volume or falls back to 1 for BGM and voice and 0.5 for SE; Mute always
    /// starts false.
    /// </summary>
    public void Init()
    {
        if (PlayerPrefsUtil.CheckKey(Define.PREFS_KEY_VOL_BGM))
        {
            BGM = PlayerPrefsUtil.LoadFloat(Define.PREFS_KEY_VOL_BGM);
        }
        else
        {
            BGM = 1f;
        }

        if (PlayerPrefsUtil.CheckKey(Define.PREFS_KEY_VOL_SE))
        {
            SE = PlayerPrefsUtil.LoadFloat(Define.PREFS_KEY_VOL_SE);
        }
        else
        {
            SE = 0.5f;
        }

        if (PlayerPrefsUtil.CheckKey(Define.PREFS_KEY_VOL_VOICE))
        {
            Voice = PlayerPrefsUtil.LoadFloat(Define.PREFS_KEY_VOL_VOICE);
        }
        else
        {
            Voice = 1.0f;
        }
        
        Mute  = false;
    }
    
    public void SetVolBGM(float vol)
    {
        BGM  = vol;
        isChange = true;
    }
    
    public void SetVolSE(float vol)
    {
        SE   = vol;
        isChange = true;
    }
    
    public void SetVolVoice(float vol)
    {
        Voice = vol;
        isChange = true;
    }
}
