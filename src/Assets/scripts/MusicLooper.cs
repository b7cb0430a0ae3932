/*
 * Plays clip as a one-shot every loopTime seconds. _time starts at loopTime, so the first play
 * happens on the first frame.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MusicLooper : MonoBehaviour
{
	public float loopTime;
	
	public AudioClip clip;
	
	AudioSource _audioSource;
	
	float _time;
	
	void Start()
	{
		_audioSource = GetComponent<AudioSource> ();
		_time = loopTime;
	}

	void Update()
	{
		_time += Time.deltaTime;
		if (_time >= loopTime) {
			_time = 0;
			_audioSource.PlayOneShot(clip);
		}
	}
}
