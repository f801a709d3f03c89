using UnityEngine;

public class AudioManager {
	public bool On = true;

	/// <summary>
	/// Plays the clip while sound is on, and nothing while it is off.
	/// </summary>
	public void play(AudioClip clip) {
		if(On)
			AudioSource.PlayClipAtPoint(clip, Vector3.zero);
	}
}
