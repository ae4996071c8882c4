using UnityEngine;

/// <summary>
/// Looping sounds each have their own AudioSource, switched on and off by enabling it. One-shot
/// clips share the AudioSource on this object.
/// </summary>
public class GE_SoundManager : MonoBehaviour
{
    // Singleton
    public static GE_SoundManager Instance;

    //Sounds and source
    public AudioClip Sound_ButtonClick; //played when menu buttons are clicked.
    public AudioClip Sound_Collectable; //played when player drives over coins and gems
    public AudioClip Sound_Explotion; //played when player runs into a mine.
    public AudioClip Sound_Crate; //played when player suns into a crate.
    public AudioClip Sound_LevelFailed; //played when player runs out of alive or purchase fails.
    public AudioClip Sound_Purchase; //played when prucahsing an item.
    public AudioClip Sound_WOF_Reward; //played when winning a wheel of fortune ad
    public AudioClip Sound_WOF_Tick; //played when wheel of fortune is spinning
    public AudioClip[] Sound_Music; //song available to be played
    public AudioSource MusicSource; //the source where music is played
    public AudioSource EngineSource; //source where the engine sound is playing, will be stopepd in main menu by setting it inactive.
    public AudioSource EngineIdleSource; //source where the engine idle sound is playing, should only be active if player is in the main menu.
    public AudioSource SkidSource; //source where the skid sound is played.
    AudioSource AS; //audio sounds that is not for looping sounds.

    private void Awake()
    {
        Instance = this;
        // This needs an AudioSource on the same GameObject. PlayOneShot lets clips overlap on it.
        AS = GetComponent<AudioSource>();
    }
    private void Start()
    {
        PlayRandomSong();
        EngineSound(false);
        SkidSound(false);
    }

    public void PlayRandomSong() //played when game is launched, and called from gamemanager, when starting new game.
    {
        // Integer Random.Range excludes the upper bound, so any song can play. Sound_Music must
        // hold at least one clip.
        MusicSource.clip = Sound_Music[Random.Range(0, Sound_Music.Length)];
        MusicSource.Play();
    }
    public void PlaySound_ButtonClick() //need separate sound for button click to be able to use it with <EventTrigger>
    {
        AS.PlayOneShot(Sound_ButtonClick);
    }
    public void PlaySound(AudioClip clip)
    {
        AS.PlayOneShot(clip);
    }
    /// <summary>
    /// These toggle the component rather than calling Play or Stop.
    /// </summary>
    public void EngineSound(bool SET)
    {
        EngineSource.enabled = SET;
    }
    public void EngineIdleSound(bool SET)
    {
        EngineIdleSource.enabled = SET;
    }
    public void SkidSound(bool SET)
    {
        SkidSource.enabled = SET;
    }
}
