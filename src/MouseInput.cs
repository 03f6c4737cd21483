/*
 * Handles the player's mouse: a left click on ground moves the shared static waypoint that minions
 * walk to, screen-edge hovering scrolls the camera, and the wheel changes its height. Scroll and
 * zoom only change desiredVec; the camera eases toward desiredVec plus the shake offset each
 * frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MouseInput : MonoBehaviour 
{
	RaycastHit rayHit;
	public LayerMask levelBoundry;
	public LayerMask groundLayer;
	public GameObject waypointPrefab;
	public static GameObject waypoint;

	public float cameraScrollSpeed;
	Vector3 prevCamSafeSpot;
	public float cameraZoomSpeed;
	public Vector2 cameraVertLimit;
	Vector2 actualVertLimits;
	Vector3 desiredVec;
	Vector3 shakeVec;

	// Use this for initialization
	void Start () 
	{
		waypoint = Instantiate<GameObject>(waypointPrefab);
		waypoint.SetActive(false);
		prevCamSafeSpot = Camera.main.transform.position;
		desiredVec = Camera.main.transform.position;

	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!GameManager.levelPlaying) { return; }
		if(Input.GetMouseButtonDown(0))
		{

			// Hidden first, so a click that misses the ground leaves no waypoint showing.
			waypoint.SetActive(false);
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit, Mathf.Infinity, groundLayer))
			{
				waypoint.GetComponent<Waypoint_Behaviour>().SetPosition(hit.point, hit.transform);
			}
		}

		ScrollCamera(CheckCameraScroll());

		ZoomCamera(CheckCameraZoom());

		Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, desiredVec + shakeVec, Time.deltaTime * 10);
	}

	bool IsOverLevelBounds()
	{
		// Casts along the camera's centre view direction but from desiredVec, testing where the
		// camera is going rather than where it is; the hit is kept in rayHit for CheckCameraZoom.
		Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
		ray.origin = desiredVec;
		return(Physics.Raycast(ray, out rayHit, Mathf.Infinity, levelBoundry));
	}

	Vector3 CheckCameraScroll()
	{
		Vector3 direction = Vector3.zero;

		Vector3 mousePosData = new Vector3(
			Mathf.InverseLerp(0, Screen.width, Input.mousePosition.x),
			Mathf.InverseLerp(0, Screen.height, Input.mousePosition.y),
			0);

		// A 5% margin on each side of the screen scrolls the camera; in a corner both axes add and
		// the vector is normalized later, so diagonal speed matches straight speed.
		if(mousePosData.x < 0.05f)
		{
			direction += new Vector3(-1, 0, 0);
		}
		else if(mousePosData.x > 0.95f)
		{
			direction += new Vector3(1, 0, 0);
		}

		if(mousePosData.y < 0.05f)
		{
			direction += new Vector3(0, 0, -1);
		}
		else if (mousePosData.y > 0.95f)
		{
			direction += new Vector3(0, 0, 1);
		}


		return direction;
	}



	void ScrollCamera(Vector3 dir)
	{
		desiredVec += dir.normalized * cameraScrollSpeed * Time.deltaTime;
		if(!IsOverLevelBounds())
		{
			// If the new spot is not above the level bounds, x and z go back to the last good spot
			// while height is kept.
			desiredVec = new Vector3(prevCamSafeSpot.x, desiredVec.y, prevCamSafeSpot.z);
		}

		prevCamSafeSpot = desiredVec;

	}


	Vector3 CheckCameraZoom()
	{
		Vector3 zDirection = Vector3.zero;
		if(rayHit.transform != null)
		{
			// Runs after ScrollCamera, so rayHit holds this frame's bounds hit; the limits are
			// cameraVertLimit offset by that object's height.
			actualVertLimits = new Vector2(cameraVertLimit.x + rayHit.transform.position.y, cameraVertLimit.y + rayHit.transform.position.y);
		}

		float scrollWheelAxis = Input.GetAxis("Mouse ScrollWheel");
		// Wheel forward lowers the camera, backward raises it.
		if(desiredVec.y > actualVertLimits.x  && scrollWheelAxis > 0.01f)
		{
			zDirection += new Vector3(0, -1, 0);
		}
		
		else if (desiredVec.y < actualVertLimits.y && scrollWheelAxis < -0.01f)
		{
			zDirection += new Vector3(0, 1, 0);
		}

		return zDirection;
	}


	void ZoomCamera(Vector3 dir)
	{
		desiredVec += dir.normalized * cameraZoomSpeed * Time.deltaTime;
	}


	public void ScreenShake(Vector3 severity, float duration)
	{
		StartCoroutine(ShakeIt(severity, duration));
	}

	IEnumerator ShakeIt(Vector3 severity, float duration)
	{
		float startTimer = Time.time;
		float endTimer = Time.time + duration;
		float progress = 0;
		MouseInput camera = Camera.main.GetComponent<MouseInput>();

		if(camera == null) { yield break; }

		while(Time.time < endTimer)
		{
			progress = Mathf.InverseLerp(startTimer, endTimer, Time.time);
			Vector3 shakeVector = new Vector3(
				Random.Range(-severity.x, severity.x), 
				Random.Range(-severity.y, severity.y),
				Random.Range(-severity.z, severity.z));
			
			// The random offset shrinks linearly to zero; with severity (1, 0, 0), halfway through
			// it stays within ±0.5 on x.
			camera.shakeVec = shakeVector * (1 - progress);
			yield return null;
		}
		camera.shakeVec = Vector3.zero;
	}



}
