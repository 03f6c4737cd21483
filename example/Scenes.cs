/*
 * Builds each scene's objects in code. Menu makes a curtain with Start and Exit buttons and a
 * looping music object. Level makes the ground, an inactive prefab holder, a downward camera, the
 * HUD and menu groups given to GameManager, four sheep, a goal, three killers and two movers.
 * Engine.Load runs a builder with its building flag set, so Awaken does nothing meanwhile.
 * Afterwards Load wakes only the new roots that are active.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Death = MinionDeath.MinionMortalities;

/// <summary>
/// The scenes that Unity would load, built in code with the scripts' fields set: 0 is the menu, 1 and
/// 2 are levels. The camera looks straight down from 20 units; art is named, empty placeholders.
/// </summary>
static class Scenes
{
    /// <summary>
    /// Fields that take masks get 1 &lt;&lt; layer, so the ground mask is 256 and the bounds mask
    /// 512.
    /// </summary>
    const int GroundLayer = 8, BoundsLayer = 9;

    public static void Menu()
    {
        // The curtain's ButtonFeatures methods become the click listeners, so both buttons act
        // through the same CanvasGroup.
        ButtonFeatures curtain = Curtain();
        Button("Start", null, 400, 340, curtain.NextLevel);
        Button("Exit", null, 400, 260, curtain.Exit);
        var music = new GameObject("Music");
        music.AddComponent<Persistance>();
        var source = music.AddComponent<AudioSource>();
        source.clip = Clip("Theme");
        // Because playOnAwake is set, Engine.Enable plays the theme as soon as Load wakes this
        // object after the builder returns.
        source.loop = source.playOnAwake = true;
        source.volume = 0.5f;
        music.AddComponent<MusicController>();
        music.AddComponent<ScoreKeeper>();
    }

    public static void Level()
    {
        var ground = Make("Ground", new Vector3(-2, -0.5f, 0));
        Box(ground, new Vector3(24, 1, 20)).gameObject.layer = GroundLayer;
        // Bounds sits 3 units down in world space. As a child with scale one, it takes the
        // ground's 24 × 1 × 20 scale, and it gets layer 9, the one in mouse.levelBoundry.
        Box(Make("Bounds", new Vector3(-2, -3, 0), ground.transform), Vector3.one).gameObject.layer = BoundsLayer;

        // Prefabs lie under an inactive holder, so they take no part in the frames; their copies do.
        var prefabs = new GameObject("Prefabs");
        var waypoint = Make("Waypoint", Vector3.zero, prefabs.transform);
        waypoint.AddComponent<Waypoint_Behaviour>();
        var juice = Make("Squish Juice", Vector3.zero, prefabs.transform);
        // Only the holder is switched off, and the prefabs themselves stay activeSelf. Engine.Copy
        // copies activeSelf, so a copy made under an active parent or as a root is live.
        prefabs.SetActive(false);

        // Euler(90, 0, 0) turns forward to straight down and up to +z, so screen x maps to world x
        // and screen y to world z. With a 60° field of view at height 20, a pixel lands near x =
        // 15.4 × (px/400 − 1), z = 11.5 × (py/300 − 1) on y = 0. Pixel (348, 248) therefore lands
        // near (−2, 0, −2), where Sheep 1 starts.
        var view = Make("Main Camera", new Vector3(0, 20, 0));
        view.transform.rotation = Quaternion.Euler(90, 0, 0);
        view.AddComponent<Camera>();
        var mouse = view.AddComponent<MouseInput>();
        mouse.levelBoundry = 1 << BoundsLayer;
        mouse.groundLayer = 1 << GroundLayer;
        mouse.waypointPrefab = waypoint;
        mouse.cameraScrollSpeed = 10;
        mouse.cameraZoomSpeed = 150;
        mouse.cameraVertLimit = new Vector2(13, 33);

        ButtonFeatures curtain = Curtain();
        var manager = new GameObject("GameManager");
        manager.AddComponent<AudioSource>().clip = Clip("Victory");
        var game = manager.AddComponent<GameManager>();
        // The HUD groups start at alpha 1, and the victory screen, score popup and menu start at
        // 0. Each label is a child placed at its group's position.
        game.sheepCountGUI = Group("Sheep Count", 100, 560, 1);
        Label("Count", game.sheepCountGUI.transform, 100, 560);
        game.scoreGUI = Group("Score", 700, 560, 1);
        Label("Count", game.scoreGUI.transform, 700, 560);
        game.victoryScreen = Group("Victory Screen", 400, 300, 0);
        game.sheepSavedTally = new[] { Label("Saved", game.victoryScreen.transform, 300, 400) };
        game.sheepKilledTally = new[] { Label("Killed", game.victoryScreen.transform, 500, 400) };
        // The cast holds because Ui creates every element with a RectTransform in place of a plain
        // Transform.
        game.thumb = (RectTransform)Ui("Needle", game.victoryScreen.transform, 400, 250).transform;
        game.failureRotation = 180;
        game.successRotation = 0;
        game.scoreAdded = Group("Score Added", 400, 300, 0);
        Label("Score", game.scoreAdded.transform, 400, 300);
        game.menu = Group("Menu", 400, 300, 0);
        game.menu.gameObject.AddComponent<Image>();
        Button("Restart Level", game.menu.transform, 400, 340, curtain.RestartLevel);
        Button("ToMenu", game.menu.transform, 400, 300, curtain.ToMenu);
        // Next Level starts not interactable, so the host's press command refuses it until a
        // script enables it.
        var bounce = Button("Next Level", game.menu.transform, 400, 260, curtain.NextLevel, false).gameObject.AddComponent<UIBounce>();
        bounce.minSize = 1;
        bounce.maxSize = 1.3f;
        bounce.lerpSpeed = 3;

        var voices = new[] { Clip("Bleat 1"), Clip("Bleat 2"), Clip("Bleat 3") };
        Sheep("Sheep 1", new Vector3(-2, 0, -2), false, juice, voices);
        Sheep("Sheep 2", new Vector3(0, 0, -3), false, juice, voices);
        Sheep("Sheep 3", new Vector3(2, 0, -2), false, juice, voices);
        // Only Sheep 4 starts asleep, which also starts its Zzz particles in Sheep.
        Sheep("Sheep 4", new Vector3(-8, 0, -6), true, juice, voices);

        var goal = Make("Goal", new Vector3(-9, 0.5f, 6));
        Box(goal, new Vector3(4, 1, 4)).isTrigger = true;
        goal.AddComponent<AudioSource>().clip = Clip("Goal Bell");
        var trigger = goal.AddComponent<GoalTrigger>();
        trigger.animationTarget = Make("Target", new Vector3(-9, 0, 6), goal.transform).transform;
        trigger.rotationSpeed = 2;
        trigger.moveSpeed = 1;

        Killer("Spikes", new Vector3(6, 0.5f, 6), Death.Standart);
        Killer("Pit", new Vector3(7, 0.5f, 0), Death.Fall);
        var crusher = Killer("Crusher", new Vector3(6, 3, -6), Death.Squish);
        var press = crusher.AddComponent<Mover>();
        press.moveStyle = Mover.movementStyles.pingPong;
        press.moveAxis = Vector3.down;
        press.moveDistance = 2.5f;
        press.moveWaiting.waitStyle = Mover.waitingStyles.always;
        press.moveWaiting.waitTimeBoth = 1;
        press.moveSpeeds.speedBoth = 2;
        Make("Dust", new Vector3(6, 2.5f, -6), crusher.transform).AddComponent<ParticleSystem>();
        crusher.AddComponent<Mover_ParticleTrigger>().moverScript = press;
        var shaker = Make("Shaker", new Vector3(6, 0, -6));
        var shake = shaker.AddComponent<ScreenShake>();
        shake.severity = new Vector3(0.5f, 0, 0.5f);
        shake.duration = 0.5f;
        // The shaker starts inactive, so Load does not wake it, and its ScreenShake gets Awake and
        // OnEnable only once it is activated.
        shaker.SetActive(false);
        // Adds two enablers to the crusher, both aimed at the shaker. The OnEndReached one gets
        // state true, and the OnBeginningReached one gets state false.
        foreach (bool atEnd in new[] { true, false })
        {
            var enabler = crusher.AddComponent<Mover_ObjectEnabler>();
            enabler.triggerWhen = atEnd ? Mover_ObjectEnabler.TriggerEvents.OnEndReached : Mover_ObjectEnabler.TriggerEvents.OnBeginningReached;
            enabler.moverScript = press;
            enabler.gameObjectToEnable = shaker;
            enabler.gameObjectState = atEnd;
        }

        var platform = Make("Platform", new Vector3(11.5f, -0.5f, -4));
        // Putting the platform on the ground layer makes the masks built from GroundLayer,
        // MouseInput's and each sheep's, include it.
        Box(platform, new Vector3(3, 1, 3)).gameObject.layer = GroundLayer;
        var carrier = platform.AddComponent<Mover>();
        carrier.moveStyle = Mover.movementStyles.loop;
        carrier.moveAxis = Vector3.forward;
        carrier.moveDistance = 8;
        carrier.moveWaiting.waitStyle = Mover.waitingStyles.atEnd;
        carrier.moveWaiting.waitTimeEnd = 1;
        carrier.moveSpeeds.speedBoth = 2;
        carrier.rotationStyle = Mover.rotationStyles.continuous;
        carrier.rotationAxis = Vector3.up;
        carrier.rotationDegree = 360;
        carrier.rotSpeeds.speedBoth = 45;
        var toggle = platform.AddComponent<Mover_KinematicToggle>();
        toggle.moverScript = carrier;
        toggle.rBody = platform.AddComponent<Rigidbody>();
        toggle.kinematicState = true;
    }

    /// <summary>
    /// Builds one sheep: a body on the ground mask, a Voice child with MinionAudio, and a Wake
    /// Trigger child with two particle systems. sleeping sets isSleeping and decides whether the
    /// Zzz particles start.
    /// </summary>
    static void Sheep(string name, Vector3 at, bool sleeping, GameObject juice, AudioClip[] voices)
    {
        var sheep = Make(name, at);
        sheep.AddComponent<Rigidbody>().drag = 2;
        Box(sheep, Vector3.one);
        sheep.AddComponent<Renderer>().material.name = "Wool";
        var minion = sheep.AddComponent<MinionBehaviour>();
        minion.groundLayer = 1 << GroundLayer;
        minion.groundCheckDist = 1;
        minion.targetSpeed = 3;
        minion.moveForce = 250;
        minion.closeEnough = 1.5f;
        minion.isSleeping = sleeping;
        sheep.AddComponent<MinionDeath>().squishEffect = juice;

        var voice = Make("Voice", at, sheep.transform);
        voice.AddComponent<AudioSource>();
        var audio = voice.AddComponent<MinionAudio>();
        audio.sheepClips.AddRange(voices);
        audio.delayRandomRange = new Vector2(2, 5);
        audio.waitAfterAudio = 1;
        audio.volumeRandomRange = new Vector2(0.3f, 0.7f);
        audio.pitchRandomRange = new Vector2(0.8f, 1.2f);
        audio.fallDeath = Clip("Fall Scream");
        audio.squishDeath = Clip("Squish");
        audio.standartDeath = Clip("Death Bleat");

        var wake = Make("Wake Trigger", at, sheep.transform);
        // Box scales the trigger object itself, so under a sheep of scale one the factor of 3 is
        // also its world size.
        Box(wake, Vector3.one * 3).isTrigger = true;
        var wakeUp = wake.AddComponent<MinionWakeUp>();
        wakeUp.sleepingParticles = Make("Zzz", at, wake.transform).AddComponent<ParticleSystem>();
        wakeUp.wakingParticles = Make("Wake Burst", at, wake.transform).AddComponent<ParticleSystem>();
        if (sleeping)
        {
            // An infinite duration makes aliveUntil infinite, so these particles keep reporting 10
            // for the whole level.
            wakeUp.sleepingParticles.duration = float.PositiveInfinity;
            wakeUp.sleepingParticles.Play();
        }
    }

    static GameObject Killer(string name, Vector3 at, Death style)
    {
        var killer = Make(name, at);
        Box(killer, new Vector3(2, 1, 2)).isTrigger = true;
        killer.AddComponent<MinionKiller>().deathStyle = style;
        return killer;
    }

    static ButtonFeatures Curtain()
    {
        // One CanvasGroup at the screen centre is shared, since SceneFadeIn and ButtonFeatures
        // both get it.
        var curtain = Ui("Curtain", null, 400, 300);
        var group = curtain.AddComponent<CanvasGroup>();
        curtain.AddComponent<SceneFadeIn>().curtain = group;
        var buttons = curtain.AddComponent<ButtonFeatures>();
        buttons.curtain = group;
        return buttons;
    }

    static GameObject Make(string name, Vector3 at, Transform parent = null)
    {
        var made = new GameObject(name);
        // The parent is set before the position, so at is a world position. For example, a Voice
        // made at its sheep's position has local position zero.
        made.transform.parent = parent;
        made.transform.position = at;
        return made;
    }

    static Collider Box(GameObject o, Vector3 scale)
    {
        o.transform.localScale = scale;
        return o.AddComponent<Collider>();
    }

    static GameObject Ui(string name, Transform parent, float x, float y)
    {
        // Passing RectTransform makes it the element's transform. x and y are pixels, and (400,
        // 300) is the centre of the 800 × 600 screen.
        var element = new GameObject(name, typeof(RectTransform));
        element.transform.parent = parent;
        element.transform.position = new Vector3(x, y, 0);
        return element;
    }

    static CanvasGroup Group(string name, float x, float y, float alpha)
    {
        var group = Ui(name, null, x, y).AddComponent<CanvasGroup>();
        group.alpha = alpha;
        return group;
    }

    static Text Label(string name, Transform parent, float x, float y) => Ui(name, parent, x, y).AddComponent<Text>();

    static Button Button(string name, Transform parent, float x, float y, Action click, bool usable = true)
    {
        var button = Ui(name, parent, x, y).AddComponent<Button>();
        // With usable false the listener stays attached, but Engine.ClickButton refuses the
        // button.
        button.onClick.AddListener(click);
        button.interactable = usable;
        return button;
    }

    /// <summary>
    /// Clips carry no audio, only a name, which AudioSource prints when it plays them.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };
}
