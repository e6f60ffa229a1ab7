/*
 * Plays background music and sound effects on AudioSource components added to its own GameObject,
 * and keeps the mute and volume settings. Music uses one source. playEffect cycles through a fixed
 * ring of four sources, while playGameEffect and playRunEffect keep one cached source per clip
 * name. Awake first reads volumes from saved player data. init then overwrites them with
 * PlayerPrefs values and creates the sources, and the setters write changes back to PlayerPrefs.
 * init has to run before playEffect, stopAllEffects or setEffectMute, because those index the ring
 * sources it creates.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundsManager : UnitySingleton<SoundsManager>
{
    private AudioSource bgmSource;

    /// <summary>
    /// MAX_EFFECTS_NUMBER is a const, so this array is sized 4 even though the constant is declared
    /// below it.
    /// </summary>
    private AudioSource[] effectSources = new AudioSource[MAX_EFFECTS_NUMBER];
    private const int MAX_EFFECTS_NUMBER = 4;
    /// <summary>
    /// Index of the ring source the next playEffect call uses; it wraps from 3 back to 0.
    /// </summary>
    private int nowEffect = 0;

    /// <summary>
    /// Cached sources for playGameEffect and playRunEffect, keyed by the name passed to them, each
    /// with its clip already assigned.
    /// </summary>
    Dictionary<string, AudioSource> effects = new Dictionary<string, AudioSource>();
    /// <summary>
    /// The mute flags are ints, 1 for muted and 0 otherwise, matching the PlayerPrefs integers they
    /// are saved as.
    /// </summary>
    int BGMMuted;
    int EffectMuted;
    float BGMVolume = 1.0f;
    float EffectVolume = 1.0f;
    private void Awake()
    {
        volumeInit();
    }
    public void volumeInit()
    {
        // Volumes from the saved player data; if init is called later, it replaces them with the
        // PlayerPrefs values.
        playerData mydata = gameData.loadData();
        BGMVolume = mydata.BGMVolume;
        EffectVolume = mydata.SoundEffectVolume;
    }


    public void init()
    {
        BGMMuted = PlayerPrefs.GetInt("BGMMUTED", 0);
        EffectMuted = PlayerPrefs.GetInt("EffectMUTED", 0);
        BGMVolume = PlayerPrefs.GetFloat("BGMVolume", 1.0f);
        EffectVolume = PlayerPrefs.GetFloat("EffectVolume", 1.0f);
        // Calling init again adds another five AudioSource components and replaces the references
        // to the earlier ones.
        bgmSource = gameObject.AddComponent<AudioSource>();
        bgmSource.mute = BGMMuted == 1 ? true : false;
        bgmSource.volume = BGMVolume;
        for (int i = 0; i < MAX_EFFECTS_NUMBER; ++i)
        {
            effectSources[i] = gameObject.AddComponent<AudioSource>();
            effectSources[i].mute = EffectMuted == 1 ? true : false;
            effectSources[i].volume = EffectVolume;
        }
    }

    public void playBGM(string url, bool isLoop = true)
    {
        // One source plays the music, so a new track replaces the one playing.
        if (bgmSource == null)
            bgmSource = gameObject.AddComponent<AudioSource>(); ;
        // The clip goes through ResourcesManager, so it is cached under "Sounds/Bgms/" plus the
        // name.
        bgmSource.clip = ResourcesManager.loadBGMAudioClip(url);
        bgmSource.volume = BGMVolume;
        bgmSource.loop = isLoop;
        bgmSource.Play();
    }
    public void pauseBGM()
    {
        if (bgmSource.isPlaying)
            bgmSource.Pause();
    }

    public void pauseRecoverBGM()
    {
        if (!bgmSource.isPlaying)
            bgmSource.Play();
    }

    public void playEffect(string url, bool isLoop = false)
    {
        // Unlike the other play methods, this loads by the raw path, with no folder prefix and no
        // cache.
        AudioClip clip = Resources.Load<AudioClip>(url); // read audio clip from file

        effectSources[nowEffect].clip = clip;
        effectSources[nowEffect].loop = isLoop;
        effectSources[nowEffect].volume = EffectVolume;
        // Play, not PlayOneShot, so the loop flag set above repeats the clip.
        effectSources[nowEffect].Play();
        // Advances the ring. With four sources the fifth call reuses source 0, which cuts off
        // whatever it was still playing.
        nowEffect++;
        if (nowEffect >= MAX_EFFECTS_NUMBER)
        {
            nowEffect = 0;
        }
    }

    public void removeSoundEffect(string name)
    {
        if (effects.ContainsKey(name))
        {
            // The component itself is destroyed, not only the dictionary entry, so the next play
            // call for this name builds a new source.
            Destroy(effects[name]);
            effects.Remove(name);
        }
    }
    public void playGameEffect(string name)
    {
        if (!effects.ContainsKey(name))
        {

            AudioSource source = gameObject.AddComponent<AudioSource>();
            AudioClip clip = ResourcesManager.loadAudioClip(name);
            source.clip = clip;
            source.volume = EffectVolume;
            source.mute = EffectMuted == 1;
            // On a failed load the new AudioSource is removed again, so a retry adds no more.
            if (source.clip == null)
            {
                Debugger.LogWarning("加载ResourcesManager音频出错!");
                Destroy(source);
                return;
            }
            effects.Add(name, source);
        }
        // A source that is still sounding is not restarted, so repeated triggers while it plays
        // are ignored.
        if (effects[name].isPlaying)
            return;
        effects[name].PlayOneShot(effects[name].clip);
    }

    /// <summary>
    /// Uses the same per-name caching as playGameEffect, but starts with Play and reapplies
    /// EffectVolume on every start rather than only at creation.
    /// </summary>
    public void playRunEffect(string name)
    {
        if (!effects.ContainsKey(name))
        {

            AudioSource source = gameObject.AddComponent<AudioSource>();
            AudioClip clip = ResourcesManager.loadAudioClip(name);
            source.clip = clip;
            source.mute = EffectMuted == 1;
            if (source.clip == null)
            {
                Debugger.LogWarning("加载ResourcesManager音频出错!");
                Destroy(source);
                return;
            }
            effects.Add(name, source);
        }
        if (effects[name].isPlaying)
            return;
        effects[name].volume = EffectVolume;
        effects[name].Play();
    }



    public void pauseAllEffects()
    {
        // Stops every cached named source. The ring sources used by playEffect are left alone;
        // stopAllEffects handles those.
        foreach (string key in effects.Keys)
        {
            effects[key].Stop();
        }
    }
    public void stopBGM()
    {
        if (bgmSource.clip != null)
        {
            bgmSource.Stop();
            // With the clip cleared, a later pauseRecoverBGM has nothing to play until playBGM
            // assigns a new clip.
            bgmSource.clip = null;
        }
    }
    public void stopAllEffects()
    {
        for (int i = 0; i < MAX_EFFECTS_NUMBER; ++i)
        {
            if (effectSources[i].clip != null)
            {
                effectSources[i].Stop();
                effectSources[i].clip = null;
            }
        }
    }
    public void setBGMMute(bool isMute)
    {
        // Acts only on a real change, so the PlayerPrefs write is skipped when the state already
        // matches.
        if (isMute != (BGMMuted == 1))
        {
            bgmSource.mute = isMute;
            BGMMuted = isMute ? 1 : 0;
            PlayerPrefs.SetInt("BGMMUTED", BGMMuted);
        }
    }
    public void setEffectMute(bool isMute)
    {
        if (isMute != (EffectMuted == 1))
        {
            // Both the ring sources and every cached named source are switched. The stored flag
            // also gives sources created later by playGameEffect and playRunEffect the same mute
            // state.
            for (int i = 0; i < MAX_EFFECTS_NUMBER; ++i)
            {
                effectSources[i].mute = isMute;
            }
            foreach (AudioSource effect in effects.Values)
            {
                effect.mute = isMute;
            }
            EffectMuted = isMute ? 1 : 0;
            PlayerPrefs.SetInt("EffectMUTED", EffectMuted);
        }
    }
    public void setBGMVolume(float volume)
    {
        // Values outside 0 to 1 are dropped without error: 1.5, for example, leaves the current
        // volume unchanged.
        if (volume < 0 || volume > 1)
        {
            return;
        }
        bgmSource.volume = volume;
        BGMVolume = volume;
        PlayerPrefs.SetFloat("BGMVolume", volume);
    }
    public void setEffectVolume(float volume)
    {
        if (volume < 0 || volume > 1)
        {
            return;
        }
        // Only the cached named effects are updated here; playEffect sets the round-robin
        // sources' volume at each play.
        foreach (AudioSource effect in effects.Values)
        {
            effect.volume = volume;
        }
        EffectVolume = volume;
        PlayerPrefs.SetFloat("EffectVolume", volume);
    }

    public
    bool GetBGMMuted
    {
        get
        {
            return BGMMuted == 1;
        }
    }
    public
        bool GetEffectMuted
    {
        get
        {
            return EffectMuted == 1;
        }
    }
    public
    float GetBGMVolume
    {
        get
        {
            return BGMVolume;
        }
    }
    public
        float GetEffectVolume
    {
        get
        {
            return EffectVolume;
        }
    }

}
