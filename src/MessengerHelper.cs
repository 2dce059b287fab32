using UnityEngine;


public sealed class MessengerHelper : MonoBehaviour
{
	
	/// <summary>
	/// Survives scene loads so the cleanup below runs after every new level.
	/// </summary>
	void Awake() {
		DontDestroyOnLoad(gameObject);
	}

	// Clean up eventTable every time a new level loads.
	public void OnLevelWasLoaded(int unused) {
		Messenger.Cleanup();
	}
}
