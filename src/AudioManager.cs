/*
 * Owns one AudioSource for the scene. Start picks looping background music by sceneType when
 * isScene is set. mute toggles that source and the sound button sprite, and click sounds play only
 * while unmuted.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour
{
    private AudioSource source;
    private bool isMute;

    // 메인 백그라운드 music
    public AudioClip backMusicMain;

    // 사파리 백그라운드 music
    public AudioClip backMusicSafari;

    // 단순 클릭 소리
    public AudioClip clickedSound;

    public bool isScene;
    public bool main;
    public string sceneType;
    public Transform btnSound;

    // Use this for initialization
    void Start()
    {
        source = GetComponent<AudioSource>();
        // A sceneType other than "main" or "safari" starts no music.
        if (isScene)
        {
            switch (sceneType)
            {
                case "main":
                    this.playSound(this.backMusicMain, 0.1f, true);
                    break;
                case "safari":
                    this.playSound(this.backMusicSafari, 0.1f, true);
                    break;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public bool isSoundEnabled()
    {
        if (!isMute)
        {
            return true;
        }
        return false;
    }

    // 음소거 하기
    public void mute()
    {
        // Muting stops the source rather than lowering its volume, so unmuting restarts the
        // looping clip from its start.
        if (this.isMute)
        {
            source.Play();
            this.isMute = false;
            this.btnSound.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/btn_sound_on");
        }
        else
        {
            source.Stop();
            this.isMute = true;
            this.btnSound.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/btn_sound_off");
        }
    }

    public void playSound(AudioClip name, float volume, bool loop)
    {
        // A looping clip replaces the source's clip. One-shots are layered on top with PlayOneShot
        // and leave the background clip running; this method does not check isMute.
        if (loop)
        {
            source.clip = name;
            source.loop = loop;
            source.volume = volume;
            source.Play();
        }
        else
        {
            source.PlayOneShot(name, volume);
        }
    }

    public void playClickedSound(float volume)
    {
        if (!isMute)
        {
            source.PlayOneShot(this.clickedSound, volume);
        }
    }
}
