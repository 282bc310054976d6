/*
 * Runs a single persistent sound player for background music, a crossfaded music track, UI
 * one-shots, scene sounds and a small pool of gold pickup sources. Awake keeps only the first
 * instance and applies the saved switches and volumes. Update then moves the object to the main
 * camera and, depending on soundFadState, either holds the music sources at music volume or
 * advances a fade. PlayerMusic and StopMusic assign the fade roles and reset curSoundTime. The
 * fade routines end by returning to NONE and calling ClearFadeOut.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public const string SoundPath="Sound/";

	/// <summary>
	/// Limits the gold sound pool: PlayGoldSound creates no new object once the list holds this
	/// many.
	/// </summary>
	public const int maxGoldSound = 5;
	public float audioMusic_Volumn = 1.0f;
    /// <summary>
    /// These two durations scale the two volume curves of a fade, and the whole fade runs for the
    /// larger of them, 2 seconds with these defaults.
    /// </summary>
    public float audioMainFadeTime = 0.5f;
    public float audioOtherFadeTime = 2f;

    public float audioSound_Volumn = 1.0f;

	public static SoundManager instance = null;

    public AudioSource audioBg;
    public AudioSource audioMain; //主音频
    public AudioSource audioOther; //辅助音频
    public AudioSource audioFadeOut; //FadeOut的音频
    public AudioSource audioFadeIn; //FadeIn的音频

	List<GameObject> goldSoundList = new List<GameObject>();
	SoundFadeState soundFadState = SoundFadeState.NONE;

    public AudioSource audioSound_ui;//UI音效
    public AudioSource audioSound_scene;//场景音效
    
    /// <summary>
    /// Elapsed seconds of the running fade. PlayerMusic and StopMusic reset it to 0, and the fade
    /// routines clamp it to the total fade time.
    /// </summary>
    float curSoundTime = 0;//播放/停止音乐时长

    public int ActiveSound
    {
        get
        {
            // On first run the switch is written as 1 (on) before it is read back.
            if (!PlayerPrefs.HasKey("ToggleSound"))
            {
                ActiveSound = 1;
            }
            return LocalSave.GetInt("ToggleSound");
        }
        set
        {
            PlayerPrefs.SetInt("ToggleSound", value);

            NGUITools.soundVolume = value == 0 ? 0 : 1f;
            AudioListener.volume = value == 0 ? 0 : 1f;
            audioSound_scene.mute = audioSound_ui.mute = audioOther.mute = audioMain.mute = audioBg.mute = (value == 0);
        }
    }

    void Awake()
    {
        if (instance != null)
        {
            UnityEngineExtends.DestroyImmediate(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(this);

        // Reassigning the stored value runs the setter, so the saved switch reaches the global
        // volume and the mute flags of all five sources.
        ActiveSound = ActiveSound;

        InitGameVoice();       
    }

	void Update()
    {
		if (Camera.main != null)
		{
            // Keeps the object at the main camera position every frame.
            transform.position = Camera.main.transform.position;
		}

		// NONE holds the main and other music sources at music volume and leaves them to the fade
		// routines during a fade. The background and scene sources are set after the switch on
		// every frame.
		switch (soundFadState)
		{
		case SoundFadeState.NONE:
			if (null != audioMain)
			{
				audioMain.volume = audioMusic_Volumn;
			}
			if (null != audioOther)
			{
				audioOther.volume = audioMusic_Volumn;
			}
			break;
        case SoundFadeState.FADE_IN:
            UpdateMusicFadeIn();
            break;
        case SoundFadeState.FADE_OUT:
            UpdateMusicFadeOut();
            break;
        default:
            break;
        }

        // These run every frame after the fade step; audioOther is held at full music volume
        // only while no fade is running.
        if (null != audioBg)
        {
            audioBg.volume = audioMusic_Volumn;
        }
        if (null != audioOther && soundFadState == SoundFadeState.NONE)
        {
            audioOther.volume = audioMusic_Volumn;
        }
        if (null != audioSound_scene)
        {
           audioSound_scene.volume = audioSound_Volumn;
        }
    }

	/// <summary>
	/// Detaches the faded clip from whichever music source still holds it, so the NONE branch of
	/// Update, which restores full music volume, has no faded track to bring back.
	/// </summary>
	void ClearFadeOut()
    {
		if (null == audioFadeOut.clip)
		{
			return;
		}

		if (audioMain.clip == audioFadeOut.clip)
		{
			audioMain.clip = null;
		}

		if (audioOther.clip == audioFadeOut.clip)
		{
			audioOther.clip = null;
		}
    }

    /// <summary>
    /// The outgoing source follows (1 - x)^2 over audioMainFadeTime and the incoming one follows
    /// x^2 over audioOtherFadeTime, where x is elapsed time over that duration, capped at 1. With
    /// the defaults, at 0.25 s the outgoing volume is 0.25 and the incoming 0.015625 of music
    /// volume.
    /// </summary>
    void UpdateMusicFadeIn()
    {
		//计算总时长
		float totalTime = Math.Max (audioOtherFadeTime, audioMainFadeTime);

		//播放时长超过总时长
		if (curSoundTime >= totalTime)
		{
			// Clamping makes the last pass compute exact end volumes: 0 for the outgoing source
			// and full for the incoming one.
			curSoundTime = totalTime;
		}

        //FadeOut变化规律: y = 1 - x(2 - x), x=[0:1]
        float t = curSoundTime;
        if (t > audioMainFadeTime)
        {
            t = audioMainFadeTime;
        }

        t = t / audioMainFadeTime;
        if (audioFadeOut != null)
        {
            audioFadeOut.volume = audioMusic_Volumn * (1 - t * (2 - t));
        }

		//FadeIn变化规律: y = x^2, x=[0:1]
        float t2 = curSoundTime;
        if (t2 > audioOtherFadeTime)
        {
            t2 = audioOtherFadeTime;
        }

        t2 = t2 / audioOtherFadeTime;
        if (audioFadeIn != null)
        {
            audioFadeIn.volume = audioMusic_Volumn * (t2 * t2);
        }

		//到时间调整状态
        if (curSoundTime >= totalTime)
		{
            // After PlayerMusic, audioFadeIn already is audioMain, so the incoming track stays the
            // main one.
            audioMain = audioFadeIn;
			soundFadState = SoundFadeState.NONE;
            ClearFadeOut();
        }
        else
		{
			curSoundTime += Time.deltaTime;
		}
    }

    /// <summary>
    /// Mirrors the crossfade with the durations swapped: the fade-out source follows (1 - x)^2 over
    /// audioOtherFadeTime. After StopMusic, audioFadeIn is null, so with the defaults audioMain
    /// plays at a quarter of music volume at 1 s of 2 s.
    /// </summary>
    void UpdateMusicFadeOut()
    {
		//计算总时长
		float totalTime = Math.Max (audioOtherFadeTime, audioMainFadeTime);

		//播放时长超过总时长
		if (curSoundTime >= totalTime)
		{
			curSoundTime = totalTime;
		}

        //FadeIn变化规律: y = x^2 x=[0:1]
        float t = curSoundTime;
        if (t > audioMainFadeTime)
        {
            t = audioMainFadeTime;
        }

        t = t / audioMainFadeTime;
        if (audioFadeIn != null)
        {
            audioFadeIn.volume = audioMusic_Volumn * (t * t);
        }

        //FadeOut变化规律: y = 1 - x(2 - x)
        float t2 = curSoundTime;
        if (t2 > audioOtherFadeTime)
        {
            t2 = audioOtherFadeTime;
        }

        t2 = t2 / audioOtherFadeTime;
        if (audioFadeOut != null)
        {
            audioFadeOut.volume = audioMusic_Volumn * (1 - t2 * (2 - t2));
        }

		//到时间调整状态
        if (curSoundTime >= totalTime)
		{
            soundFadState = SoundFadeState.NONE;
            ClearFadeOut();
        }
        else
		{
			curSoundTime += Time.deltaTime;
		}
    }

	public void PlayBgMusic(string musicName,bool isLocal=false)
    {
        AudioClip clip = LocalAssetMgr.Instance.Load_Music_Bg(musicName,isLocal);
        if (clip == null)
        {
            Debug.LogError("Sound Clip Does Not Exists !");
            return;
        }
        audioBg.clip = clip;
        audioBg.loop = true;
        audioBg.Play();
		// Calling Update applies the current volumes at once, and during a fade it also advances
		// the fade by one frame's time.
		Update();
    }
    public void PauseBgMusic()
    {
        audioBg.Pause();
    }

    public void StopBgMusic()
    {
        audioBg.Stop();
    }

    public void PlayerMusic(string name,bool isFade = true)
    {
        AudioClip clip = LocalAssetMgr.Instance.Load_Music_Bg(name);
        if (clip == null)
        {
            Debug.LogError("Sound Clip Does Not Exists !");
            return;
        }

		//保存要Fade的Sound
  		audioFadeOut = audioOther;
		// The roles are taken before the clips move, so audioMain fades in the new clip and
		// audioOther fades out the old one.
		audioFadeIn = audioMain;
		
		//把上次播的音乐FadeOut，播新的音乐FadeIn
        AudioClip oldClip = audioMain.clip;
        // The old position is saved so the outgoing track resumes where it was while it fades out.
        float oldTime = audioMain.time;
        audioMain.clip = clip;
        audioMain.loop = true;
        audioMain.Play();

        if (audioMain != null && !audioMain.mute)
        {
            // Moves the previous track to audioOther so it can fade out.
            if (isFade && oldClip != clip)
            {
                audioOther.clip = oldClip;
                audioOther.loop = true;
                audioOther.Play();
                audioOther.time = oldTime;
            }
        }
 		// With isFade false, curSoundTime is still reset but soundFadState is left unchanged.
 		curSoundTime = 0;
        if (!isFade)
        {
            return;
        }
        soundFadState = SoundFadeState.FADE_IN;
    }

    public void PauseMusic()
    {
        audioMain.Pause();
    }

    public void StopMusic(bool _isFade = true)
    {
		//保存要FadeOut的音频
		audioFadeOut = audioMain;
        // With no incoming source, only audioMain fades, over audioOtherFadeTime.
        audioFadeIn = null;
 		
		curSoundTime = 0;
 		
        if (_isFade)
        {
            soundFadState = SoundFadeState.FADE_OUT;
        }
        else
        {
            // A non-fading stop ends any running fade.
            soundFadState = SoundFadeState.NONE;
            audioMain.Stop();
        }
    }

    public void PlaySound(int soundId)
    {

    }

    public void PlaySceneSound(string _soundName)
    {
        // Names missing from the RefMusic table, or whose file fails to load, are ignored without
        // a log.
        RefMusic music = RefMusic.GetRef(_soundName);
        if (music == null)
        {
            return;
        }

        string _fileName = music.FileName;
        AudioClip clip = LocalAssetMgr.Instance.Load_Music(_fileName);
        if (clip == null)
        {
            return;
        }

        if (audioSound_scene != null)
        {
            // Assigning the clip replaces any scene sound still playing, and the sound plays once
            // without looping.
            audioSound_scene.clip = clip;
            audioSound_scene.loop = false;
            audioSound_scene.Play();
        }
    }

    public void PlaySound(AudioClip _clip)
    {
        AudioClip clip = _clip;
        if (clip == null)
        {
            Debug.LogError("Sound Clip Does Not Exists !");
            return;
        }

        // PlayOneShot lets overlapping UI sounds play together at the current sound volume.
        audioSound_ui.PlayOneShot(clip, audioSound_Volumn);
    }

	/// <summary>
	/// Adds maxGoldSound idle sources holding the gold clip. Each call appends five more, because
	/// the cap is checked only in PlayGoldSound.
	/// </summary>
	public void CreatGoldSoundGo()
	{
		for (int i = 0; i < maxGoldSound; i++)
		{
			GameObject temp = new GameObject();
			temp.name = "soundGo";
			AudioSource au = temp.AddComponent<AudioSource>();
			au.clip = LocalAssetMgr.Instance.Load_Music("ui_goldget");
			goldSoundList.Add(temp);
			au.Stop();
		}
	}

	public void ClearGoldSoundGo()
	{
		// Only empties the list; the created GameObjects are not destroyed here.
		goldSoundList.Clear();
	}

	/// <summary>
	/// Reuses the first idle pooled source. When all are busy, it creates a new one only if the
	/// list holds fewer than maxGoldSound; otherwise the sound is dropped, so five busy sources
	/// with a cap of 5 play nothing.
	/// </summary>
	public void PlayGoldSound()
	{
		AudioSource findedAu=null;
		int soundCount = goldSoundList.Count;
		for (int i = 0; i < soundCount; i++)
		{
			GameObject temp = goldSoundList[i];
			AudioSource au = temp.GetComponent<AudioSource>();
			if (au == null)
			{
				Debug.LogError("找不到AudioSource");
				continue;
			}

			if (au.isPlaying)
				continue;

			findedAu = au;
			break;
		}

		if (findedAu != null)
		{
			findedAu.volume = audioSound_Volumn;
			findedAu.Play();
			return;
		}

		if (soundCount >= maxGoldSound)
			return;

		GameObject temp1 = new GameObject();
		temp1.name = "soundGo";
		findedAu = temp1.AddComponent<AudioSource>();
		findedAu.clip = LocalAssetMgr.Instance.Load_Music("ui_goldget");
		findedAu.volume = audioSound_Volumn;
		findedAu.Play();
		goldSoundList.Add(temp1);
	}

	/// <summary>
	/// 延迟播放音效
	/// </summary>
	/// <param name="_soundName"></param>
	/// <param name="forceDelay"></param>
	public void PlaySound(string _soundName, float forceDelay=0)
	{
		RefMusic music = RefMusic.GetRef(_soundName);
		if (music == null)
		{
			return;
		}

		string _fileName = music.FileName;
		// forceDelay 0 means the table delay is used, so Delay 0.3 waits 0.3 s while forceDelay 1
		// waits 1 s. A delay of 0 or less plays at once.
		float toDelay = forceDelay == 0 ? music.Delay : forceDelay;

		if (toDelay <= 0)
		{
			AudioClip clip = LocalAssetMgr.Instance.Load_Music(_fileName);
			if (clip == null)
			{
				Debug.LogError(_fileName + "is null");
			}
			// A null clip is logged here and again by PlaySound(AudioClip), which then returns.
			PlaySound(clip);
			return;
		}
		// The clip is loaded only when the coroutine's delay ends.
		CoDelegator.Coroutine(Co_PlaySound(_fileName, toDelay));
	}

	/// <summary>
	/// Plays a file by name directly, bypassing the RefMusic table and its delay.
	/// </summary>
	public void PlaySoundWithName(string fileName)
	{
		AudioClip clip = LocalAssetMgr.Instance.Load_Music(fileName);
		if (clip == null)
		{
			Debug.LogError(fileName + "is null");
		}
		PlaySound(clip);
	}

	/// <summary>
	/// 延迟播放音效
	/// </summary>
	/// <param name="_fileName"></param>
	/// <param name="toDelay"></param>
	private IEnumerator Co_PlaySound(string _fileName, float toDelay)
	{
		yield return new WaitForSeconds(toDelay);

		//播放音效
		AudioClip clip = LocalAssetMgr.Instance.Load_Music(_fileName);
		if (null == clip)
		{
			Debug.LogError("Sound Clip Does Not Exists ! : "+_fileName);
			yield break;
		}

		PlaySound(clip);
	}

    private void InitGameVoice()
    {
        Debug.Log("初始化音乐和音效");
        //初始化音乐开关和值
        bool open = PlayerPrefs.GetInt(ConstValue.MUSIC_SWITCH_KEY, 1) == 1;
		// A switch stored as anything but 1 forces volume 0. Otherwise, with no saved value, music
		// defaults to 0.2 and sounds to 1.0.
		audioMusic_Volumn = open?PlayerPrefs.GetFloat(ConstValue.MUSIC_VALUE_KEY, 0.2f):0f;
        //初始化音效开关和值
        bool switchOpen = PlayerPrefs.GetInt(ConstValue.SOUND_SWITCH_KEY, 1) == 1;
		audioSound_Volumn = switchOpen?PlayerPrefs.GetFloat(ConstValue.SOUND_VALUE_KEY, 1.0f):0f;
    }
}
