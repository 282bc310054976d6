/*
 * Plays the AudioSource on the same object when it is enabled, either at once or after
 * playDelayTime counted by Update. On enable it copies mute and volume from SoundManager, so
 * SoundManager.instance must exist before this object is enabled.
 */
using UnityEngine;

public class AudioCtrl : MonoBehaviour
{
    public float playDelayTime = 0f;
    float cumulativeTime = 0f;
    private bool start = false;
    AudioSource audioSource;
    float speed = 1.0f;
    /// <summary>
    /// Speed scales both the delay countdown and the source's pitch; pitch is only set when
    /// OnEnable found a source.
    /// </summary>
    public float Speed
    {
        get
        {
            return speed;
        }
        set
        {
            speed = value;
            if (audioSource != null)
                audioSource.pitch = value;
        }
    }
    void OnEnable()
    {
        audioSource = gameObject.GetComponent<AudioSource>();
        if (audioSource != null)
        {
            audioSource.mute = SoundManager.instance.ActiveSound == 0 ? true : false;
            audioSource.volume = SoundManager.instance.audioSound_Volumn;
        }
        if (playDelayTime != 0)
        {
            start = true;
        }
        else
        {
            PlayAudio();
        }
    }

    void Update()
    {
        if (!start) return;
        // The delay advances by Speed-scaled time: with Speed 2 and playDelayTime 1, the sound
        // starts after 0.5 real seconds.
        cumulativeTime += Time.deltaTime * Speed;
        if (cumulativeTime >= playDelayTime)
        {
            start = false;
            cumulativeTime = 0f;
            PlayAudio();
        }
    }

    void Destroy()
    {
        start = false;
    }

    void PlayAudio()
    {
        if (audioSource != null)
        {
            audioSource.Play();
        }
        else
        {
            Debug.LogError("音频缺失:" + gameObject.name);
        }
    }
}
