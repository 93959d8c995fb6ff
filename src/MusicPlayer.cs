using System;
using UnityEngine;

/// <summary>The game's music and sounds (default and user playlists, volumes).</summary>
public class MusicPlayer : MonoBehaviour
{
    public static MusicPlayer Instance { get { throw new NotImplementedException("[settings]"); } }

    public static float SoundVolume
    {
        get { throw new NotImplementedException("[settings]"); }
        set { throw new NotImplementedException("[settings]"); }
    }

    public static float MusicVolume { get { throw new NotImplementedException("[settings]"); } }
    public static bool isSoundEnabled { set { throw new NotImplementedException("[settings]"); } }
    public static bool isMusicEnabled { set { throw new NotImplementedException("[settings]"); } }

    public static void SeMusicVolume(float volume) { throw new NotImplementedException("[settings]"); }
    public static void PlayMagnetBuySound() { throw new NotImplementedException("[settings]"); }

    public bool PlayerStopped { get { throw new NotImplementedException("[settings]"); } }
    public bool UserPlaylistPlaying { get { throw new NotImplementedException("[settings]"); } }

    public void Next() { throw new NotImplementedException("[settings]"); }
    public void Prev() { throw new NotImplementedException("[settings]"); }
    public void Play() { throw new NotImplementedException("[settings]"); }
    public void Stop() { throw new NotImplementedException("[settings]"); }
    public void Loop() { throw new NotImplementedException("[settings]"); }
    /// <summary>Opens the native media picker at {x, y, width, height}.</summary>
    public void ShowMediaLibrary(float[] rect) { throw new NotImplementedException("[settings]"); }
    /// <summary>true: play the user's playlist; false: back to the default playlist.</summary>
    public void PlayUserPlaylist(bool user) { throw new NotImplementedException("[settings]"); }
}
