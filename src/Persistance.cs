using UnityEngine;

public class Persistance : MonoBehaviour {
    
    // Makes sure that background music is only created once, and isn't destoryed when the new level is loaded

    public static bool masterExists = false;

    /// <summary>
    /// The first instance sets the flag and survives scene loads; later instances are destroyed.
    /// </summary>
    void Awake () {
        if (masterExists) {
            Destroy (gameObject);
        }
        DontDestroyOnLoad (gameObject);
        masterExists = true;
    }
}
