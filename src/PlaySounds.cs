/*
 * Keeps the sound and music volumes in PlayerPrefs and plays button clips at the sound volume.
 */
using UnityEngine;

[RequireComponent(typeof(AudioListener))]
public class PlaySounds : MonoBehaviour {

    public AudioSource buttonSourse;
    public AudioSource musicSourse;

    public float soundVolume;

    public float musicVolume;

    private void Start()
    {
        if (PlayerPrefs.HasKey("soundvolume"))
        {
            soundVolume = PlayerPrefs.GetFloat("soundvolume");
        }
        else
        {
            // A first run with no saved keys writes the defaults 5 and 0.1, so later loads find
            // them.
            soundVolume = 5;
            PlayerPrefs.SetFloat("soundvolume", soundVolume);
        }

        if (PlayerPrefs.HasKey("musicvolume"))
        {
            musicVolume = PlayerPrefs.GetFloat("musicvolume");
        }
        else
        {
            musicVolume = 0.1f;
            PlayerPrefs.SetFloat("musicvolume", musicVolume);
        }
    }

    private void Update()
    {

    }

    public void PlayAudio(AudioClip audioClip)
    {
        // PlayOneShot scales the clip by soundVolume and can overlap several clips on the same
        // source.
        buttonSourse.PlayOneShot(audioClip, soundVolume);
    }
}
