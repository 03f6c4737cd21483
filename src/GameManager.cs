/*
 * Tracks one level's sheep through static counters, shows the live count and score, runs the pause
 * menu and, once no active sheep remain, plays the end-of-level sequence. Goals, deaths and
 * wake-ups change the counters directly from other scripts. LevelEnded and RotateThumb run side by
 * side and share thumbRotation and rotationDone: each tally step moves thumbRotation, and
 * LevelEnded waits until RotateThumb has turned the thumb to match before going on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class GameManager : MonoBehaviour 
{
	/// <summary>
	/// Static so other scripts can update them without a reference; they keep their values across
	/// scene loads, which is why ResetVars sets them again at every level start.
	/// </summary>
	public static int totalSheepCount = 0;
	public static int sheepCount = 0;
	public static int sheepSaved = 0;
	public static int sheepKilled = 0;
	public static int totalSheepInLevel = 0;

	public CanvasGroup sheepCountGUI;
	public CanvasGroup victoryScreen;
	public CanvasGroup menu;
	public CanvasGroup scoreGUI;
	public CanvasGroup scoreAdded;
	public Text[] sheepSavedTally;
	public Text[] sheepKilledTally;
	public RectTransform thumb;
	public float failureRotation;
	public float successRotation;
	private float thumbRotation;
	private bool tallyDone = false;
	private bool rotationDone = false;
	private bool allTalliesDone = false;

	public static bool masterSpawned = false;
	public static bool levelPlaying = true;

	private bool inMenu = false;
	private bool menuSet = false;


	// Use this for initialization
	void Start () 
	{
		ResetVars();
	}

	void ResetVars()
	{
		// Sleeping sheep are left out of the active count but included in totalSheepInLevel, which
		// is the base for the score percentage.
		sheepCount = CountSheep(true);
		totalSheepInLevel = CountSheep(false);
		totalSheepCount = sheepCount;
		sheepSaved = 0;
		sheepKilled = 0;
		tallyDone = false;
		allTalliesDone = false;
		rotationDone = false;
		levelPlaying = true;
		inMenu = false;


		if(FindObjectOfType<MusicController>() != null)
		{
			MusicController.DampenMusic(false);
		}
	}

	int CountSheep(bool ignoreSleeping)
	{
		MinionBehaviour[] minions = FindObjectsOfType<MinionBehaviour>();
		int count = 0;
		foreach(MinionBehaviour minion in minions)
		{
			if(ignoreSleeping)
			{
				if(minion.isSleeping)
				{
					continue;
				}
			}
			count++;
		}
		return count;
	}

	/// <summary>
	/// Called when a sleeping sheep wakes; raising sheepCount keeps the level from ending while
	/// that sheep is still out.
	/// </summary>
	public static void SheepFound(int count = 1)
	{
		sheepCount += count;
		totalSheepCount += count;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!levelPlaying) { return; }

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Clearing menuSet lets exactly one of the two branches below apply the new menu state
			// on this frame; afterwards neither runs until Escape is pressed again.
			menuSet = false;
			inMenu = ! inMenu;
		}

		if(inMenu && !menuSet)
		{
			menuSet = true;
			Time.timeScale = 0;
			menu.alpha = 1;
			menu.transform.Find("Restart Level").GetComponentInChildren<Button>().interactable = true;
			menu.transform.Find("ToMenu").GetComponentInChildren<Button>().interactable = true;

			if(FindObjectOfType<MusicController>() != null)
			{
				MusicController.DampenMusic(true);
			}
		}

		else if(!inMenu && !menuSet)
		{
			menuSet = true;
			Time.timeScale = 1;
			menu.alpha = 0;
			menu.transform.Find("Restart Level").GetComponentInChildren<Button>().interactable = false;
			menu.transform.Find("ToMenu").GetComponentInChildren<Button>().interactable = false;

			if(FindObjectOfType<MusicController>() != null)
			{
				MusicController.DampenMusic(false);
			}

		}

		UpdateSheepCount();
		UpdateScore();

		// levelPlaying is set false first so the end sequence starts once and Update returns early
		// from then on.
		if(sheepCount == 0 && levelPlaying)
		{
			levelPlaying = false;
			StartCoroutine(RotateThumb());
			StartCoroutine(LevelEnded());
		}
	}


	void UpdateSheepCount()
	{
		if(sheepCountGUI == null) { return; }
		sheepCountGUI.transform.Find("Count").GetComponent<Text>().text = string.Empty + sheepCount;

	}


	void UpdateScore()
	{
		scoreGUI.transform.Find("Count").GetComponent<Text>().text = string.Empty + ScoreKeeper.score;

	}

	IEnumerator LevelEnded()
	{

		yield return new WaitForSeconds(0.5f);

		if(FindObjectOfType<MusicController>() != null)
		{
			MusicController.DampenMusic(true);
		}

		yield return new WaitForSeconds(0.5f);

		if(sheepSaved > 0)
		{
			GetComponent<AudioSource>().Play();
		}


		float fadeSpeed = 0.5f;
		while(victoryScreen.alpha < 1)
		{
			victoryScreen.alpha += fadeSpeed * Time.deltaTime;
			sheepCountGUI.alpha -= fadeSpeed * Time.deltaTime;
			yield return null;
		}

		yield return new WaitForSeconds(0.5f);

		if(sheepSaved > 0)
		{
			int sheepTallied = 0;
			tallyDone = false;

			// The full swing between the two rotations is split across the saved sheep; with
			// successRotation 0 and failureRotation 180, three saved sheep add 60 each, taking
			// thumbRotation from 0 to 180.
			float angleIncrement = Mathf.Abs( (successRotation - failureRotation) / (sheepSaved) );
			while(sheepTallied != sheepSaved)
			{
				sheepTallied += 1;
				thumbRotation += angleIncrement;
				for (int i = 0; i < sheepSavedTally.Length; i++) 
				{
					sheepSavedTally[i].text = string.Empty + sheepTallied;
				}
				yield return new WaitForSeconds(0.2f);
			}
			tallyDone = true;
			// Waits for RotateThumb to bring the thumb within half a degree of its target before
			// the next step.
			while(!rotationDone)
			{
				yield return null;
			}
		}

		if(sheepKilled > 0)
		{
			int sheepTallied = 0;
			tallyDone = false;

			// Each killed sheep turns the thumb back by the swing divided by totalSheepCount; with
			// a swing of 180 and 4 sheep, that is 45 per kill.
			float angleIncrement = Mathf.Abs( (successRotation - failureRotation) / (totalSheepCount) );
			while(sheepTallied != sheepKilled)
			{
				sheepTallied += 1;
				thumbRotation -= angleIncrement;
				for (int i = 0; i < sheepKilledTally.Length; i++) 
				{
					sheepKilledTally[i].text = string.Empty + sheepTallied;
				}
				yield return new WaitForSeconds(0.2f);
			}
			tallyDone = true;
			while(!rotationDone)
			{
				yield return null;
			}
		}

		int score = CalculateScore();
		if(sheepSaved > 0)
		{
			RectTransform scoreToMove = scoreAdded.transform.Find("Score").GetComponent<RectTransform>();
			scoreToMove.GetComponent<Text>().text = string.Empty + score;
			while(scoreAdded.alpha < 1)
			{
				scoreAdded.alpha += Time.deltaTime;
				yield return null;
			}

			float progress = 0;
			Vector3 startPos = scoreToMove.position;
			Vector3 targetPosition = scoreGUI.transform.Find("Count").transform.position;
			Vector3 targetScale = new Vector3(0.1f, 0.1f, 0.1f);
			// The earned score flies from its popup to the score counter, shrinking to a tenth of
			// its size and fading out over about one second before it is added to the total.
			while(progress < 1)
			{
				progress += Time.deltaTime;
				scoreToMove.position = Vector3.Slerp(startPos, targetPosition, progress);
				scoreToMove.localScale = Vector3.Slerp(Vector3.one, targetScale, progress);
				scoreAdded.alpha = 1 - progress;
				yield return null;
			}

			ScoreKeeper.score += score;
			UpdateScore();
		}

		yield return new WaitForSeconds(0.5f);
		menu.GetComponent<Image>().color = new Color(0,0,0,0);



		menu.transform.Find("Restart Level").GetComponentInChildren<Button>().interactable = true;
		menu.transform.Find("ToMenu").GetComponentInChildren<Button>().interactable = true;
		if(sheepSaved > 0)
		{
			menu.transform.Find("Next Level").GetComponent<Button>().interactable = true;
		}

		while(menu.alpha < 1)
		{
			menu.alpha += fadeSpeed * Time.deltaTime;
			yield return null;
		}
	}

	int CalculateScore()
	{
		// The percentage of all sheep in the level that were saved, rounded down: 2 of 3 gives 100
		// / 3 * 2 = 66.67, so 66.
		return Mathf.FloorToInt(100f / totalSheepInLevel * sheepSaved);
	}

	IEnumerator RotateThumb()
	{
		// Points the thumb's up vector down when any sheep were saved and up otherwise.
		thumb.rotation = Quaternion.LookRotation(thumb.transform.forward, (sheepSaved > 0) ? Vector3.down : Vector3.up );
		thumbRotation = (sheepSaved > 0) ? successRotation:failureRotation;

		while(!allTalliesDone)
		{
			// The angle is failureRotation minus thumbRotation, held between successRotation and
			// failureRotation; in the 0/180 example, thumbRotation 0 gives 180 and thumbRotation
			// 180 gives 0.
			float targetAngle = failureRotation - thumbRotation;
			if(targetAngle > failureRotation)
			{
				targetAngle = failureRotation;
			}
			else if(targetAngle < successRotation)
			{
				targetAngle = successRotation;
			}

			Quaternion targetRot = Quaternion.Euler(new Vector3(0, 0, targetAngle));
			thumb.localRotation = Quaternion.Lerp(thumb.localRotation, targetRot, Time.deltaTime * 3);

			if(thumb.localRotation.eulerAngles.z < targetAngle + 0.5f && thumb.localRotation.eulerAngles.z > targetAngle - 0.5f)
			{
				rotationDone = true;
			}
			else
			{
				rotationDone = false;
			}

			yield return null;
		}
		yield return null;


	}
}
