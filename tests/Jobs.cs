/*
 * Each test plays one part of the game end to end. Play's Level or Menu resets the static score
 * and tally fields, captures console output and starts the host, and Do then feeds typed commands
 * such as click, wait, key, scroll and press in order. Until advances in 0.02-second frames until
 * its condition holds, and fails the test if the limit passes first. The checks read active
 * objects by name, UI texts and alphas, static counters and printed sound lines. A destroyed
 * object compares equal to null, which several tests use to see that an object was removed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>One test a job of the game, played with the start's commands (pixels as in the README).</summary>
public class Jobs
{
    [Fact]
    public void HerdingWalksTheAwakeSheepToTheClickedGroundAndStopsThemThere()
    {
        Level();
        // The short wait lets the click be handled before the waypoint is read.
        Do("click 400 430", "wait 0.1");
        Assert.True(MouseInput.waypoint.activeSelf);
        Assert.True((MouseInput.waypoint.transform.position - new Vector3(0, 0, 5)).magnitude < 0.01f);
        Do("wait 8");
        Vector3 resting = Sheep(1).position;
        // A further second with no movement beyond 0.01 shows that the sheep stopped, not merely
        // that they passed near the waypoint.
        Do("wait 1");
        Assert.True((Sheep(1).position - resting).magnitude < 0.01f);
        foreach (int awake in new[] { 1, 2, 3 }) Assert.True((Sheep(awake).position - MouseInput.waypoint.transform.position).magnitude < 1.5f);
        // The sleeping fourth sheep must still be exactly at its starting point.
        Assert.True(Sheep(4).position == new Vector3(-8, 0, -6));
    }

    [Fact]
    public void AWaypointOnTheMovingPlatformMovesWithIt()
    {
        Level();
        Do("click 699 196", "wait 0.04");
        // Over the next second the waypoint's z has to grow by about 2, so it rides along instead
        // of staying where it was set.
        Vector3 set = MouseInput.waypoint.transform.position;
        Do("wait 1");
        Assert.InRange(MouseInput.waypoint.transform.position.z - set.z, 1.9f, 2.1f);
    }

    [Fact]
    public void ALivingSheepInTheGoalIsSavedTurnedFlattenedAndRemoved()
    {
        Level();
        Do("click 166 456");
        Until(() => GameManager.sheepSaved == 1);
        // The saved sheep is picked out by its disabled collider; Single also fails if no sheep,
        // or more than one, is in that state.
        Transform saved = All<MinionBehaviour>().Single(m => !m.GetComponent<Collider>().enabled).transform;
        Do("wait 1");
        // For a unit quaternion w is cos(θ/2), so w below 0.99 means a turn of more than about 16
        // degrees (acos 0.99 ≈ 8.1°, doubled).
        Assert.True(saved.rotation.w < 0.99f && saved.localScale.y < 0.9f);
        Assert.NotEmpty(Lines("sound: Goal plays Goal Bell"));
        // This becomes true once the object is destroyed, through the overloaded equality.
        Until(() => saved == null);
        Until(() => GameManager.sheepSaved == 3);
    }

    [Theory]
    [InlineData(556, 456, "Death Bleat", 1f)]
    [InlineData(582, 300, "Fall Scream", 4f)]
    [InlineData(556, 144, "Squish", 6f)]
    public void ASheepInAKillerDiesInThatKillersStyle(int x, int y, string deathSound, float removedAfter)
    {
        Level();
        Do($"click {x} {y}");
        Until(() => GameManager.sheepKilled > 0);
        MinionBehaviour dead = All<MinionBehaviour>().First(m => m.hasDied);
        // Single proves that the death sound played exactly once, from the dead sheep's Voice
        // child.
        Assert.Single(Lines($"sound: {dead.gameObject.name}/Voice plays {deathSound}"));
        Do("wait 0.5");
        bool squished = deathSound == "Squish";
        Assert.Equal(squished, dead.transform.localScale.y < 0.9f);
        // Find sees only active objects, so juice is null unless the style was Squish.
        GameObject juice = GameObject.Find("Squish Juice(Clone)");
        Assert.Equal(squished, juice != null);
        // Counting the 0.5 s already waited, the sheep must still exist, faded below half alpha,
        // at removedAfter − 0.2 s after the death was seen, and be gone 0.4 s later. For Death
        // Bleat that means present at 0.8 s and removed by 1.2 s.
        Do($"wait {removedAfter - 0.7f}");
        Assert.True(dead != null && dead.GetComponent<Renderer>().material.color.a < 0.5f);
        Assert.True(juice == null);
        Do("wait 0.4");
        Assert.True(dead == null);
    }

    [Fact]
    public void AnAwakeSheepTouchingASleepingOneWakesItAndItWalks()
    {
        Level();
        MinionBehaviour sleeper = Sheep(4).GetComponent<MinionBehaviour>();
        // The wake-up component is taken from the sleeper's children before it wakes, so its
        // particles can be checked afterwards.
        MinionWakeUp wakeUp = sleeper.GetComponentInChildren<MinionWakeUp>();
        Do("click 192 144");
        Until(() => !sleeper.isSleeping);
        Assert.Equal(4, GameManager.sheepCount);
        Assert.Equal(0, wakeUp.sleepingParticles.particleCount);
        Assert.True(wakeUp.wakingParticles.particleCount > 0);
        Do("click 400 430", "wait 3");
        // The sleeper started at z −6, so passing −3 within 3 s shows that it now follows the
        // herding click.
        Assert.True(sleeper.transform.position.z > -3);
    }

    [Fact]
    public void LivingAwakeSheepBleatAtRandomAndSleepingOrDeadOnesAreSilent()
    {
        Level();
        Do("wait 10");
        string[] bleats = Lines("plays Bleat");
        foreach (int awake in new[] { 1, 2, 3 }) Assert.Contains(bleats, b => b.StartsWith($"sound: Sheep {awake}/"));
        Assert.DoesNotContain(bleats, b => b.StartsWith("sound: Sheep 4/"));
        // No printed bleat line may repeat exactly.
        Assert.True(bleats.Distinct().Count() == bleats.Length);
        Do("click 582 300");
        Until(() => GameManager.sheepKilled == 3);
        // Clearing the captured output leaves only lines printed after all three awake sheep died,
        // so any later bleat fails the check.
        Forget();
        Do("wait 3.5");
        Assert.Empty(Lines("plays Bleat"));
    }

    [Fact]
    public void ThePointerAtAnEdgeScrollsTheCameraOverTheBoundsAndTheWheelZoomsWithinItsLimits()
    {
        Level();
        Transform view = Camera.main.transform;
        // The pointer rests at x 795 for 3 s, then moves to 400 300 so the scrolling stops; x must
        // end between 9.7 and 10.01.
        Do("mouse 795 300", "wait 3", "mouse 400 300", "wait 1");
        Assert.InRange(view.position.x, 9.7f, 10.01f);
        // Eight wheel steps in must bring the height to 7–10, and twelve steps out afterwards to
        // 30–33.
        for (int turn = 0; turn < 8; turn++) Do("scroll 1", "wait 0.1");
        Do("wait 1");
        Assert.InRange(view.position.y, 7f, 10f);
        for (int turn = 0; turn < 12; turn++) Do("scroll -1", "wait 0.1");
        Do("wait 1");
        Assert.InRange(view.position.y, 30f, 33f);
    }

    [Fact]
    public void TheShakerTurningOnShakesTheCameraForItsDuration()
    {
        Level();
        Transform view = Camera.main.transform;
        Until(() => GameObject.Find("Shaker") != null);
        Do("wait 0.1");
        // The camera rests at (0, 20, 0): once the Shaker appears it must be more than 0.01 off
        // that point, and back within 0.01 a second later.
        Assert.True((view.position - new Vector3(0, 20, 0)).magnitude > 0.01f);
        Do("wait 1");
        Assert.True((view.position - new Vector3(0, 20, 0)).magnitude < 0.01f);
    }

    [Fact]
    public void MoversCarryTheCrusherToAndFroAndThePlatformRoundALoopWhileTurningIt()
    {
        Level();
        Transform crusher = GameObject.Find("Crusher").transform, platform = GameObject.Find("Platform").transform;
        Do("wait 1.5");
        // Precision 3 compares the two values after rounding both to three decimals.
        Assert.Equal(0.5f, crusher.position.y, 3);
        Assert.InRange(platform.rotation.eulerAngles.y, 60, 75);
        Do("wait 2.2");
        Assert.Equal(3f, crusher.position.y, 3);
        Do("wait 1.1");
        Assert.InRange(platform.position.z, 4f, 4.1f);
        Do("wait 0.5");
        // Going from z about 4 to between −4 and −3 within half a second is a jump back, not a
        // gradual return.
        Assert.InRange(platform.position.z, -4f, -3f);
    }

    [Fact]
    public void EndListenersPlayParticlesTurnAnObjectOnAndOffAndMakeABodyKinematic()
    {
        Level();
        ParticleSystem dust = GameObject.Find("Dust").GetComponent<ParticleSystem>();
        Rigidbody platform = GameObject.Find("Platform").GetComponent<Rigidbody>();
        Do("wait 1.5");
        Assert.True(dust.particleCount > 0);
        // At 1.5 s the Shaker is active and the body is not kinematic; by 3.8 s the Shaker is
        // gone, and by 4.3 s the body is kinematic.
        Assert.NotNull(GameObject.Find("Shaker"));
        Assert.False(platform.isKinematic);
        Do("wait 2.3");
        Assert.Null(GameObject.Find("Shaker"));
        Do("wait 0.5");
        Assert.True(platform.isKinematic);
    }

    [Fact]
    public void TheHudShowsTheSheepCountAndTheScore()
    {
        Level();
        Do("wait 0.1");
        Assert.Equal(("3", "0"), (Count("Sheep Count"), Count("Score")));
        Do("click 556 456");
        Until(() => GameManager.sheepKilled == 1);
        Assert.Equal("2", Count("Sheep Count"));
    }

    [Fact]
    public void EscapePausesWithTheMenuAndQuieterMusicAndEscapeAgainResumes()
    {
        Level();
        Do("click 166 456", "wait 1", "key Escape", "wait 0.1");
        // Paused means a time scale of 0, a fully shown menu and music at 0.1; resuming restores
        // 1, 0 and 0.5.
        Assert.Equal((0f, 1f, 0.1f), (Time.timeScale, Alpha("Menu"), Music.volume));
        Assert.True(Usable("Restart Level") && Usable("ToMenu"));
        Vector3 held = Sheep(1).position;
        Do("wait 1");
        // Exact equality after a second of waiting proves that nothing moves while paused.
        Assert.True(Sheep(1).position == held);
        Do("key Escape", "wait 0.1");
        Assert.Equal((1f, 0f, 0.5f), (Time.timeScale, Alpha("Menu"), Music.volume));
        Assert.False(Usable("Restart Level") || Usable("ToMenu"));
    }

    [Fact]
    public void WhenNoAwakeSheepIsLeftTheTalliesNeedleScoreAndMenuFollow()
    {
        Level();
        Do("click 166 456");
        Until(() => !GameManager.levelPlaying);
        Do("wait 15");
        Assert.True(Alpha("Victory Screen") >= 1 && Alpha("Menu") >= 1);
        Assert.Equal(("3", ""), (Text("Saved"), Text("Killed")));
        // The needle sits near 0 degrees when every sheep is saved; the Rules test sees 180 when
        // every sheep is killed.
        Assert.InRange(GameObject.Find("Needle").transform.localRotation.eulerAngles.z, 0f, 0.5f);
        // 100 for every sheep of the level saved: the sleeper never found counts too.
        Assert.Equal((75, "75"), (ScoreKeeper.score, Count("Score")));
        Assert.True(Usable("Next Level") && Usable("Restart Level") && Usable("ToMenu"));
        Assert.Equal(0.1f, Music.volume);
        Assert.NotEmpty(Lines("sound: GameManager plays Victory"));
    }

    [Fact]
    public void SceneButtonsFadeTheCurtainInThenLoadOrQuit()
    {
        Menu();
        Do("wait 1");
        Assert.Equal(0, Alpha("Curtain"));
        Do("press Start", "wait 0.5");
        // Half a second in, the scene has not changed yet and the curtain is about half faded in.
        Assert.Equal(0, Application.loadedLevel);
        Assert.InRange(Alpha("Curtain"), 0.4f, 0.6f);
        Until(() => Application.loadedLevel == 1);
        // The new scene begins under a fully opaque curtain, which clears within 0.6 s.
        Assert.Equal(1, Alpha("Curtain"));
        Do("wait 0.6");
        Assert.Equal(0, Alpha("Curtain"));
        Do("key Escape", "wait 0.1", "press ToMenu");
        Until(() => Application.loadedLevel == 0);
        Do("wait 1", "press Exit");
        Until(() => Engine.quit);
    }

    [Fact]
    public void TheMenuClearsTheScoreARestartGivesBackTheEntryScoreAndTheNextLevelKeepsIt()
    {
        Level();
        SaveAll();
        Do("press Next Level");
        Until(() => Application.loadedLevel == 2);
        Assert.Equal(75, ScoreKeeper.score);
        SaveAll();
        Assert.Equal(150, ScoreKeeper.score);
        // Restarting reloads level 2, so loadedLevel cannot show it; the old GameManager turning
        // null does.
        GameObject ended = GameObject.Find("GameManager");
        Do("press Restart Level");
        Until(() => ended == null);
        // Restart returns the score to 75, the value it had when level 2 was entered; going back
        // to the menu then clears it.
        Assert.Equal(75, ScoreKeeper.score);
        Do("wait 1", "key Escape", "wait 0.1", "press ToMenu");
        Until(() => Application.loadedLevel == 0);
        Assert.Equal(0, ScoreKeeper.score);
    }

    /// <summary>
    /// Clicks where all sheep are expected to be saved, then waits up to 30 s for the end menu to
    /// be shown and usable.
    /// </summary>
    static void SaveAll()
    {
        Do("wait 0.1", "click 166 456");
        Until(() => Alpha("Menu") >= 1 && Usable("ToMenu"), 30);
    }

    [Fact]
    public void OneMusicObjectLivesAcrossLoadsAndIsLoudAgainAfterALoad()
    {
        Menu();
        GameObject music = GameObject.Find("Music");
        Do("press Start");
        Until(() => Application.loadedLevel == 1);
        Do("wait 0.1", "key Escape", "wait 0.1");
        Assert.Equal(0.1f, Music.volume);
        Do("press ToMenu");
        Until(() => Application.loadedLevel == 0);
        // Single shows that no second music object exists after coming back, and Same shows it is
        // the very one from the first menu.
        Assert.Same(music, All<MusicController>().Single().gameObject);
        Assert.Equal(0.5f, Music.volume);
        // Across both loads the theme starts only once.
        Assert.Single(Lines("plays Theme"));
    }

    [Fact]
    public void UIBounceSwellsAndShrinksBetweenItsSizes()
    {
        Level();
        Transform button = GameObject.Find("Next Level").transform;
        var sizes = new List<float>();
        // 100 frames of 0.02 s cover 2 s; only the last 50 are checked, after the bounce has
        // settled into its cycle.
        for (int frame = 0; frame < 100; frame++)
        {
            Do("wait 0.02");
            sizes.Add(button.localScale.x);
        }
        Assert.InRange(sizes.Skip(50).Min(), 1f, 1.1f);
        Assert.InRange(sizes.Skip(50).Max(), 1.17f, 1.3f);
    }
}
