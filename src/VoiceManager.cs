/*
 * Persistent voice player. The first instance keeps itself across scenes and loads every clip
 * under the Voices resource folder, keyed by name; later copies destroy themselves. PlayVoices
 * plays a sequence of names one after another: a coroutine waits each clip's length before
 * advancing the shared index, and IsFinishEffect is set when the end is reached.
 * StopDelayCallVoices halts playback and the pending step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VoiceManager : MonoBehaviour
{
	public static VoiceManager Instance;
	private Dictionary<string,AudioClip> _voiceDictionary;
	private AudioSource _voiceSource;
	private int _index;
	[HideInInspector]
	public bool IsFinishEffect;
	void Awake ()
	{
		if(Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
			_voiceSource = GetComponent<AudioSource>();
			LoadVoice();
		}

		if(Instance != this)
		{
			Destroy(gameObject);
		}
	}

	void Start()
	{
		_voiceSource.playOnAwake = false;
		_voiceSource.loop = false;
	}

	void LoadVoice()
	{
		_voiceDictionary = new Dictionary<string, AudioClip>();
		AudioClip[] clips = Resources.LoadAll<AudioClip>("Voices");
		foreach(AudioClip clip in clips)
		{
			_voiceDictionary.Add(clip.name,clip);
		}
	}
    public void PlayVoices(params string[] voiceNames)
    {
        // StopDelayCallVoices leaves the index at 1000, so a stopped sequence starts again from
        // the first name on the next call.
        if (_index == 1000)
            _index = 0;
        if (_index >= voiceNames.Length)
        {
            _index = 0;
            IsFinishEffect = true;
            return;
        }
        if (_voiceDictionary.ContainsKey(voiceNames[_index]))
        {
            _voiceSource.clip = _voiceDictionary[voiceNames[_index]];
            _voiceSource.Play();
            IsFinishEffect = false;

            StartCoroutine(DelayCallBack1(_voiceSource.clip.length,voiceNames));
        }
        else
        {
            // A name with no clip is skipped.
            _index ++;
            PlayVoices(voiceNames);
        }
    }
    private IEnumerator DelayCallBack1(float time, string[] voiceNames)
    {
        yield return new WaitForSeconds(time);
        _index ++;
        PlayVoices(voiceNames);
    }

    public void StopDelayCallVoices()
    {
        _voiceSource.Stop();
        _voiceSource.clip = null;
        _index = 1000;
        StopAllCoroutines();
    }
}
