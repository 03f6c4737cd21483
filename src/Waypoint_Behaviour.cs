/*
 * Keeps this object on a follow object that the first SetPosition call creates and may parent, so
 * the waypoint moves with that parent.
 */
using UnityEngine;

public class Waypoint_Behaviour : MonoBehaviour {

	GameObject followPoint;

	void Update () {
		transform.position = followPoint.transform.position;
	}

	public void SetPosition (Vector3 position, Transform parent = null) {
		if (followPoint == null) {
			followPoint = new GameObject ("Waypoint Follow Object");	
		}
		if (gameObject.activeSelf == false) {
			gameObject.SetActive (true);
		}
		if (parent != null) {
			followPoint.transform.parent = parent;
		}
		followPoint.transform.position = position;
	}
}
