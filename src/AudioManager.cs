/*
 * Plays sound effects and looping background music from clips under Resources/Audio, loading each
 * clip once by name and caching it. Effects share a growing pool of AudioSources on this object:
 * each call takes the first idle source or adds a new one. The music has its own separate source,
 * which the effect pool never reuses. Awake keeps the instance that Singleton finds, destroys any
 * other, and carries the kept one across scene loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 音效与背景音乐：音频放在 Resources/Audio 下，每个音效用一个空闲的 AudioSource
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
    [NonSerialized] private Dictionary<string, AudioClip> clips;
    [NonSerialized] private List<AudioSource> effectSources;
    [NonSerialized] private AudioSource bgmSource;

    void Awake()
    {
        // 只保留第一个实例，切换场景不销毁
        if (Singleton<AudioManager>.Instance.gameObject != gameObject)
            Destroy(gameObject);
        else
            DontDestroyOnLoad(gameObject);
    }

    AudioClip GetClip(string name)
    {
        // The cache is created on first use.
        if (clips == null)
            clips = new Dictionary<string, AudioClip>();
        AudioClip clip;
        if (!clips.TryGetValue(name, out clip))
        {
            clip = Resources.Load<AudioClip>("Audio/" + name);
            // A missing clip is not cached, so every later call for that name loads it again and
            // warns again.
            if (clip == null)
            {
                Debug.LogWarning("找不到音频 " + name);
                return null;
            }
            clips.Add(name, clip);
        }
        return clip;
    }

    //播放音效，loop 为 true 时一直播放到 StopEffect
    public void PlayEffect(string name, bool loop = false)
    {
        AudioClip clip = GetClip(name);
        if (clip == null)
            return;
        if (effectSources == null)
            effectSources = new List<AudioSource>();
        // A looping effect counts as playing, so its source is not reused until StopEffect stops
        // it.
        AudioSource source = effectSources.Find(s => !s.isPlaying);
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
            effectSources.Add(source);
        }
        source.clip = clip;
        source.loop = loop;
        source.Play();
    }

    //停止该名字的音效
    public void StopEffect(string name)
    {
        AudioClip clip;
        // Only names already loaded through GetClip can be stopped. This stops every pooled source
        // holding that clip, or none if it never played.
        if (effectSources == null || clips == null || !clips.TryGetValue(name, out clip))
            return;
        foreach (var source in effectSources)
        {
            if (source.clip == clip)
                source.Stop();
        }
    }

    //播放背景音乐（循环），同一首正在播放时不重新开始
    public void PlayBGM(string name)
    {
        AudioClip clip = GetClip(name);
        if (clip == null)
            return;
        if (bgmSource == null)
            bgmSource = gameObject.AddComponent<AudioSource>();
        // Asking for the music that is already playing keeps its position instead of restarting
        // it.
        if (bgmSource.clip == clip && bgmSource.isPlaying)
            return;
        bgmSource.clip = clip;
        bgmSource.loop = true;
        bgmSource.Play();
    }
}
