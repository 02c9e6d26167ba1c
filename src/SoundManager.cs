/*
 * Plays the music, the level-end sound, the button click and a loop through its own audio
 * sources, and switches its audio listener. It keeps the first instance, destroys later copies
 * and outlives scene loads.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance = null;

    public AudioSource music, levelEndSound, btnClick, loop;

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(this.gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }

    public void PlayMusic(AudioClip clip)
    {
        music.clip = clip;
        music.Play();
    }

    public void StopMusic()
    {
        music.Stop();
    }

    public void PlayLevelEndSound(AudioClip clip)
    {
        levelEndSound.clip = clip;
        levelEndSound.Play();
    }

    public void StopLevelEndSound()
    {
        levelEndSound.Stop();
    }

    public void PlayBtnClickSound()
    {
        btnClick.Play();
    }

    public void StopLoop()
    {
        loop.Stop();
    }

    public void EnableAudioListener(bool enable)
    {
        GetComponent<AudioListener>().enabled = enable;
    }
}
