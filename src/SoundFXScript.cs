/*
 * Fades an AudioSource's volume in or out by a fixed step every frame. FadeSound picks the step;
 * Update adds it and clamps the result to 0.15 when rising or to 0 when falling.
 */
using UnityEngine;

public class SoundFXScript : MonoBehaviour {
    public AudioSource audioSource;
    /// <summary>
    /// Zero until FadeSound is called, so the volume stays as set until then.
    /// </summary>
    private float deltaVolume;

	void Awake () {
        audioSource = GetComponent<AudioSource>();
	}

	// Update is called once per frame
	void Update () {
        float _volume = audioSource.volume;
        _volume += deltaVolume;
        // Steps are per frame, not per second: fading in from 0 reaches 0.15 after 15 frames, and
        // fading out from 0.15 at -0.02 reaches 0 after 8 frames.
        if (deltaVolume > 0.0f)
        {
            _volume = (_volume > 0.15f ? 0.15f : _volume);
        }
        else
        {
             _volume = (_volume < 0.0f ? 0.0f : _volume);
        }
        audioSource.volume = _volume;
	}

    public void FadeSound(bool _fadeIn)
    {
        deltaVolume = (_fadeIn?0.01f:-0.02f);
    }
}
