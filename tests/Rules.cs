/*
 * Checks the single rules that the full-game tests rely on. It covers the Mover's wait, speed,
 * loop and rotation styles on a lone mover built in a fresh menu scene. It also covers, in a full
 * level, a click off the ground, a lost level and a dead sheep moved by hand. The Mover helper
 * records every end reached together with Time.time, so the gaps between entries give travel time
 * plus waiting time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class Rules
{
    /// <summary>A mover one unit up and back at one unit a second, with what reaches its ends written down.</summary>
    static Mover Mover(List<(string end, float time)> ends)
    {
        Menu();
        var mover = new GameObject("Mover").AddComponent<Mover>();
        // global:: is needed because inside this class the name Mover finds the helper method, not
        // the type.
        mover.moveStyle = global::Mover.movementStyles.pingPong;
        mover.moveAxis = Vector3.up;
        mover.moveDistance = 1;
        mover.moveSpeeds.speedBoth = 1;
        mover.OnEndReached.Add(() => ends.Add(("end", Time.time)));
        mover.OnBeginningReached.Add(() => ends.Add(("beginning", Time.time)));
        return mover;
    }

    [Theory]
    [InlineData(global::Mover.waitingStyles.none, 0, 0)]
    [InlineData(global::Mover.waitingStyles.atBeginning, 0.5f, 0)]
    [InlineData(global::Mover.waitingStyles.atEnd, 0, 1.5f)]
    [InlineData(global::Mover.waitingStyles.always, 1, 1)]
    [InlineData(global::Mover.waitingStyles.custom, 0.5f, 1.5f)]
    public void AMoverWaitsAtTheEndsThatItsWaitStyleNames(global::Mover.waitingStyles style, float atBeginning, float atEnd)
    {
        var ends = new List<(string end, float time)>();
        // Travelling one unit takes 1 s, so each gap minus 1 is the wait. For custom, end to
        // beginning takes 2.5 s and beginning to end takes 1.5 s.
        Mover(ends).moveWaiting = new global::Mover.waitSettings { waitStyle = style, waitTimeBoth = 1, waitTimeBeginning = 0.5f, waitTimeEnd = 1.5f };
        // 6 s covers three ends even for always: 1 + (1 + 1) + (1 + 1) = 5.
        Do("wait 6");
        Assert.Equal(new[] { "end", "beginning", "end" }, ends.Take(3).Select(e => e.end));
        Assert.InRange(ends[1].time - ends[0].time - 1, atEnd - 0.05f, atEnd + 0.05f);
        Assert.InRange(ends[2].time - ends[1].time - 1, atBeginning - 0.05f, atBeginning + 0.05f);
    }

    [Theory]
    [InlineData(global::Mover.speedStyles.constant, 1, 1)]
    [InlineData(global::Mover.speedStyles.custom, 0.5f, 2)]
    public void AMoverTravelsAtTheSpeedsThatItsSpeedStyleNames(global::Mover.speedStyles style, float outward, float back)
    {
        var ends = new List<(string end, float time)>();
        // Custom goes out at 2 and back at 0.5, so the first end comes at 0.5 s and the return
        // takes 2 s; constant uses speedBoth, 1 s each way.
        Mover(ends).moveSpeeds = new global::Mover.speedSettings { speedStyle = style, speedBoth = 1, speedOutgoing = 2, speedIngoing = 0.5f };
        Do("wait 3");
        Assert.InRange(ends[0].time, outward - 0.05f, outward + 0.05f);
        Assert.InRange(ends[1].time - ends[0].time, back - 0.05f, back + 0.05f);
    }

    [Fact]
    public void ALoopingMoverStartsOverFromItsBeginningInsteadOfComingBack()
    {
        var ends = new List<(string end, float time)>();
        Mover mover = Mover(ends);
        mover.moveStyle = global::Mover.movementStyles.loop;
        Do("wait 3.5");
        // Only end is ever reported, about once a second, so the mover starts over at once instead
        // of travelling back.
        Assert.Equal(new[] { "end", "end", "end" }, ends.Select(e => e.end));
        Assert.InRange(ends[1].time - ends[0].time, 0.95f, 1.1f);
    }

    [Theory]
    [InlineData(global::Mover.rotationStyles.pingPong, 0, 135)]
    [InlineData(global::Mover.rotationStyles.continuous, 0, 45)]
    [InlineData(global::Mover.rotationStyles.pingPong, 0.5f, 180)]
    public void PastItsDegreesARotatingMoverTurnsBackOrStartsOver(global::Mover.rotationStyles style, float waitAtEnd, float degrees)
    {
        // At 180 degrees a second for 1.25 s, ping-pong reaches 180 at 1 s and comes back 45 to
        // 135. Continuous starts over and turns 45. With a 0.5 s wait at the end, the mover is
        // still at 180.
        Mover mover = Mover(new List<(string end, float time)>());
        // With no movement, only the rotation acts.
        mover.moveStyle = global::Mover.movementStyles.none;
        mover.rotationStyle = style;
        mover.rotationAxis = Vector3.up;
        mover.rotationDegree = 180;
        mover.rotSpeeds.speedBoth = 180;
        mover.rotWaiting = new global::Mover.waitSettings { waitStyle = global::Mover.waitingStyles.atEnd, waitTimeEnd = waitAtEnd };
        Do("wait 1.25");
        Assert.InRange(mover.transform.rotation.eulerAngles.y, degrees - 5, degrees + 5);
    }

    [Fact]
    public void AClickOffTheGroundHidesTheWaypointAndTheSheepStop()
    {
        Level();
        Do("click 400 430", "wait 1", "click 720 500", "wait 0.1");
        Assert.False(MouseInput.waypoint.activeSelf);
        Do("wait 3");
        // After the waypoint is hidden, the first sheep must stand still within a second and stay
        // short of z 3.
        Vector3 stopped = Sheep(1).position;
        Do("wait 1");
        Assert.True((Sheep(1).position - stopped).magnitude < 0.01f);
        Assert.True(Sheep(1).position.z < 3);
    }

    [Fact]
    public void ALevelLostWithNoSheepSavedKeepsNextLevelUnusableAndEscapeThenDoesNothing()
    {
        Level();
        Do("click 556 456");
        Until(() => Alpha("Menu") >= 1 && Usable("ToMenu"), 30);
        Assert.Equal(("", "3"), (Text("Saved"), Text("Killed")));
        // The needle points at 180 degrees when every sheep is killed, against 0 when all are
        // saved.
        Assert.InRange(GameObject.Find("Needle").transform.localRotation.eulerAngles.z, 179.5f, 180.5f);
        Assert.Equal(0, ScoreKeeper.score);
        Assert.False(Usable("Next Level"));
        Do("key Escape", "wait 0.1");
        // After the level ends, Escape neither pauses the game nor hides the menu.
        Assert.True(Time.timeScale == 1 && Alpha("Menu") >= 1);
    }

    [Fact]
    public void ADeadSheepIsNeitherSavedInTheGoalNorKilledAgain()
    {
        Level();
        Do("click 582 300");
        Until(() => GameManager.sheepKilled == 1);
        Transform dead = All<MinionBehaviour>().Single(m => m.hasDied).transform;
        // The dead sheep is set by hand at two spots for a tenth of a second each; neither spot
        // may count it as saved or play another death sound.
        dead.position = new Vector3(-9, 0, 6);
        Do("wait 0.1");
        dead.position = new Vector3(6, 0, 6);
        Do("wait 0.1");
        Assert.Equal(0, GameManager.sheepSaved);
        Assert.Empty(Lines("plays Death Bleat"));
        // Each kill so far played one Fall Scream, so equal counts mean the moved sheep did not
        // die a second time.
        Assert.Equal(GameManager.sheepKilled, Lines("plays Fall Scream").Length);
    }
}
