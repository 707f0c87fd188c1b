// Stand-in for the MasterAudio asset (DarkTonic): sound output is a device, so it keeps the sounds
// that play and the current playlist and outputs nothing. The game's scripts name the classes both
// with and without `using DarkTonic.MasterAudio;`, so they stand in the global namespace.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
}

public class MasterAudio
{
    public static List<string> playing = new List<string>();
    public static string playlist;

    public static void PlaySound(string sType, float volumePercentage = 1) { playing.Add(sType); }
    public static void StopAllOfSound(string sType) { playing.RemoveAll(s => s == sType); }
    public static void StartPlaylist(string playlistName) { playlist = playlistName; }
    public static void ChangePlaylistByName(string playlistName) { playlist = playlistName; }
    public static void StopAllPlaylists() { playlist = null; }
}

public class PersistentAudioSettings
{
    public static float MixerVolume
    {
        get { return PlayerPrefs.GetFloat("MixerVolume", 1); }
        set { PlayerPrefs.SetFloat("MixerVolume", value); }
    }

    public static float MusicVolume
    {
        get { return PlayerPrefs.GetFloat("MusicVolume", 1); }
        set { PlayerPrefs.SetFloat("MusicVolume", value); }
    }
}
