using UnityEngine;

public class GameController : MonoBehaviour {

	// Buttons for the main menu:
	public void PlayClickSFX() {
		SoundManager.PlayCappedSFX ("ButtonClick", "UI", float.MaxValue, float.MaxValue, Vector3.zero);
	} 
	
	// Buttons for the Shop screen:
	public void PlaySelectSFX() {
		SoundManager.PlayCappedSFX ("ButtonSelect", "UI", float.MaxValue, float.MaxValue, Vector3.zero);
	} 
}
