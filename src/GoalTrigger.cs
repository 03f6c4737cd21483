/*
 * Captures a living minion that enters the trigger, counts it as saved at once, then turns it to
 * face animationTarget, plays a sound, and slides and flattens it into the target before
 * destroying it.
 */
using UnityEngine;
using System.Collections;

public class GoalTrigger : MonoBehaviour 
{
	public Transform animationTarget;
	public float rotationSpeed;
	public float moveSpeed;

	AudioSource aSource;
	


	// Use this for initialization
	void Start () 
	{
		aSource = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.GetComponent<MinionBehaviour>() == null) { return; }
		if(other.GetComponent<MinionBehaviour>().hasDied) { return; }

		// Disabling the collider stops repeat triggers, and a kinematic body keeps physics from
		// fighting the scripted motion.
		other.enabled = false;
		other.GetComponent<Rigidbody>().isKinematic = true;
		StartCoroutine(GoalAnimation(other.gameObject));
	}

	IEnumerator GoalAnimation(GameObject minion)
	{
		GameManager.sheepCount -= 1;
		GameManager.sheepSaved += 1;
		Vector3 goalDir = animationTarget.position - minion.transform.position;
		Quaternion startRotation = minion.transform.rotation;
		Vector3 startPosition = minion.transform.position;
		float progress = 0;

		while(progress < 1)
		{
			// Each phase takes about 1 / speed seconds; a rotationSpeed of 2 turns the minion in
			// half a second.
			minion.transform.rotation = Quaternion.Slerp(startRotation, Quaternion.LookRotation(goalDir, Vector3.up)* Quaternion.AngleAxis(-90, Vector3.up), progress);
			progress += rotationSpeed * Time.deltaTime;
			yield return null;
		}
		aSource.PlayOneShot(aSource.clip);

		progress = 0;
		Vector3 targetScale = new Vector3(1.7f, 0.2f, 0.4f);

		while(progress < 1)
		{
			minion.transform.position = Vector3.Slerp(startPosition, animationTarget.position, progress);
			minion.transform.localScale = Vector3.Slerp(Vector3.one ,targetScale, progress);
			progress += moveSpeed * Time.deltaTime;
			yield return null;
		}

		Destroy(minion);
	}
}
