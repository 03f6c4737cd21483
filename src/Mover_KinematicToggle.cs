/*
 * Sets a rigidbody's isKinematic to kinematicState whenever the linked Mover reaches its
 * beginning, its end, or either, by adding SetKinematicState to the Mover's callback lists in
 * Start.
 */
using UnityEngine;

public class Mover_KinematicToggle : MonoBehaviour {
	public enum TriggerEvents {OnEndReached, OnBeginningReached, Both};
	public TriggerEvents triggerWhen;
	public Mover moverScript;
	public Rigidbody rBody;
	public bool kinematicState;

	void Start () {
		if (rBody == null) {
			// With no rigidbody assigned, one on this object or a child is used; if none is found,
			// nothing is subscribed.
			rBody = GetComponentInChildren<Rigidbody>();
			if (rBody == null) {
				return;	
			}
		}

		if (moverScript == null) {
			this.enabled = false;
			return;
		}

		switch (triggerWhen) {
		case TriggerEvents.OnBeginningReached:
			moverScript.OnBeginningReached.Add (SetKinematicState);
			break;
		case TriggerEvents.OnEndReached:
			moverScript.OnEndReached.Add (SetKinematicState);
			break;
		case TriggerEvents.Both:
			moverScript.OnBeginningReached.Add (SetKinematicState);
			moverScript.OnEndReached.Add (SetKinematicState);
			break;
		}
	}

	void SetKinematicState () {
		rBody.isKinematic = kinematicState;
	}
}
