using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the background music and the sound effects. The clip arrays are indexed by BgMusicType
/// and SoundType numbers and filled by the scene; a missing clip plays nothing.
/// </summary>
public class SoundSys : MonoBehaviour
{
    public static SoundSys Instance;

    [Header("背景音乐播放器")]
    public AudioSource bgSource;
    [Header("音效播放器")]
    public AudioSource soundSource;
    [Header("背景音乐，下标为BgMusicType")]
    public AudioClip[] bgClips;
    [Header("音效，下标为SoundType")]
    public AudioClip[] soundClips;

    private void Awake()
    {
        Instance = this;
        // Sources the scene leaves empty are added here.
        if (bgSource == null)
        {
            bgSource = gameObject.AddComponent<AudioSource>();
        }
        if (soundSource == null)
        {
            soundSource = gameObject.AddComponent<AudioSource>();
        }
    }

    /// <summary>
    /// Loops the music. The same music already playing is not restarted, only its volume and pitch
    /// change.
    /// </summary>
    public void PlayBGMusic(BgMusicType type, float volume, float pitch)
    {
        AudioClip clip = GetClip(bgClips, (int)type);
        if (clip == null)
        {
            return;
        }
        bgSource.loop = true;
        bgSource.volume = volume;
        bgSource.pitch = pitch;
        if (bgSource.clip == clip && bgSource.isPlaying)
        {
            return;
        }
        bgSource.clip = clip;
        bgSource.Play();
    }

    /// <summary>
    /// Plays the clip once, after delay seconds of scaled time when delay is above 0.
    /// </summary>
    public void PlaySoundByType(SoundType type, float volume = 1, float pitch = 1, float delay = 0)
    {
        AudioClip clip = GetClip(soundClips, (int)type);
        if (clip == null)
        {
            return;
        }
        if (delay > 0)
        {
            StartCoroutine(PlaySoundDelay(clip, volume, pitch, delay));
            return;
        }
        soundSource.pitch = pitch;
        soundSource.PlayOneShot(clip, volume);
    }

    private IEnumerator PlaySoundDelay(AudioClip clip, float volume, float pitch, float delay)
    {
        yield return new WaitForSeconds(delay);
        soundSource.pitch = pitch;
        soundSource.PlayOneShot(clip, volume);
    }

    private AudioClip GetClip(AudioClip[] clips, int index)
    {
        if (clips == null || index < 0 || index >= clips.Length)
        {
            return null;
        }
        return clips[index];
    }
}
