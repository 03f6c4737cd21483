using UnityEngine;

public class MusicController : MonoBehaviour {
    /* If something has to overshadow background music, it can access it with this script. 
     * This is sadly still a workaround, and video ingame music needs to be handled ingame. Since there's no such option ingame, and it's
     * better than playing the level backgrounds at a higher volume for like a fourth of the whole game
     */

    static AudioSource aSource;

    void OnLevelWasLoaded () { // cheap fix to make sure the music is back on after pausing
        DampenMusic (false);
    }

	void Start () {
		aSource = GetComponent <AudioSource>();
	}
	
	/// <summary>
	/// Volume is 0.1 while dampened and 0.5 otherwise, not the volume set on the AudioSource.
	/// </summary>
	public static void DampenMusic (bool active) {
		if (active) {
			aSource.volume = 0.1f;
		} else {
			aSource.volume = 0.5f;
		}
	}
}
