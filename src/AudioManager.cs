/*
 * Plays background clips picked at random from audioGroup, checking every CDTime seconds whether
 * to start another once the source falls silent. IsJungle swaps this for a looping jungle clip,
 * and StopAudio or WinAudio turn random playback off for the rest of this object's life. Start
 * must run before Mute or IsJungle is used, since both touch audioSource.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public AudioClip[] audioGroup;
    public AudioClip jungleClip;
    public AudioClip winClip;
    private AudioSource audioSource;
    private bool isJungle = false;
    private bool isCanPlay = true;
    /// <summary>
    /// Starting timer at CDTime makes the first Update run a check at once.
    /// </summary>
    private float timer = 5;
    private float CDTime = 5;

    public bool Mute {
        set {
            audioSource.mute = value;
        }
        get {
            return audioSource.mute;
        }
    }

    public bool IsJungle {
        set {
            if (isJungle == value)
            {
                return;
            }
            isJungle = value;
            if (value)
            {
                audioSource.volume = 1f;
                audioSource.Stop();
                audioSource.loop = true;
                audioSource.clip = jungleClip;
                audioSource.Play();
            }
            else
            {
                // Leaving jungle mode stops playback without picking a new clip; the next timed
                // CanPlay starts one at 0.6 volume.
                audioSource.volume = 0.6f;
                audioSource.Stop();
                audioSource.loop = false;
            }
        }
        get {
            return isJungle;
        }
    }

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        // Random.Range with ints excludes its upper bound, so any index of audioGroup can be
        // picked.
        PlayAudio(audioGroup[Random.Range(0, audioGroup.Length)]);
        Mute = SaveLoad.LoadBool("IsMute", false);
    }


    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= CDTime)
        {
            CanPlay();
            timer = 0;
        }
    }

    public void CanPlay()
    {
        if (!isCanPlay)
        {
            return;
        }
        if (isJungle)
        {
            return;
        }
        if (audioSource.isPlaying)
        {
            return;
        }
        PlayAudio(audioGroup[Random.Range(0, audioGroup.Length)]);
    }


    void PlayAudio(AudioClip clip)
    {
        audioSource.clip = clip;
        audioSource.Play();
    }

    public void StopAudio()
    {
        audioSource.Stop();
        isCanPlay = false;
    }

    public void WinAudio()
    {
        audioSource.Stop();
        isCanPlay = false;
        audioSource.loop = false;
        audioSource.clip = winClip;
        audioSource.Play();
    }
}
