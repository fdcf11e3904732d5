/*
 * Builds the game's scenes in code for Engine.Load, which runs the action registered for a build
 * index while logging is off. The menu wires a fader, a level manager and buttons. Every level
 * index gets one shared layout whose scripts are linked by assigning their fields directly, so an
 * object must exist before anything that refers to it. Small helpers place named objects at world
 * positions, add centred box colliders and animator clips, and assemble recurring pieces such as
 * possessable humans, corpses and computers. Several pieces, such as bodies, bullets and sparks,
 * start inactive and are only handed to scripts.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets._2D;

public static class Scenes
{
    public static void Register()
    {
        Engine.Scenes[0] = Menu;
        // Levels 1 to 3 build identical layouts; only the build index that SceneManager reports
        // differs.
        Engine.Scenes[1] = Engine.Scenes[2] = Engine.Scenes[3] = Level;
    }

    static void Menu()
    {
        // Stays active because the example looks it up by name each turn, and GameObject.Find
        // skips inactive objects.
        Make("Main Camera", 0);
        var curve = AnimationCurve.Linear(0, 0, 1, 1);
        var menu = Make("Menu", 0);
        var fader = menu.AddComponent<SceneFader>();
        var levels = menu.AddComponent<LevelManager>();
        // One image is shared, so both scripts fade the same alpha.
        fader.img = levels.img = Fade();
        fader.fadeCurve = levels.fadeCurve = curve;
        fader.mainMenu = Make("Title", 0);
        fader.mainMenu.AddComponent<PressAnyKey>().sceneFader = fader;
        Clickable("Start", fader.mainMenu).onClick = menu.AddComponent<ButtonManager>().StartGame;
        fader.levelSelectMenu = Make("Level Select", 0, 0, null, false);
        fader.levelButtons = new Button[3];
        for (int i = 0; i < 3; i++)
        {
            // A copy for each iteration: capturing i would leave every button calling
            // LoadScene(4), the value i has after the loop.
            int level = i + 1;
            fader.levelButtons[i] = Clickable("Level " + level, fader.levelSelectMenu);
            fader.levelButtons[i].onClick = () => levels.LoadScene(level);
        }
        Clickable("Reset", fader.levelSelectMenu).onClick = levels.ResetData;
        Clickable("Quit", fader.levelSelectMenu).onClick = levels.LeaveGame;
    }

    static void Level()
    {
        Make("Main Camera", 0).AddComponent<CameraFollow>();
        var level = Make("Level", 0).AddComponent<FadeToBlack>();
        level.img = Fade();
        level.fadeCurve = AnimationCurve.Linear(0, 0, 1, 1);
        // The 40 by 1 box spans y -2.1 to -1.1, so a 2-high human at y 0, with its bottom at -1,
        // rests just above it without overlapping.
        var ground = Make("Ground", 0, -1.6f);
        ground.tag = "Ground";
        Box(ground, 40, 1);

        // One flaming corpse is shared as the death animation of all three scientists and the
        // soldier.
        var death = Body("Death", true);
        var spark = Make("Spark", 0, 0, null, false);
        var sparkle = Make("Sparkle", 0, 0, spark);
        sparkle.AddComponent<SparkScript>();
        sparkle.AddComponent<Animator>().entry = new[] { "Destroy" };
        // An inactive bullet handed to the soldier: a 0.2 box with a body, so the engine moves it
        // by velocity, carrying the spark and a spark point child.
        var bullet = Make("Bullet", 0, 0, null, false);
        bullet.AddComponent<Rigidbody2D>();
        Box(bullet, 0.2f, 0.2f);
        var bulletScript = bullet.AddComponent<BulletScript>();
        bulletScript.Spark = spark;
        bulletScript.SparkPoint = Make("Spark Point", 0, 0, bullet).transform;

        // The tube is the only human created possessed, so it alone starts with player control,
        // its range trigger and its flame.
        var tube = Human("Tube", 0, true);
        var orange = Scientist("Orange Scientist", 3, ScientistScript.ScientistColor.orange, death);
        var kill = tube.gameObject.AddComponent<KillTube>();
        kill.keyprompt = tube.EnterKey;
        kill.FirstScientist = orange;
        var door = Make("Door", 4.5f, 0.5f);
        Box(door, 0.4f, 3);
        // Setting IsOpening true queues StayOpen and then BeamOff as messages to the door's
        // scripts, delivered one per frame.
        Anim(door, "IsOpening", "StayOpen", "BeamOff");
        door.AddComponent<AudioSource>();
        door.AddComponent<DoorScript>();
        door.AddComponent<BeamScript>().beams = Make("Beams", 4.5f, 0.5f, door);
        Computer("Orange Computer", 3, ComputerScript.ComputerColor.orange, door);

        Scientist("Green Scientist", 6, ScientistScript.ScientistColor.green, death);
        var beamDoor = Make("Beam Door", 8, 0.5f);
        beamDoor.tag = "Barrier";
        Box(beamDoor, 0.4f, 3);
        beamDoor.AddComponent<Animator>();
        beamDoor.AddComponent<AudioSource>();
        var beam = beamDoor.AddComponent<DoorScript>();
        beam.doorType = DoorScript.DoorType.beam;
        beam.beam = Make("Beam", 8, 0.5f, beamDoor);
        Computer("Green Computer", 6, ComputerScript.ComputerColor.green, beamDoor);
        // The blue computer is wired to the first door, not the beam door.
        Computer("Blue Computer", 6, ComputerScript.ComputerColor.blue, door);
        Scientist("Blue Scientist", 10, ScientistScript.ScientistColor.blue, death);
        var exit = Make("Exit", 10);
        Box(exit, 1, 2, true);
        Anim(exit, "Open", "EndLevel");
        exit.AddComponent<AudioSource>();
        exit.AddComponent<EndLevelScript>().fadeToBlack = level;

        var soldier = Human("Soldier", -4).gameObject;
        soldier.transform.localScale = new Vector3(-1, 1, 1);
        Anim(soldier, "Shoot", "Shoot", "BackToIdle");
        var shoot = soldier.AddComponent<SoldierShoot>();
        shoot.gunSound = soldier.AddComponent<AudioSource>();
        shoot.bullet = bullet;
        shoot.BulletSpeed = 500;
        // At -4.8 the muzzle is 0.8 to the left of the soldier, the side mirrored by its -1 x
        // scale.
        shoot.muzzle = Make("Muzzle", -4.8f, 0, soldier).transform;
        shoot.deathAnimation = death;
        var ghostbuster = Make("Ghostbuster", -9);
        Box(ghostbuster, 1, 2);
        ghostbuster.AddComponent<GhostbusterScript>().deathAnimation = Body("Ghostbuster Death", false);
        var walker = Make("Walker", -2.5f);
        Box(walker, 1, 2);
        walker.AddComponent<Animator>();
        walker.AddComponent<WaypointMovement>().waypoints = new[] { Make("Waypoint A", -1.5f).transform, Make("Waypoint B", -3.5f).transform };
        var saw = Make("Saw", -2.5f);
        Box(saw, 1, 1, true);
        saw.AddComponent<Rotate>().target = walker.transform;
        saw.AddComponent<HexagonScript>();
    }

    /// <summary>
    /// The parent is set before the position. The engine's Transform stores world positions and
    /// moves children when a parent moves, so x and y are absolute, which is why child pieces are
    /// passed their owner's x.
    /// </summary>
    static GameObject Make(string name, float x, float y = 0, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name);
        g.transform.parent = parent?.transform;
        g.transform.position = new Vector3(x, y);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Boxes are centred on the object with no offset; adding a second one, as Human does, gives
    /// the object two colliders.
    /// </summary>
    static BoxCollider2D Box(GameObject g, float width, float height, bool trigger = false)
    {
        var box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// Reuses an existing Animator so several parameters can share it. The clip is the list of
    /// message names queued when the parameter turns true, and reusing a parameter replaces its
    /// list.
    /// </summary>
    static Animator Anim(GameObject g, string parameter, params string[] clip)
    {
        var anim = g.GetComponent<Animator>() ?? g.AddComponent<Animator>();
        anim.clips[parameter] = clip;
        return anim;
    }

    static Image Fade()
    {
        var img = Make("Fade", 0, 0, null, false).AddComponent<Image>();
        img.color = new Color(0, 0, 0, 1);
        return img;
    }

    static Button Clickable(string name, GameObject parent) => Make(name, 0, 0, parent).AddComponent<Button>();

    /// <summary>
    /// With flame set, the body gets a Dying Flame child whose Animator queues Destroy when it
    /// starts.
    /// </summary>
    static GameObject Body(string name, bool flame)
    {
        var body = Make(name, 0, 0, null, false);
        body.AddComponent<Rigidbody2D>();
        Box(body, 1, 2.4f);
        body.AddComponent<BodyGravity>();
        if (flame)
        {
            var dying = Make("Dying Flame", 0, 0, body);
            dying.AddComponent<DestroyScript>();
            dying.AddComponent<Animator>().entry = new[] { "Destroy" };
        }
        return body;
    }

    static SwitchTrigger Human(string name, float x, bool possessed = false)
    {
        var human = Make(name, x);
        human.tag = possessed ? "Possessed" : "UnPossessed";
        // Unpossessed humans are kinematic, so the engine's frame step never moves them by
        // velocity.
        human.AddComponent<Rigidbody2D>().isKinematic = !possessed;
        Box(human, 1, 2);
        // An 8 by 2 trigger range reaching 4 units either side. Only this box is listed in
        // CollidersToChange; the first box stays the solid body that GetComponent finds.
        var range = Box(human, 8, 2, true);
        range.enabled = possessed;
        human.AddComponent<Animator>();
        human.AddComponent<Platformer2DUserControl>().enabled = possessed;
        human.AddComponent<PlatformerCharacter2D>();
        var trigger = human.AddComponent<SwitchTrigger>();
        trigger.CollidersToChange = new Collider2D[] { range };
        trigger.EnterKey = Make("Enter Key", x, 1.5f, human, false);
        trigger.EnterKey.AddComponent<Animator>();
        trigger.EnterKey.AddComponent<EnterScript>().triggerScript = trigger;
        trigger.Flame = Make("Flame", x, 0, human, possessed);
        trigger.Flame.AddComponent<FlameScript>().anim = Anim(trigger.Flame, "IsPossessing", "PossessionEnd");
        return trigger;
    }

    static GameObject Scientist(string name, float x, ScientistScript.ScientistColor color, GameObject death)
    {
        var scientist = Human(name, x).gameObject.AddComponent<ScientistScript>();
        scientist.scientistColor = color;
        scientist.deathAnimation = death;
        return scientist.gameObject;
    }

    static void Computer(string name, float x, ComputerScript.ComputerColor color, GameObject door)
    {
        var computer = Make(name, x);
        Box(computer, 0.4f, 2, true);
        computer.AddComponent<Animator>().SetBool("Enabled", true);
        computer.AddComponent<AudioSource>();
        var script = computer.AddComponent<ComputerScript>();
        script.computerColor = color;
        var prompt = Make("Prompt", x, 1.5f, computer, false);
        prompt.AddComponent<Animator>();
        // doorToOpen and keyPrompt are non-public fields set through reflection. If a field is
        // renamed, GetField returns null and SetValue then throws.
        typeof(ComputerScript).GetField("doorToOpen", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(script, door);
        typeof(ComputerScript).GetField("keyPrompt", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(script, prompt);
    }
}
