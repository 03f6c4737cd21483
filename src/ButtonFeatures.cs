using UnityEngine;
using System.Collections;

/// <summary>
/// Scene-change buttons; every one fades the curtain in first and ignores clicks while isFading is
/// set.
/// </summary>
public class ButtonFeatures : MonoBehaviour 
{
	public bool isFading;
	public CanvasGroup curtain;



	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{

	}



	//Button Judges

	public void NextLevel()
	{
		if(isFading) { return; }
		StartCoroutine(FadeToNextLevel(Application.loadedLevel + 1));
	}

	public void RestartLevel()
	{
		if(isFading) { return; }
		StartCoroutine(FadeToNextLevel(Application.loadedLevel));
	}

	public void ToMenu()
	{
		if(isFading) { return; }
		StartCoroutine(FadeToNextLevel(0));
	}

	public void Exit()
	{
		if(isFading) { return; }
		StartCoroutine(FadeToNextLevel(-1));
	}


	//Async fading functions

	IEnumerator FadeToNextLevel(int levelToLoad)//const, means level index, -1 means exit
	{
		isFading = true;

		// Timescale is restored so the fade, which advances by deltaTime, still runs when called
		// from the paused menu.
		Time.timeScale = 1;
		while(curtain.alpha < 1)
		{
			curtain.alpha += Time.deltaTime;
			yield return null;
		}

		// Index -1 is reserved for quitting; nothing is loaded after Quit.
		if(levelToLoad == -1)
		{
			Application.Quit();
			yield break;
		}

		Application.LoadLevel(levelToLoad);
	}

}
