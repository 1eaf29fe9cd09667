/*
 * Singleton that plays effect clips through the first AudioSource, each with a random pitch, and
 * music through the second; the sound flag mutes effects only.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundBase : MonoBehaviour {

	public static SoundBase Instance;
	public AudioClip thunder, reveal, reveal_fail, click;
	
	AudioSource audioSource;
	AudioSource audioSourceMusic;
	bool soundEnabled = true;
	
	void Awake () {
		DontDestroyOnLoad (gameObject);
		Instance = this;
		// GetComponents returns sources in component order, so this GameObject needs at least two
		// AudioSources or indexing throws.
		AudioSource[] audioSources = transform.GetComponents<AudioSource>();
		audioSource = audioSources[0];
		audioSourceMusic = audioSources[1];

	}

    void SmartPlay(AudioClip _clip)
    {
        if (!soundEnabled)
            return;
        // Random.Range(-70, 100) / 300 puts pitch between about 0.77 and 1.33; a roll of 30 gives
        // 1.1.
        float pitch = 1 + Random.Range(-70f, 100.0f) / 300f;
        audioSource.pitch = pitch;
        audioSource.PlayOneShot(_clip);
    }
	
	public void PlayRevealFail()
	{
		SmartPlay (Instance.reveal_fail);
	}
	
	public void PlayReveal()
	{
        SmartPlay(Instance.reveal);
	}

	
	public void PlayThunder()
	{
		if (!soundEnabled)
			return;
		// Thunder plays at whatever pitch the last SmartPlay call left set.
		audioSource.PlayOneShot (Instance.thunder);
	}

	public void PlayButtonClick()
	{
        SmartPlay(Instance.click);
	}

	public void PlayMusic()
	{
		if (audioSourceMusic.isPlaying)
			return;
		audioSourceMusic.enabled = true;
		audioSourceMusic.Play ();
	}

	public void StopMusic()
	{
		audioSourceMusic.Stop ();
		audioSourceMusic.enabled = false;	
	}
	
		
	public void EnableSound ()
	{
		soundEnabled = true;
	}
	
	public void DisableSound ()
	{
		soundEnabled = false;
	}
}
