using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Common UI element for audio settings.
/// </summary>
public class SettingsAudioUI : ScalableUI
{
	#region Constants

	/// <summary>
	/// Unique ID.
	/// </summary>
	public static readonly string ID = "CanvasSettingsAudio";

	#endregion // Constants

	#region Fields

	/// <summary>
	/// Slider to control music volume.
	/// </summary>
	public Slider sliderMusic;

	public Slider sliderSfx;

	public Text valueMusic;
	public Text valueSfx;

	#endregion // Fields

	#region MonoBehaviour callbacks

	void Start()
	{
		// Slider configuton
		sliderMusic.value = GameManager.musicVolume;
		// Assigning values may fire the change callbacks, which store the same value again.
		sliderSfx.value = GameManager.sfxVolume;
	}

	#endregion // MonoBehaviour callbacks

	#region Public methods

	/// <summary>
	/// Modifier the music volume.
	/// </summary>
	/// <param name="value">value of the volume</param>
	public void OnMusicChanged(float value)
	{
		// Set the volume according to the slider
		StorageManager.SetMusicVolume(sliderMusic.value);
		// Saves on every slider change, so dragging writes storage repeatedly.
		StorageManager.Save();

		// Setting audio volume
		SoundManager.SetVolumeMusic(GameManager.musicVolume);
		// Music needs to be muted and stopped
		if (!SoundManager.IsMusicMuted() && Mathf.Approximately(GameManager.musicVolume, 0))
		{
			SoundManager.MuteMusic(true);
			SoundManager.StopMusic();
		}
		// Music was muted, but volume > 0, start the music
		else if (SoundManager.IsMusicMuted() && GameManager.musicVolume > 0)
		{
			SoundManager.MuteMusic(false);
			SoundManager.PlayConnection(SoundManager.GetCurrentSoundConnection(), false);
		}

		UpdateMusic();
	}

	/// <summary>
	/// Modifier the effects volume.
	/// </summary>
	/// <param name="value">value of the volume</param>
	public void OnSfxChanged(float value)
	{
		StorageManager.SetSfxVolume(sliderSfx.value);
		StorageManager.Save();

		// Setting audio
		SoundManager.SetVolumeSFX(GameManager.sfxVolume);
		if (!SoundManager.IsSFXMuted() && Mathf.Approximately(GameManager.sfxVolume, 0))
		{
			SoundManager.MuteSFX(true);
			SoundManager.StopSFX();
		}
		else if (SoundManager.IsSFXMuted() && GameManager.sfxVolume > 0)
		{
			SoundManager.MuteSFX(false);
		}

		UpdateSound();
	}

	#endregion // Public methods

	#region Private methods

	/// <summary>
	/// Update music label.
	/// </summary>
	private void UpdateMusic()
	{
		// Shows volume 0..1 as a percentage, e.g. 0.756 becomes 76.
		valueMusic.text = Mathf.RoundToInt(GameManager.musicVolume * 100.0f).ToString();
	}

	/// <summary>
	/// Update sound label.
	/// </summary>
	private void UpdateSound()
	{
		valueSfx.text = Mathf.RoundToInt(GameManager.sfxVolume * 100.0f).ToString();
	}

	#endregion // Private methods
}
