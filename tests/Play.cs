using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in's state is process-wide, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as a new process would and drives it with the commands typed at the start.</summary>
static class Play
{
    static StringWriter output;

    public static void Menu()
    {
        Persistance.masterExists = false;
        ScoreKeeper.score = ScoreKeeper.scoreOnLevelLoaded = 0;
        ScoreKeeper.lastLevelLoaded = -1;
        GameManager.sheepCount = GameManager.sheepSaved = GameManager.sheepKilled = 0;
        Console.SetOut(output = new StringWriter());
        Host.Start();
    }

    /// <summary>From the menu into level 1; no frame of the level has run yet.</summary>
    public static void Level()
    {
        Menu();
        Do("press Start");
        Until(() => Application.loadedLevel == 1);
    }

    public static void Do(params string[] commands) => Array.ForEach(commands, Host.Run);

    public static void Until(Func<bool> done, float seconds = 20)
    {
        for (int frame = 0; frame < seconds * 50 && !done(); frame++) Do("wait 0.02");
        Assert.True(done());
    }

    public static string[] Lines(string part) => output.ToString().Split('\n').Where(l => l.Contains(part)).ToArray();
    public static void Forget() => output.GetStringBuilder().Clear();
    public static Transform Sheep(int number) => GameObject.Find("Sheep " + number).transform;
    public static float Alpha(string name) => GameObject.Find(name).GetComponent<CanvasGroup>().alpha;
    public static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    public static string Count(string group) => GameObject.Find(group).transform.Find("Count").GetComponent<Text>().text;
    public static bool Usable(string button) => GameObject.Find(button).GetComponent<Button>().interactable;
    public static AudioSource Music => GameObject.Find("Music").GetComponent<AudioSource>();
    public static T[] All<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();
}
