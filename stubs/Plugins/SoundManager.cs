// Plain stand-in for the sound manager plugin: keeps the volumes and mute flags and prints the
// effects and music changes that a device would play. Written from the game's calls.
using System;
using UnityEngine;

public class SoundConnection
{
	public string name = "Menu";
}

public static class SoundManager
{
	static float volumeSFX = 1f;
	static float volumeMusic = 1f;
	static bool musicMuted;
	static bool sfxMuted;
	static readonly SoundConnection currentConnection = new SoundConnection();

	public static void PlayCappedSFX(string clipName, string cappedID, float volume, float pitch, Vector3 location = default(Vector3))
	{
		// Only the mute flag and global volume decide; volume, pitch, cap ID and location are
		// ignored, where the plugin plays the clip with them.
		if (!sfxMuted && volumeSFX > 0f) Console.WriteLine("[sound] {0}", clipName);
	}

	public static void SetVolumeSFX(float volume) { volumeSFX = volume; }
	public static float GetVolumeSFX() { return volumeSFX; }
	public static void SetVolumeMusic(float volume) { volumeMusic = volume; }
	public static bool IsMusicMuted() { return musicMuted; }
	public static bool IsSFXMuted() { return sfxMuted; }

	public static void MuteMusic(bool mute)
	{
		musicMuted = mute;
		Console.WriteLine("[music] {0}", mute ? "muted" : "unmuted");
	}

	public static void MuteSFX(bool mute)
	{
		sfxMuted = mute;
		Console.WriteLine("[sound] effects {0}", mute ? "muted" : "unmuted");
	}

	public static void StopMusic() { Console.WriteLine("[music] stopped"); }
	public static void StopSFX() { Console.WriteLine("[sound] effects stopped"); }
	public static SoundConnection GetCurrentSoundConnection() { return currentConnection; }

	public static void PlayConnection(SoundConnection connection, bool immediately)
	{
		Console.WriteLine("[music] playing {0} at {1:0.00}", connection.name, volumeMusic);
	}
}
