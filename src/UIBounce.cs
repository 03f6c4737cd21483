/*
 * Pulses the scale between minSize and maxSize on x and z, with y easing to 1, by lerping toward a
 * target and swapping targets near it.
 */
using UnityEngine;

public class UIBounce : MonoBehaviour {

    public float minSize;
    public float maxSize;
    public float lerpSpeed;
	private bool growing;
	private Vector3 targetScale;

    void OnEnable () {
        transform.localScale = Vector3.one * minSize;
		growing = true;
		targetScale = new Vector3(maxSize, 1, maxSize);
    }

	void Update () {
		if (growing) {
            transform.localScale = Vector3.Lerp (transform.localScale, targetScale, lerpSpeed * Time.deltaTime);
            // Lerp only approaches the target, so the switch comes at 90% of maxSize; for example,
            // maxSize 2 flips once x passes 1.8.
            if (transform.localScale.x > maxSize - maxSize * 0.1f) {
				growing = false;
				targetScale = new Vector3 (minSize, 1, minSize);
			}
		} else {
            transform.localScale = Vector3.Lerp (transform.localScale, targetScale, lerpSpeed * Time.deltaTime);
            if (transform.localScale.x < minSize + minSize * 0.1f) {
				growing = true;
				targetScale = new Vector3 (maxSize, 1, maxSize);
			}
		}
	}
}
