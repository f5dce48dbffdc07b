/*
 * Plays music and sound effects through one persistent object with three AudioSource children: one
 * looping music channel and two one-shot effect channels. Clips are loaded by name from Resources
 * into two caches, either up front by LoadSound during Awake or on first play. Each cache entry
 * keeps the volume, and for effects the channel number, it was given at first load. The Instance
 * getter only builds the object tree; Awake registers the singleton and wires up the sources.
 */
using System.Collections.Generic;
using UnityEngine;


public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// When true, Playsfx returns before loading or playing anything; SFXStop sets it and SFXStart
    /// clears it.
    /// </summary>
    public bool sfxOff = false;
    /// <summary>
    /// When true, Playbgm still assigns the clip and volume but does not start playback, and the
    /// pause, unpause and stop methods return early.
    /// </summary>
    public bool bgmOff = false;
    static AudioManager sInstance = null;
    public AudioSource sfxSource = null;
    public AudioSource sfxSource2 = null;
    public AudioSource bgmSource = null;
    /// <summary>
    /// Keyed by file name under Sound/SFX or Sound/BGM; an entry is added once, so its volume and
    /// channel never change after first load.
    /// </summary>
    Dictionary<string, Audio> sfxMap;
    Dictionary<string, Audio> bgmMap;


    public static AudioManager Instance
    {
        get
        {
            // The getter never assigns sInstance itself: AddComponent runs Awake, which registers
            // the component and finds these children by name, so the names here must match the
            // ones Awake looks up.
            if (sInstance == null)
            {
                GameObject systemSoundManager = new GameObject("_AudioMananger");
                GameObject sfx = new GameObject("_SFXSource");
                GameObject sfx2 = new GameObject("_SFXSource2");
                GameObject bgm = new GameObject("_BGMSource");
                sfx.transform.SetParent(systemSoundManager.transform);
                sfx2.transform.SetParent(systemSoundManager.transform);
                bgm.transform.SetParent(systemSoundManager.transform);
                AudioSource sfxSource = sfx.AddComponent<AudioSource>();
                AudioSource sfxSource2 = sfx2.AddComponent<AudioSource>();
                AudioSource bgmSource = bgm.AddComponent<AudioSource>();
                sfxSource.playOnAwake = false;
                sfxSource2.playOnAwake = false;
                bgmSource.playOnAwake = false;
                bgmSource.loop = true;
                systemSoundManager.AddComponent<AudioManager>();
            }
            return sInstance;
        }
    }

    /// <summary>
    /// Does not go through Instance, so a call made before any AudioManager exists is dropped
    /// instead of creating one.
    /// </summary>
    public static void PlaySFX(string name) 
    {
        if (sInstance != null)
        {
            sInstance.Playsfx(name);
        }
    }

    public static void PlayBGM(string name)
    {
        if (sInstance != null)
        {
            sInstance.Playbgm(name);
        }
    }

    void Awake()
    {
        // The first AudioManager to wake becomes the singleton and survives scene loads; a later
        // one destroys its own GameObject.
        if (sInstance == null)
        {

            sInstance = this;

            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        // Children are found by exact name so a tree built by Instance is reused; any missing
        // child is created here with the same settings.
        Transform sfx = this.transform.Find("_SFXSource");
        Transform sfx2 = this.transform.Find("_SFXSource2");
        Transform bgm = this.transform.Find("_BGMSource");

        if (sfx == null)
        {
            GameObject obj = new GameObject("_SFXSource");
            obj.transform.SetParent(this.transform);
            sfxSource = obj.AddComponent<AudioSource>();
            sfxSource.playOnAwake = false;
        }
        else
        {
            sfxSource = sfx.GetComponent<AudioSource>();
        }

        if (sfx2 == null)
        {
            GameObject obj = new GameObject("_SFXSource2");
            obj.transform.SetParent(this.transform);
            sfxSource2 = obj.AddComponent<AudioSource>();
            sfxSource2.playOnAwake = false;
        }
        else
        {
            sfxSource2 = sfx2.GetComponent<AudioSource>();
        }

        if (bgm == null)
        {
            GameObject obj = new GameObject("_BGMSource");
            obj.transform.SetParent(this.transform);
            bgmSource = obj.AddComponent<AudioSource>();
            bgmSource.playOnAwake = false;
            bgmSource.loop = true;
        }
        else
        {
            bgmSource = bgm.GetComponent<AudioSource>();
        }

        // Unity ranks a lower AudioSource priority as more important, so music comes first, then
        // sfxSource, while sfxSource2 sits at the default 128.
        sfxSource2.priority = 128;
        sfxSource.priority = 10;
        bgmSource.priority = 0;
        sfxMap = new Dictionary<string, Audio>();
        bgmMap = new Dictionary<string, Audio>();
        LoadSound();
    }

    public bool ReadyBGM(string name, float volume = 1.0f)
    {

        // Returns true only when a new clip was loaded; an already cached name and a missing
        // resource both return false.
        if (!bgmMap.ContainsKey(name))
        {
            AudioClip clip = Resources.Load<AudioClip>("Sound/BGM/" + name);
            if (clip != null)
            {
                Audio a = new Audio();
                a.clip = clip;
                a.volume = volume;
                bgmMap.Add(name, a);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The priority argument is a channel number read by Playsfx, not the AudioSource priority: 1
    /// routes to sfxSource, any other value to sfxSource2.
    /// </summary>
    public bool ReadySFX(string name, float volume = 1.0f, int priority = 2)
    {
        if (!sfxMap.ContainsKey(name))
        {
            AudioClip clip = Resources.Load<AudioClip>("Sound/SFX/" + name);
            if (clip != null)
            {
                Audio a = new Audio();
                a.clip = clip;
                a.volume = volume;
                a.priority = priority;
                sfxMap.Add(name, a);
                return true;
            }
        }
        return false;
    }
    public void Playbgm(string name)
    {
        // An uncached name is loaded with volume 1.0; if the resource is missing nothing changes
        // and the current track keeps playing.
        if (!bgmMap.ContainsKey(name))
        {
            if (ReadyBGM(name))
            {
                bgmSource.clip = this.bgmMap[name].clip;
                bgmSource.volume = this.bgmMap[name].volume;
                // The clip is assigned before the flag check so BGMStart can later play the last
                // requested track.
                if (bgmOff == true)
                    return;
                bgmSource.Play();
            }
        }

        else
        {
            bgmSource.clip = this.bgmMap[name].clip;
            bgmSource.volume = this.bgmMap[name].volume;
            if (bgmOff == true)
                return;
            bgmSource.Play();
        }
    }

    public void Playsfx(string name)
    {
        if (sfxOff == true)
            return;

        // A name not preloaded is cached with volume 1.0 and channel 2. For example, arrow_frost
        // is preloaded with channel 1 and plays on sfxSource, while a name missing from LoadSound
        // plays on sfxSource2.
        if (!sfxMap.ContainsKey(name))
        {
            if (ReadySFX(name))
            {
                switch (sfxMap[name].priority)
                {
                    case 1:
                        sfxSource.PlayOneShot(sfxMap[name].clip, sfxMap[name].volume);
                        break;
                    case 2:
                        sfxSource2.PlayOneShot(sfxMap[name].clip, sfxMap[name].volume);
                        break;
                    default:
                        sfxSource2.PlayOneShot(this.sfxMap[name].clip, this.sfxMap[name].volume);
                        break;

                }
            }
        }

        else
        {
            switch (sfxMap[name].priority)
            {
                case 1:
                    sfxSource.PlayOneShot(sfxMap[name].clip, sfxMap[name].volume);
                    break;
                case 2:
                    sfxSource2.PlayOneShot(sfxMap[name].clip, sfxMap[name].volume);
                    break;
                default:
                    sfxSource2.PlayOneShot(this.sfxMap[name].clip, this.sfxMap[name].volume);
                    break;
            }
        }
    }

    public void PauseBGM()
    {
        if (bgmOff == true)
            return;
        if (bgmSource.isPlaying)
        {
            bgmSource.Pause();
        }
    }

 
    public void UnPauseBGM()
    {
        if (bgmOff == true)
            return;
        if (!bgmSource.isPlaying)
        {
            bgmSource.UnPause();
        }
    }
    public void StopBGM(string name)
    {
        if (bgmOff == true)
            return;
        // Stops only if the source is playing the clip cached under this name, so a track that has
        // since been replaced keeps running; an uncached name does nothing.
        if (bgmMap.ContainsKey(name))
        {
            if (bgmSource.clip == bgmMap[name].clip && bgmSource.isPlaying)
            {
                bgmSource.Stop();
            }
        }
    }

    public void StopBGM()
    {
        if (bgmOff == true)
            return;

        if (bgmSource.isPlaying)
        {
            bgmSource.Stop();
        }
    }

    /// <summary>
    /// Entries given channel 1 play on sfxSource; the rest use channel 2 and volume 1.0, except the
    /// two with volume 0.5 and 0.4.
    /// </summary>
    void LoadSound()
    {
        ReadyBGM("Cave");
        ReadyBGM("BGM_01");

        ReadySFX("arrow_explosion", 1.0f, 1);
        ReadySFX("arrow_poison", 1.0f, 1);
        ReadySFX("arrow_smite", 1.0f, 1);
        ReadySFX("arrow_frost", 1.0f, 1);
        ReadySFX("arrow_lightning", 1.0f, 1);
        ReadySFX("arrow_multiple01", 1.0f, 1);
        ReadySFX("arrow_multiple02", 1.0f, 1);
        ReadySFX("bison_hurt", 1.0f, 1);
        ReadySFX("boss_multi_shout", 1.0f, 1);
        ReadySFX("bow_swap_01");
        ReadySFX("bow_swap_02");
        ReadySFX("breakBlock");
        ReadySFX("chestopen");
        ReadySFX("chestshake");
        ReadySFX("chestresult");
        ReadySFX("click_01");
        ReadySFX("click_02");
        ReadySFX("doremi_do");
        ReadySFX("doremi_re");
        ReadySFX("doremi_mi");
        ReadySFX("gameClear");
        ReadySFX("gameOver");
        ReadySFX("letroHurt", 1.0f, 1);
        ReadySFX("mainSelectRune");
        ReadySFX("mainUnSelectRune");
        ReadySFX("monster hurt_01");
        ReadySFX("monster hurt_02");
        ReadySFX("monster hurt_03");
        ReadySFX("monster hurt_04");
        ReadySFX("monster hurt_05");
        ReadySFX("pullbowstring");
        ReadySFX("poison_spawn", 1.0f, 1);
        ReadySFX("shootarrow");
        ReadySFX("smiteBlock");
        ReadySFX("tada", 1.0f, 1);
        ReadySFX("teleportGen");
        ReadySFX("warnning", 0.5f);
        ReadySFX("wind", 0.4f);
    }
	
	public void BGMStop()
	{
		bgmSource.Stop();
		bgmOff = true;
	}

	public void SFXStop()
	{
		// Only sfxSource is stopped; one-shots already on sfxSource2 keep playing, and the flag
		// blocks new ones.
		sfxSource.Stop();
		sfxOff = true;
	}

	public void BGMStart()
	{
		// With no clip assigned the call does nothing and bgmOff stays true.
		if(bgmSource.clip != null)
		{
			bgmSource.Play();
			bgmOff = false;
		}
	}

	public void SFXStart()
	{
		sfxOff = false;
	}

}
