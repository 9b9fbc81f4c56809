/*
 * Plays sound effects through one serialized AudioSource. A Resources path is loaded and handed to
 * PlayOneShot, so clips can overlap. Stop, pause and resume all act on that same source.
 */
using UnityEngine;

public class AudioManager: MonoSingleton<AudioManager>
{
    [SerializeField]
    private AudioSource soundEffect;

    public void PlaySound(string path)
    {
        AudioClip clip = Resources.Load<AudioClip>(path);
        PlaySound(clip);
    }

    public void PlaySound(AudioClip clip)
    {
        this.soundEffect.PlayOneShot(clip);
    }

    public void StopSound()
    {
        this.soundEffect.Stop();
    }

    public void PauseSound()
    {
        this.soundEffect.Pause();
    }

    public void ResumeSound()
    {
        this.soundEffect.UnPause();
    }

    /// <summary>
    /// Muting sets the global AudioListener volume, so it silences every source. Unmuting sets the
    /// volume back to 1, not to any earlier level.
    /// </summary>
    public void MuteSound(bool muted)
    {
        if (muted)
        {
            AudioListener.volume = 0f;
        }
        else
        {
            AudioListener.volume = 1f;
        }
    }
}
