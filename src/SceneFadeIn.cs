using UnityEngine;

public class SceneFadeIn : MonoBehaviour {
    // Makes object transparent, when the level has loaded

    public CanvasGroup curtain;

    void Awake () {
        // Forced fully opaque in Awake so the first frame is covered whatever the scene saved.
        curtain.alpha = 1;
    }

    void Update () {
        if (curtain.alpha > 0) {
            // Fades at 2 per second, so fully clear after about half a second.
            curtain.alpha -= Time.deltaTime * 2;
        } else {
            curtain.alpha = 0;
            enabled = false;
        }
    }
}
