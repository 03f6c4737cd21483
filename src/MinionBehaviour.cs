/*
 * Steers an awake, living, grounded minion toward the shared MouseInput.waypoint with physics
 * forces until it is within closeEnough, and on death updates the GameManager counters once and
 * hands off to the sound and removal code.
 */
using UnityEngine;

public class MinionBehaviour : MonoBehaviour 
{
	public LayerMask groundLayer;
	public float groundCheckDist;
	public float targetSpeed;
	public float moveForce;
	public float closeEnough;
	public bool isSleeping;

	Rigidbody rBody;

	[HideInInspector]
	public bool hasDied = false;


	// Use this for initialization
	void Start () 
	{
		rBody = GetComponent<Rigidbody>();
		hasDied = false;
		if(isSleeping)
		{
			// The wake-up child is only active while the minion sleeps, so only sleeping minions
			// can be woken.
			GetComponentInChildren<MinionWakeUp>().gameObject.SetActive(true);
		}
		else
		{
			GetComponentInChildren<MinionWakeUp>().gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(isSleeping) { return; }

		if(MouseInput.waypoint != null)
		if(MouseInput.waypoint.activeSelf && !CloseEnough() && IsGrounded() && !hasDied)
		{
			MoveToWaypoint();
		}

	}

	bool CloseEnough()
	{
		return((MouseInput.waypoint.transform.position - transform.position).magnitude < closeEnough);
	}



	bool IsGrounded()
	{
		Ray ray = new Ray(transform.position, Vector3.down);
		return (Physics.Raycast(ray, groundCheckDist, groundLayer));
	}


	void MoveToWaypoint()
	{
		// No force is added while speed is above targetSpeed.
		if(rBody.velocity.magnitude > targetSpeed) { return; }

		// A nearly still minion gets a half-strength impulse to start moving; applying force one
		// unit above its centre also adds torque.
		if(rBody.velocity.magnitude < 0.5f)
		{
			Vector3 dir = (MouseInput.waypoint.transform.position - transform.position);
			rBody.AddForceAtPosition(dir.normalized * moveForce / 2 * Time.deltaTime, transform.position + Vector3.up, ForceMode.Impulse);
			return;
		}

		Vector3 direction = (MouseInput.waypoint.transform.position - transform.position);
		rBody.AddForceAtPosition(direction.normalized * moveForce * Time.deltaTime, transform.position + Vector3.up);

	}


	public void Die(MinionDeath.MinionMortalities deathStyle)
	{
		// The guard keeps a minion from being counted as killed twice when several killers touch
		// it.
		if(hasDied) { return; }

		hasDied = true;

		GetComponentInChildren<MinionAudio>().PlayDeathAudio(deathStyle);
		GameManager.sheepCount -= 1;
		GameManager.sheepKilled += 1;
		GetComponent<MinionDeath>().Die(deathStyle);
	}
}
