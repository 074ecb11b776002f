using UnityEngine;

/// <summary>
/// Plays the game's clips while the "sound" preference is "true" and vibrates while "vibrate" is
/// "true". Clip indexes: 0 button click, 1 key, 2 answer correct, 3 answer wrong, 4 level
/// complete, 5 reward and purchase.
/// </summary>
public class MusicManager : Persistent<MusicManager>
{
    public AudioSource audioSource;
    public AudioClip[] audioClips;

    public void PlayAudio(int index)
    {
        if (PlayerPrefs.GetString("sound") == "true")
        {
            audioSource.PlayOneShot(audioClips[index]);
        }
    }

    public void PlayBtnClickAudio()
    {
        PlayAudio(0);
    }

    public void PlayAnsCorrectMusic()
    {
        PlayAudio(2);
    }

    public void PlayAnsWrong()
    {
        PlayAudio(3);
    }

    public void PlayLevelCompleteAudio()
    {
        PlayAudio(4);
    }

    public void PlayRewardAudioAudio()
    {
        PlayAudio(5);
    }

    public void VibrateDevice(int milliseconds)
    {
        if (PlayerPrefs.GetString("vibrate") == "true")
        {
            Handheld.Vibrate();
        }
    }
}
