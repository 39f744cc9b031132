/*
 * Plays the main theme on a loop and the click as a one-shot, both on the one music source; the
 * static field holds the last awakened instance.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    public static SoundManager instance;
    public AudioSource musicSource;
    public AudioClip mainTheme;
    public AudioClip click;

    void Awake() => instance = this;

    public void PlayMainTheme() {
        musicSource.clip = mainTheme;
        musicSource.loop = true;
        musicSource.Play();
    }

    public void Click() => musicSource.PlayOneShot(click);
}
