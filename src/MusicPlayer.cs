using System.Linq;
using UnityEngine;

/// <summary>
/// The game's music and sounds: the clips in Resources/Music (by name) on the object's one AudioSource, each repeating
/// until Next or Prev; volumes, mutes and the track kept through SettingsManager. One lives on the menu scene's
/// MusicPlayer object and is kept across scenes; copies made by later menu loads remove themselves.
/// </summary>
public class MusicPlayer : MonoBehaviour
{
    /// <summary>The device's media library plugin (the device stand-in has none: nothing is picked).</summary>
    private const string MediaLibrary = "com.example.jigsawpuzzle.MediaLibrary";

    private static MusicPlayer instance;
    private AudioSource source;
    private AudioClip[] playlist;

    public static MusicPlayer Instance { get { return instance; } }

    public static float SoundVolume
    {
        get { return keptVolume(SettingsManager.volumeSound); }
        set { SettingsManager.SetFloat(SettingsManager.volumeSound, value); }
    }

    public static float MusicVolume { get { return keptVolume(SettingsManager.volumeMusic); } }
    public static bool isSoundEnabled { set { SettingsManager.SetBoolean(SettingsManager.isSoundMuted, !value); } }

    public static bool isMusicEnabled
    {
        set
        {
            SettingsManager.SetBoolean(SettingsManager.isMusicMuted, !value);
            if (instance != null) instance.source.mute = !value;
        }
    }

    public static void SeMusicVolume(float volume)
    {
        SettingsManager.SetFloat(SettingsManager.volumeMusic, volume);
        if (instance != null) instance.source.volume = volume;
    }

    /// <summary>Plays Sounds/magnet_buy at the sound volume unless sound is muted.</summary>
    public static void PlayMagnetBuySound()
    {
        if (instance != null && !SettingsManager.GetBoolean(SettingsManager.isSoundMuted))
            instance.source.PlayOneShot(Resources.Load<AudioClip>("Sounds/magnet_buy"), SoundVolume);
    }

    public bool PlayerStopped { get { return !source.isPlaying; } }
    public bool UserPlaylistPlaying { get; private set; }

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        source = GetComponent<AudioSource>();
        source.loop = true;
        source.volume = MusicVolume;
        source.mute = SettingsManager.GetBoolean(SettingsManager.isMusicMuted);
        playlist = Resources.LoadAll<AudioClip>("Music").OrderBy(clip => clip.name).ToArray();
        Play();
    }

    public void Next()
    {
        Select(1);
    }

    public void Prev()
    {
        Select(playlist.Length - 1);
    }

    /// <summary>Plays the kept track from its start.</summary>
    public void Play()
    {
        Select(0);
        source.Play();
    }

    public void Stop()
    {
        source.Stop();
    }

    /// <summary>Switches repeating the track on or off.</summary>
    public void Loop()
    {
        source.loop = !source.loop;
    }

    /// <summary>Opens the native media picker at {x, y, width, height}.</summary>
    public void ShowMediaLibrary(float[] rect)
    {
        using (var library = new AndroidJavaClass(MediaLibrary)) library.CallStatic("show", rect[0], rect[1], rect[2], rect[3]);
    }

    /// <summary>true: play the user's playlist (if the device has one); false: back to the default playlist.</summary>
    public void PlayUserPlaylist(bool user)
    {
        using (var library = new AndroidJavaClass(MediaLibrary)) UserPlaylistPlaying = user && library.CallStatic<bool>("playUserPlaylist");
        if (!UserPlaylistPlaying) Play();
    }

    /// <summary>A kept volume; full volume until one is set.</summary>
    private static float keptVolume(string key)
    {
        return SettingsManager.HasKey(key) ? SettingsManager.GetFloat(key) : 1f;
    }

    /// <summary>Moves the kept track index on by step (around the playlist) and puts that clip on, still playing if it was.</summary>
    private void Select(int step)
    {
        int track = (SettingsManager.GetInt(SettingsManager.CurrentSong) + step) % playlist.Length;
        SettingsManager.SetInt(SettingsManager.CurrentSong, track);
        bool playing = source.isPlaying;
        source.clip = playlist[track];
        if (playing) source.Play();
        Debug.Log("MusicPlayer: " + source.clip.name);
    }
}
