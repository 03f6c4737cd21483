/*
 * Plays a particle system each time the linked Mover reaches its beginning, its end or both, by
 * adding TriggerParticles to the matching Mover callback lists in Start.
 */
using UnityEngine;

public class Mover_ParticleTrigger : MonoBehaviour {
	public enum TriggerEvents {OnEndReached, OnBeginningReached, Both};
	public TriggerEvents triggerWhen;
	public Mover moverScript;
	public ParticleSystem particleSystem;

	void Start () {
		if (particleSystem == null) {
			// With no particle system assigned, one on this object or a child is used; if none is
			// found, nothing is subscribed.
			particleSystem = GetComponentInChildren<ParticleSystem>();
			if (particleSystem == null) {
				return;	
			}
		}

		if (moverScript == null) {
			this.enabled = false;
			return;
		}

		switch (triggerWhen) {
		case TriggerEvents.OnBeginningReached:
			moverScript.OnBeginningReached.Add (TriggerParticles);
			break;
		case TriggerEvents.OnEndReached:
			moverScript.OnEndReached.Add (TriggerParticles);
			break;
		case TriggerEvents.Both:
			moverScript.OnBeginningReached.Add (TriggerParticles);
			moverScript.OnEndReached.Add (TriggerParticles);
			break;
		}
	}

	void TriggerParticles () {
		particleSystem.Play ();
	}
}
