using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    public TargetWalker Car;
    public AudioClip[] Clips;
    public AudioSource SFXSource;
    public AudioSource BGMusic;

    private void Awake()
    {
        Instance = this;
    }

    public void playSFX(string clipName, float volume)
    {
        if (SettingsPanelControl.Instance.AudioOn)
        {
            foreach (AudioClip clip in Clips)
            {
                if (clip.name == clipName)
                {
                    SFXSource.PlayOneShot(clip, volume);
                }
            }
        }
    }

    public void BGMusicActivity()
    {
        if (SettingsPanelControl.Instance.AudioOn)
        {
            BGMusic.Stop();
            BGMusic.Play();
        }
    }
}
