using UnityEngine;

public class SoundController : MonoBehaviour
{
    public static SoundController Ins;

    public AudioSource Effect;

    /// <summary>
    /// Looping footstep sound.
    /// </summary>
    public AudioSource Step;

    /// <summary>
    /// 0 is the click, 3 the death.
    /// </summary>
    public AudioClip[] Effects;

    void Awake()
    {
        Ins = this;
    }

    public void PlaySoundEffect(int index)
    {
        Effect.PlayOneShot(Effects[index]);
    }

    // bật tiếng bước chân
    public void PlayTiengBuocChan()
    {
        if (!Step.isPlaying)
        {
            Step.Play();
        }
    }

    // tắt tiếng bước chân
    public void TatTiengBuocChan()
    {
        Step.Stop();
    }
}
