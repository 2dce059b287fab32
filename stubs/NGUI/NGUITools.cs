// Stand-in for NGUI: NGUITools, the helpers for adding UI children and playing UI sounds.
using UnityEngine;

public static class NGUITools
{
	private static AudioSource mSource;

	/// <summary>
	/// Instantiates the prefab under the parent with a zeroed local position and rotation and a
	/// unit scale; the copy keeps the prefab's layer.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}
		return go;
	}

	public static AudioSource PlaySound(AudioClip clip)
	{
		return PlaySound(clip, 1f, 1f);
	}

	/// <summary>
	/// Plays the clip once on an AudioSource next to the scene's AudioListener (or on a "NGUI Sound"
	/// object when the scene has none), which prints "[sound] &lt;clip name&gt;". Silent, returning
	/// null, when there is no clip, the volume is about zero or the listener is muted.
	/// </summary>
	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
	{
		if (clip == null || volume <= 0.01f || AudioListener.volume <= 0f)
		{
			return null;
		}

		if (mSource == null)
		{
			AudioListener listener = Object.FindObjectOfType<AudioListener>();
			GameObject holder = (listener != null) ? listener.gameObject : new GameObject("NGUI Sound");
			mSource = holder.GetComponent<AudioSource>();
			if (mSource == null) mSource = holder.AddComponent<AudioSource>();
		}
		mSource.pitch = pitch;
		mSource.PlayOneShot(clip, volume);
		return mSource;
	}
}
