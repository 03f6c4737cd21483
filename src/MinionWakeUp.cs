/*
 * Wakes its sleeping parent minion when an awake minion's solid collider enters, adds it to the
 * GameManager counts through SheepFound, swaps sleep particles for wake particles and deactivates
 * itself once those have died out.
 */
using UnityEngine;
using System.Collections;

public class MinionWakeUp : MonoBehaviour 
{
	MinionBehaviour minion;
	public ParticleSystem sleepingParticles;
	public ParticleSystem wakingParticles;
	// Use this for initialization
	void Start () 
	{
		minion = GetComponentInParent<MinionBehaviour>();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnTriggerEnter(Collider other)
	{
		if(!minion.isSleeping) { return; }

		if(other.isTrigger) { return; }

		if(other.GetComponent<MinionBehaviour>() == null) { return; }

		if(other.GetComponent<MinionBehaviour>().isSleeping) { return; }

		GetComponentInParent<MinionBehaviour>().isSleeping = false;
		GameManager.SheepFound();
		StartCoroutine(DisableParticles());
	}

	IEnumerator DisableParticles()
	{
		wakingParticles.Play();
		sleepingParticles.Clear();
		sleepingParticles.Stop();
		// The short wait gives the waking particles time to spawn before their count is checked.
		yield return new WaitForSeconds(0.5f);
		while(wakingParticles.particleCount > 0)
		{
			yield return null;
		}

		gameObject.SetActive(false);
	}
}
