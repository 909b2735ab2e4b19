/*
 * Plays an animal's roar or eat clip on the object's own AudioSource, but only while the scene's
 * AudioManager reports sound enabled. The manager is found by object name on the first play and
 * reused after that.
 */
using UnityEngine;

// 동물 소리 (roar, eat). 게임 소리가 켜져 있을 때만 재생
public class Audio : MonoBehaviour
{
    public AudioClip roarSound;
    public AudioClip eatSound;

    private AudioSource source;
    private AudioManager audioManager;

    void Awake()
    {
        source = GetComponent<AudioSource>();
    }

    public void playSound(string name, float volume, bool loop)
    {
        if (audioManager == null)
        {
            audioManager = GameObject.Find("AudioManager").GetComponent<AudioManager>();
        }

        if (!audioManager.isSoundEnabled())
        {
            return;
        }

        // Any name other than "roar" plays the eat clip.
        source.clip = name == "roar" ? roarSound : eatSound;
        source.loop = loop;
        source.volume = volume;
        source.Play();
    }

    public void stopSound()
    {
        source.Stop();
    }
}
