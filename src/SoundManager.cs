/*
 * Plays music and sound effects through two AudioSources taken from the BGMPlayer and EffectPlayer
 * singletons, caching clips loaded from Resources "Audio/". Init must run first; GetInstance calls
 * it on creation, and it reads the music and effect switches from PlayerPrefs and subscribes to
 * the PLAY_BGM and PLAY_EFFECT messages. Music requests push onto a stack so PlayPreBGM can return
 * to the previous track, and the on/off switches gate playback and persist across sessions.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundManager
{

    public SoundManager()
    {

    }
    #region singletion
    private static SoundManager _instance = null;
    public static SoundManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new SoundManager();
            _instance.Init();

        }
        return _instance;
    }
    #endregion

    private AudioSource bgm;
    private AudioSource eff;

    /// <summary>
    /// Switch flags where 1 means on and any other value means off; both default to 1 when
    /// PlayerPrefs has no key.
    /// </summary>
    private int music;
    private int effect;

    private Dictionary<string, AudioClip> audioClips = new Dictionary<string, AudioClip>();
    //bgm叠层播放 主要是防止战斗正在播放bgm时，其他播放bgm的逻辑中断了bgm. 
    private Stack<AudioClip> bgmStack = new Stack<AudioClip>();

    public AudioClip GetAudioClip(string name)
    {
        if (audioClips.ContainsKey(name))
        {
            return audioClips[name];
        }
        else
        {
            // A name with no asset caches null, and later calls return that null without trying to
            // load again.
            AudioClip temp = (AudioClip)Resources.Load("Audio/" + name);
            audioClips.Add(name, temp);
            return temp;
        }
    }

    /// <summary>
    /// 扩展库会掉用这个初始化
    /// </summary>
    public void Init()
    {
        bgm = BGMPlayer.GetAudioSource(); ;
        eff = EffectPlayer.GetAudioSource();

        if (PlayerPrefs.HasKey("music"))
        {
            music = PlayerPrefs.GetInt("music", 1);
        }
        else
        {
            music = 1;
        }

        if (PlayerPrefs.HasKey("effect"))
        {
            effect = PlayerPrefs.GetInt("effect", 1);
        }
        else
        {
            effect = 1;
        }

        MSGCenter.GetInstance().Register("PLAY_BGM", PlayBgmMsg);
        MSGCenter.GetInstance().Register("PLAY_EFFECT", PlayEffectMsg);
    }

    public void PauseAll()
    {
        // AudioListener.pause halts every source at once, music and effects alike.
        AudioListener.pause = true;
    }

    public void ResumAll()
    {
        AudioListener.pause = false;
    }

    public void PauseOneSource(AudioSource s)
    {
        s.Pause();
    }

    public void ResumOneSource(AudioSource s)
    {
        s.UnPause();
    }

    public void PauseBGM()
    {
        bgm.Pause();
    }

    public void ResumeBGM()
    {
        bgm.UnPause();
    }

    private void PlayEffect(AudioClip clip = null, float volumScale = 1, bool loop = false)
    {
        if (effect == 1)
        {
            if (clip)
            {
                // With a clip it plays a one-shot; with none it plays whatever clip eff already
                // holds.
                eff.PlayOneShot(clip, volumScale);
            }
            else
            {
                eff.Play();
            }

            eff.loop = loop;
        }
    }

    //在BasePlayer BaseEnemyCtrl中会调用
    public void PlayEffect(string path, float volumScale = 1, bool loop = false)
    {
        if (effect == 1 && !UtilFunction.IsStringNull(path))
        {
            AudioClip clip = GetAudioClip(path);
            eff.clip = clip;
            eff.PlayOneShot(clip, volumScale);
            eff.loop = loop;
        }
    }

    public void PlayEffect(AudioSource s, string path, float volumScale = 1, bool loop = false)
    {
        if (effect == 1 && !UtilFunction.IsStringNull(path))
        {
            AudioClip clip = GetAudioClip(path);
            s.PlayOneShot(clip);
            s.loop = loop;
        }
    }

    public void PlayBGM(bool loop = true)
    {
        // Skips Play when the source is already playing, so a running track is not restarted from
        // its beginning.
        if (music == 1 && !bgm.isPlaying)
        {
            bgm.Play();
            bgm.loop = loop;
        }
    }

    public void PlayPreBGM()
    {
        // With stack [A, B] and B on top, this pops B and plays A; with only [A], it pops A and
        // leaves the source as it is.
        if (music == 1 && bgmStack.Count > 0)
        {
            //先把当前的出堆栈，然后取出前一个bgm
            bgmStack.Pop();
            if (bgmStack.Count > 0)
            {
                AudioClip clip = bgmStack.Peek();
                bgm.clip = clip;
                bgm.Play();
            }
        }
    }

    #region 设置声音大小

    public void SetVolume(float v)
    {
        // Clamps to the range 0 to 1, so 1.5 becomes 1 and -0.2 becomes 0.
        v = v > 1 ? 1 : v;
        v = v < 0 ? 0 : v;
        AudioListener.volume = v;
    }
    #endregion

    #region 控制开或者关闭
    public void OpenBGM()
    {
        bgm.Play();
        music = 1;
        PlayerPrefs.SetInt("music", 1);

        // The current clip goes on the stack so PlayPreBGM has a track to return to; CloseBGM
        // empties the stack.
        bgmStack.Push(bgm.clip);
    }

    public void CloseBGM()
    {
        bgm.Stop();
        music = 0;
        PlayerPrefs.SetInt("music", 0);

        bgmStack.Clear();
    }

    public bool isBGMOpen()
    {
        // Any nonzero value reads as on.
        return Convert.ToBoolean(music);
    }

    public void OpenEffect()
    {
        effect = 1;
        PlayerPrefs.SetInt("effect", 1);
    }

    public void CloseEffect()
    {
        effect = 0;
        PlayerPrefs.SetInt("effect", 0);
    }

    public bool isEffectOpen()
    {
        return Convert.ToBoolean(effect);
    }

    #endregion

    private void PlayBgmMsg(System.Object data)
    {
        MicData mic = (MicData)data;

        // A request that matches BgmName or is empty is ignored; otherwise the clip is loaded,
        // played if the music switch is on, and pushed onto the stack even when music is off.
        if (mic.path != BGMPlayer.GetInstance().BgmName && !UtilFunction.IsStringNull(mic.path))
        {
            AudioClip clip = GetAudioClip(mic.path);
            bgm.clip = clip;
            PlayBGM(mic.loop);

            bgmStack.Push(clip);
        }
    }

    private void PlayEffectMsg(System.Object data)
    {
        MicData mic = (MicData)data;
        if (!UtilFunction.IsStringNull(mic.path))
        {
            AudioClip clip = GetAudioClip(mic.path);
            // Setting eff.clip first means a later Play on the effect source replays this clip.
            eff.clip = clip;
            PlayEffect(clip, 1, mic.loop);
        }
    }

}
