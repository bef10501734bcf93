using UnityEngine;

namespace Assets._GetOverIt.Content._Programmers.Scripts.Character
{
	/// <summary>
	/// Controller of the menu backdrop scene: the camera mode and the character profile shown.
	/// </summary>
	public class MenuControl : MonoBehaviour
	{
		public bool cameraFocused { get; private set; }
		public CharacterProfile profile { get; private set; }

		public void SetMainMenuCameraToFocus() => cameraFocused = true;

		public void SetMainMenuCameraToPanaram() => cameraFocused = false;

		public void SetCharacterProfile(CharacterProfile profile) => this.profile = profile;
	}
}
