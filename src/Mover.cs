using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Mover : MonoBehaviour {
												// Attach this to any game object, that needs to move backwards and forwards between two points in world space

	[Header("Movement")]
	public movementStyles moveStyle;
	/// <summary>
	/// Normalized before use, so only the direction counts; a zero vector gives no movement at all.
	/// </summary>
	public Vector3 moveAxis;					// vector towards which the object moves, will be normalized and then multiplied with distance to form the movement line
	public float moveDistance;
	/// <summary>
	/// Fraction of moveDistance at which the object starts, e.g. 0.5 with moveDistance 4 starts it
	/// 2 units along; values above 1 start it past the end.
	/// </summary>
	public float moveStartProgress;				// where should the movement begin, given a start value of 0, actual length available for travel is easiest way to abuse this
	private Vector3 originalPosition;           // original position of object in world space (position in which the game started!)
	private Vector3 endPosition;
	private bool moveReversed;                  // Check if object is currently moving back to its original position

    public delegate void DelEndReached();
    public List<DelEndReached> OnEndReached = new List<DelEndReached>();

    public delegate void DelEndLeft();
    public List<DelEndLeft> OnEndLeft = new List<DelEndLeft>();

    public delegate void DelStartReached();
    public List<DelStartReached> OnBeginningReached = new List<DelStartReached>();

    public delegate void DelStartLeft();
    public List<DelStartLeft> OnBeginningLeft = new List<DelStartLeft>();

    public waitSettings moveWaiting = new waitSettings();
    public speedSettings moveSpeeds = new speedSettings();
                                           
	private bool resetPosition;

	[Header("Rotation")]
	public rotationStyles rotationStyle;
	public Vector3 rotationAxis;
	public float rotationDegree;
	public float RotationStartProgress;
	private Quaternion originalRotation;
	private Quaternion endRotation;
	private bool rotReversed;
	private float rotatedAngles;                                        // keeps track of how many angles the object has already bee rotated, to compare with rotationDegree, how far the object should have been rotated
	public waitSettings rotWaiting = new waitSettings();
	public speedSettings rotSpeeds = new speedSettings();

	public enum movementStyles {
		none, 
		pingPong, 
		loop };
		
	public enum rotationStyles {
		none, 
		pingPong, 	// rotate between max rotation in 1 direction and back to beginning pose (continuous rotation over 360° is not recommended, since the degrees have to add up correctly, else this behaviour won't be reliable
		continuous };	// will only rotate in one direction forever, overshooting any angle will automatically bring the object back to its original pose

	public enum waitingStyles {
		none, 
		atEnd, 
		atBeginning, 
		always, 
		custom};

	public enum speedStyles {constant, custom};
	
	[System.Serializable]
	public class waitSettings {							// Serializeable classes are dependant on the parent object, which is why they need to be redundant if needed twice, since it's not a Monobehaviour, it won't work as a component, ideally used in a struct like fashion, but since public variables inside a public struct don't work in Unity, a class makes the better alternative for expanding the scripts functionality
		public waitingStyles waitStyle;
		public float waitTimeBoth;
		public float waitTimeBeginning;
		public float waitTimeEnd;
		public float timer;

		/// <summary>
		/// Fills the per-end times from the chosen style; custom keeps all three times exactly as
		/// entered.
		/// </summary>
		public void Setup () {											// will clamp the complex times to a simpler interface for the user to work with the settings
			switch (waitStyle) {
			case waitingStyles.always:			 
				waitTimeBeginning = waitTimeBoth;
				waitTimeEnd = waitTimeBoth;
				break;
			case waitingStyles.atBeginning:	   //enables only waiting at the beginning of the movement
				waitTimeEnd = 0;
				break;
			case waitingStyles.atEnd:
				waitTimeBeginning = 0;
				break;
			case waitingStyles.none:
				waitTimeBeginning = 0;
				waitTimeEnd = 0;
				break;
			default:
				break;
			}
		}
	}
	[System.Serializable]
	public class speedSettings {
		public speedStyles speedStyle;
		public float speedBoth;
		public float speedOutgoing;
		public float speedIngoing;

		/// <summary>
		/// Constant copies speedBoth into both directions; custom keeps the two speeds as entered.
		/// </summary>
		public void Setup () {
			switch (speedStyle) {
			case speedStyles.constant:
				speedIngoing = speedBoth;
				speedOutgoing = speedBoth;
				break;
			case speedStyles.custom:
			default:
				break;
			}
		}
	}

	void Start () {		// initialize original position!

		// Movement Init
		originalPosition = transform.position;
		// The end point is fixed once here, e.g. axis (0,2,0) and distance 4 gives
		// originalPosition + (0,4,0); changing the axis or distance later does not move it.
		endPosition = originalPosition + moveAxis.normalized * moveDistance;
		if (moveStartProgress > 0) {
			// Only the position is offset; moveReversed stays false, so the object still heads
			// toward the end first.
			transform.position = originalPosition + moveAxis.normalized * moveDistance * moveStartProgress;
		}
		moveWaiting.Setup ();
		moveSpeeds.Setup ();

		// Rotation Init
		originalRotation = transform.rotation;
		// Multiplying on the right applies the rotation about the object's local axis, matching
		// how transform.Rotate defaults to self space.
		endRotation = transform.rotation * Quaternion.AngleAxis (rotationDegree, rotationAxis);
		if (RotationStartProgress > 0) {
			float rotationAmount = rotationDegree * RotationStartProgress;
			transform.Rotate (rotationAxis, rotationAmount);
			// Seeds the counter so the first swing stops at rotationDegree overall, not a full
			// rotationDegree beyond the start offset.
			rotatedAngles = Mathf.Abs (rotationAmount);
		}
		// Waiting Times
		rotWaiting.Setup ();
		rotSpeeds.Setup ();
	}

	void Update () {
		if (moveStyle != movementStyles.none) {
			DoMovement ();
		}

		if (rotationStyle != rotationStyles.none) {
			DoRotation ();
		}

	}
	void DoMovement () {
		// Waiting 
		if (Time.time < moveWaiting.timer) {
			return;																						          // cancels out the rest of the method, while waiting
		}

		//Looping
		if (moveStyle == movementStyles.loop) {
			// The snap back is done one frame after the end was reached, so the end wait set below
			// runs first.
			if (resetPosition) {		// object needs to return to its original position, and than continue to move in the none reversed fashion again	
				resetPosition = false;
				transform.position = originalPosition;
				Rigidbody rBody = GetComponent<Rigidbody>();
				// Rotation and velocities are reset too, so physics forces gathered during the
				// trip do not carry over into the next loop.
				if (rBody != null) {		// this works only with non kinematic rigidbodies, and should fix the problem of hopping platforms while looping these
					transform.rotation = originalRotation;
					rBody.velocity = Vector3.zero;
					rBody.angularVelocity = Vector3.zero;
				}
				// After snapping back, the beginning wait applies before the next trip.
				moveWaiting.timer = Time.time + moveWaiting.waitTimeBeginning;
			}
			if (Time.time < moveWaiting.timer) {				// waits before it can continue to move, also to initiate progress impulse
				return;
			}
		}

		// While reversed it moves against the axis at speedIngoing, otherwise along it at
		// speedOutgoing.
		transform.position += moveAxis.normalized * (moveReversed ? -1 * moveSpeeds.speedIngoing : 1 * moveSpeeds.speedOutgoing) * Time.deltaTime;   // use time.deltatime to make it frame independent, move with speed towards the direction vector (normalized)								// moving in the axis specified by the user

		Vector3 closestPoint = moveReversed ? endPosition : originalPosition;
		Vector3 furthestPoint = moveReversed ? originalPosition : endPosition;
		// Overshoot is measured from the point it left, e.g. with moveDistance 4 it triggers once
		// it is more than 4 units from that point; it is then snapped to the far point.
		if ((transform.position - closestPoint).magnitude > moveDistance) {				// resets to extremum and reverses direction, when object has overshot by comparing magnitudes of vectors
            // Listeners run before the snap and before the direction flips, so they see the
            // overshot position.
            if (moveReversed)
            {
                if (OnBeginningReached != null)
                    foreach (DelStartReached del in OnBeginningReached)
                        del();
            }
            else
            {
                if (OnEndReached != null)
                    foreach (DelEndReached del in OnEndReached)
                        del();
            }

			switch (moveStyle) {			// object went too far, extrema reset, probable behaviour changes
			case movementStyles.pingPong:
				transform.position = furthestPoint;				// reset position
				moveReversed = !moveReversed;									// reverse movement direction
				// After the flip, reversed means it now sits at the end, so the end wait applies;
				// otherwise the beginning wait.
				moveWaiting.timer = Time.time + (moveReversed ? moveWaiting.waitTimeEnd : moveWaiting.waitTimeBeginning);				// update waiting time end							  
				break;
			case movementStyles.loop:
				// Loop never reverses; only the end wait is set here and the reset happens on a
				// later frame.
				resetPosition = true;
				moveWaiting.timer = Time.time + moveWaiting.waitTimeEnd;
				break;
			}

            
               

		}
	}

	void DoRotation () {
		// Waiting
		if (Time.time < rotWaiting.timer) {
			return;
		}

		// Rotates in local space at speedIngoing backwards or speedOutgoing forwards, in degrees
		// per second, toward the side that rotationDegree's sign names.
		transform.Rotate (rotationAxis, Mathf.Sign (rotationDegree) * (rotReversed ? -1 * rotSpeeds.speedIngoing : 1 * rotSpeeds.speedOutgoing) * Time.deltaTime);

		Quaternion closestPoint = rotReversed ? endRotation : originalRotation;
		Quaternion furthestPoint = rotReversed ? originalRotation : endRotation;
		// Counts degrees turned since the last extreme, always positive whichever direction it
		// turns.
		rotatedAngles += (rotReversed ? rotSpeeds.speedIngoing : rotSpeeds.speedOutgoing) * Time.deltaTime;

		// Compared with the absolute value, so a negative rotationDegree still ends a swing after
		// that many degrees.
		if (rotatedAngles > Mathf.Abs (rotationDegree)) {
			switch (rotationStyle) {
			case rotationStyles.pingPong:
				transform.rotation = furthestPoint;
				rotReversed = !rotReversed;
				// Snapping to the exact extreme and clearing the counter stops rounding error from
				// building up over many swings.
				rotatedAngles = 0;
				break;
			case rotationStyles.continuous:
				transform.rotation = originalRotation;					// fix for when the object overshoots its final rotation, it will return to its initial state
				rotatedAngles = 0;
				break;
			}

			rotWaiting.timer = Time.time + (rotReversed ? rotWaiting.waitTimeEnd : rotWaiting.waitTimeBeginning);	// update waiting time end	
		}
	}

	void OnDrawGizmosSelected () {		// draws a red line in the scene view to show its route
		if (Application.isPlaying) {	// don't draw in play mode
			return;
		}

		Color tempColor = Gizmos.color;
		Gizmos.color = Color.red;
		// The line starts at the current position because outside play mode that is where movement
		// will begin.
		Gizmos.DrawLine (transform.position, transform.position + moveAxis.normalized * moveDistance);
		if (moveStartProgress > 0) {
			Gizmos.DrawSphere (transform.position + moveAxis.normalized * moveDistance * moveStartProgress, 0.5f);
		}
		Gizmos.color = tempColor;
	}
}
