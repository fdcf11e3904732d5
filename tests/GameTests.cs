/*
 * Drives the game's scenes frame by frame through the Engine, pressing keys on chosen frames and
 * then checking objects, tags, animator flags, PlayerPrefs and the lines printed to the console.
 * The helpers fix the call order: Load a scene, run Frames with keys, then look things up with
 * Find, Anim or Click. Several tests reach a starting state with ToGreen or ToSoldier and build on
 * it. Printed output is captured per test, so log lines such as "scene 1 loads" or "X plays a
 * sound" act as assertions, often counted to prove something happened exactly once.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets._2D;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Collects everything written to the console. Contains and Count read it, so output from
    /// earlier frames of the same test is still visible.
    /// </summary>
    readonly StringWriter printed = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own writer, re-registered
    /// scenes and a cleared quit flag.
    /// </summary>
    public GameTests()
    {
        Console.SetOut(printed);
        Scenes.Register();
        Engine.quit = false;
    }

    /// <summary>
    /// Every load is followed by one frame, so tests start from a scene that has already run its
    /// first frame.
    /// </summary>
    static void Load(int scene)
    {
        Engine.Load(scene);
        Engine.Frame();
    }

    /// <summary>
    /// Keys are pressed only on the first of the count frames. A count of 0 or 1 still runs exactly
    /// that one frame.
    /// </summary>
    static void Frames(int count, params KeyCode[] keys)
    {
        Engine.Frame(keys);
        for (int i = 1; i < count; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// Counts occurrences by splitting: two matches give three pieces, so the result is 3 - 1 = 2.
    /// </summary>
    int Count(string line) => printed.ToString().Split(line).Length - 1;

    /// <summary>
    /// Calls the button's delegate directly, so a locked (non-interactable) button would still run
    /// its action.
    /// </summary>
    static void Click(string path) => Find(path).GetComponent<Button>().onClick();

    static Animator Anim(string path) => Find(path).GetComponent<Animator>();

    /// <summary>
    /// Stores levelReached before the menu loads, then presses E on the first of 100 frames so the
    /// fade can finish and Level Select is shown.
    /// </summary>
    static void OpenLevelSelect(int levelReached)
    {
        PlayerPrefs.SetInt("levelReached", levelReached);
        Load(0);
        Frames(100, KeyCode.E);
    }

    /// <summary>
    /// Two KeypadEnter presses 20 frames apart pass possession onward. Later tests expect the Green
    /// Scientist to be possessed afterwards.
    /// </summary>
    static void ToGreen()
    {
        Load(1);
        Frames(20, KeyCode.KeypadEnter);
        Frames(20, KeyCode.KeypadEnter);
    }

    /// <summary>
    /// Tab first moves the selection from the Orange Scientist to the Soldier, so the following
    /// KeypadEnter possesses the Soldier.
    /// </summary>
    static GameObject ToSoldier()
    {
        Load(1);
        Frames(1, KeyCode.Tab);
        Frames(1, KeyCode.KeypadEnter);
        return Find("Soldier");
    }

    /// <summary>
    /// By default the Soldier faces left; its bullet spawns at x = -4.8. This turns it right with a
    /// positive scale and puts the muzzle 0.8 ahead, so FaceRight(soldier, 0) puts the muzzle at
    /// (0.8, 0).
    /// </summary>
    static void FaceRight(GameObject soldier, float x)
    {
        soldier.transform.position = new Vector3(x, 0);
        soldier.transform.localScale = new Vector3(1, 1, 1);
        soldier.GetComponent<SoldierShoot>().muzzle.position = new Vector3(x + 0.8f, 0);
    }

    /// <summary>
    /// The first segment comes from GameObject.Find and the rest from child lookups. Any missing
    /// segment throws rather than returning null, so tests expecting absence call GameObject.Find
    /// or transform.Find directly.
    /// </summary>
    static GameObject Find(string path)
    {
        var names = path.Split('/');
        var g = GameObject.Find(names[0]);
        for (int i = 1; i < names.Length; i++)
        {
            g = g.transform.Find(names[i]).gameObject;
        }
        return g;
    }

    [Fact]
    public void KeypadEnterMovesPossessionFromTubeToOrangeScientist()
    {
        Load(1);
        var tube = Find("Tube");
        Frames(1, KeyCode.KeypadEnter);
        var orange = Find("Orange Scientist");
        Assert.Equal("Possessed", orange.tag);
        Assert.NotEqual("Possessed", tube.tag);
        Assert.False(Find("Tube/Flame").activeSelf);
        Assert.True(Find("Orange Scientist/Flame").activeSelf);
        Assert.True(orange.GetComponent<Platformer2DUserControl>().enabled);
        Assert.False(orange.GetComponent<Rigidbody2D>().isKinematic);
        // The IsPossessing log appears only after one more frame, not on the frame of the key
        // press.
        Frames(1);
        Assert.Contains("Orange Scientist/Flame: IsPossessing = True", printed.ToString());
    }

    [Fact]
    public void StartLoadsLevelOne()
    {
        Load(0);
        Find("Title/Start").GetComponent<Button>().onClick();
        Frames(1);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void AnyKeyFadesToLevelSelect()
    {
        Load(0);
        var title = Find("Title");
        Frames(50, KeyCode.E);
        // After 50 frames the fade is nearly opaque. After 60 more the title is hidden, Level
        // Select is active and the fade is clear again, to 2 decimals.
        Assert.True(Find("Fade").GetComponent<Image>().color.a > 0.9f);
        Frames(60);
        Assert.True(Find("Level Select").activeSelf);
        Assert.False(title.activeSelf);
        Assert.Equal(0, Find("Fade").GetComponent<Image>().color.a, 2);
    }

    [Fact]
    public void LevelsPastLevelReachedAreLocked()
    {
        PlayerPrefs.SetInt("levelReached", 2);
        Load(0);
        Frames(60);
        Assert.Equal(0, Find("Fade").GetComponent<Image>().color.a, 2);
        Frames(60, KeyCode.E);
        // With levelReached = 2, Level 2 is open and Level 3 is locked.
        Assert.True(Find("Level Select/Level 2").GetComponent<Button>().interactable);
        Assert.False(Find("Level Select/Level 3").GetComponent<Button>().interactable);
    }

    [Fact]
    public void LevelButtonLoadsItsLevel()
    {
        OpenLevelSelect(3);
        Click("Level Select/Level 3");
        Frames(60);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ResetLocksLevelsAgain()
    {
        OpenLevelSelect(3);
        Click("Level Select/Reset");
        Frames(60);
        Assert.Equal(1, PlayerPrefs.GetInt("levelReached"));
        // One menu load comes from OpenLevelSelect and one from Reset. The stub button logs
        // "locked" only on a change from on to off, so a single message shows Level 2 went from
        // unlocked to locked after levelReached dropped to 1.
        Assert.Equal(2, Count("scene 0 loads"));
        Assert.Equal(1, Count("Level Select/Level 2 locked"));
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        OpenLevelSelect(1);
        Click("Level Select/Quit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void LevelFadesInAndEscapeLoadsTheMenu()
    {
        Load(1);
        Frames(60);
        Assert.Equal(0, Find("Fade").GetComponent<Image>().color.a, 2);
        Frames(60, KeyCode.Escape);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void CameraMovesOverToTheNewOneThenFollows()
    {
        Load(1);
        var camera = Find("Main Camera").transform;
        // The camera keeps z = -10. Within 5 frames it is partway to the Orange Scientist at x =
        // 3, it arrives by frame 25, and from then on it tracks the scientist's position exactly.
        Assert.Equal(new Vector3(0, 0, -10), camera.position);
        Frames(5, KeyCode.KeypadEnter);
        Assert.InRange(camera.position.x, 0.5f, 2.5f);
        Frames(20);
        Assert.Equal(new Vector3(3, 0, -10), camera.position);
        Find("Orange Scientist").transform.position = new Vector3(4, 0);
        Frames(1);
        Assert.Equal(new Vector3(4, 0, -10), camera.position);
    }

    [Fact]
    public void PeopleInRangeAreListedAndTheSelectedPromptShows()
    {
        Load(1);
        Frames(2);
        var tube = Find("Tube").GetComponent<SwitchTrigger>();
        // Both people in range are listed in this order, and the first one is selected by default.
        Assert.Equal(new[] { Find("Orange Scientist"), Find("Soldier") }, tube.HumansInRange);
        Assert.Equal(Find("Orange Scientist"), tube.Selected);
        Assert.True(Anim("Orange Scientist/Enter Key").GetBool("Enabled"));
        Assert.False(Find("Soldier/Enter Key").activeSelf);
    }

    [Fact]
    public void TabCyclesTheSelectionAndItsPrompt()
    {
        Load(1);
        Frames(2, KeyCode.Tab);
        Assert.Equal(Find("Soldier"), Find("Tube").GetComponent<SwitchTrigger>().Selected);
        Assert.False(Find("Orange Scientist/Enter Key").activeSelf);
        // The Soldier's prompt is mirrored, with a scale x of -1.
        Assert.Equal(-1, Find("Soldier/Enter Key").transform.localScale.x);
        Frames(1, KeyCode.Tab);
        Assert.True(Find("Orange Scientist/Enter Key").activeSelf);
        Assert.False(Find("Soldier/Enter Key").activeSelf);
    }

    [Fact]
    public void NoJumpThroughABarrier()
    {
        ToGreen();
        Frames(2, KeyCode.Tab);
        Assert.Equal(Find("Blue Scientist"), Find("Green Scientist").GetComponent<SwitchTrigger>().Selected);
        // The Blue Scientist can be selected, but its prompt stays disabled, and KeypadEnter
        // leaves possession with Green.
        Assert.False(Anim("Blue Scientist/Enter Key").GetBool("Enabled"));
        Frames(2, KeyCode.KeypadEnter);
        Assert.Equal("Possessed", Find("Green Scientist").tag);
        Assert.Equal("UnPossessed", Find("Blue Scientist").tag);
    }

    [Fact]
    public void TubeIsStrippedOnceLeft()
    {
        Load(1);
        var tube = Find("Tube");
        Frames(2, KeyCode.KeypadEnter);
        Assert.Equal("Untagged", tube.tag);
        Assert.Null(tube.GetComponent<SwitchTrigger>());
        Assert.Null(tube.GetComponent<Rigidbody2D>());
        Assert.Null(tube.GetComponent<KillTube>());
        Assert.Null(tube.transform.Find("Enter Key"));
        // The emptied tube is also dropped from the new host's list of people in range.
        Assert.DoesNotContain(tube, Find("Orange Scientist").GetComponent<SwitchTrigger>().HumansInRange);
    }

    [Fact]
    public void ComputerOfTheSameColourOpensItsDoor()
    {
        Load(1);
        Frames(5, KeyCode.KeypadEnter);
        Find("Soldier").transform.position = new Vector3(3, 0);
        Frames(1);
        Assert.True(Anim("Orange Computer/Prompt").GetBool("Enabled"));
        Frames(5, KeyCode.E);
        Assert.Contains("Orange Computer plays a sound", printed.ToString());
        Assert.False(Anim("Orange Computer").GetBool("Enabled"));
        Assert.False(Find("Orange Computer/Prompt").activeSelf);
        Assert.Contains("Door: IsOpening = True", printed.ToString());
        Assert.True(Anim("Door").GetBool("Open"));
        Assert.False(Anim("Door").GetBool("IsOpening"));
        Assert.False(Find("Door").GetComponent<BoxCollider2D>().enabled);
        Assert.False(Find("Door/Beams").activeSelf);
        // A second E press does not replay the door, so its sound is counted once.
        Frames(1, KeyCode.E);
        Assert.Equal(1, Count("Door plays a sound"));
    }

    [Fact]
    public void WrongColourComputerStaysOnAndLeavingHidesItsPrompt()
    {
        ToGreen();
        Assert.True(Find("Blue Computer/Prompt").activeSelf);
        Assert.False(Anim("Blue Computer/Prompt").GetBool("Enabled"));
        Frames(2, KeyCode.E);
        Assert.True(Anim("Blue Computer").GetBool("Enabled"));
        Assert.False(Find("Beam Door/Beam").activeSelf);
        Assert.False(Find("Beam Door").GetComponent<BoxCollider2D>().enabled);
        // Moving Green to x = 7 takes it out of the computer's reach, and the prompt hides within
        // one frame.
        Find("Green Scientist").transform.position = new Vector3(7, 0);
        Frames(1);
        Assert.False(Find("Blue Computer/Prompt").activeSelf);
    }

    [Fact]
    public void SoldierShootsTheWayItFaces()
    {
        var soldier = ToSoldier();
        Frames(1, KeyCode.E);
        Assert.Contains("Soldier plays a sound", printed.ToString());
        // Control is disabled on the frame of the shot and restored on the next frame, when the
        // Shoot flag is cleared.
        Assert.False(soldier.GetComponent<Platformer2DUserControl>().enabled);
        var bullet = Find("Bullet(Clone)");
        Assert.Equal(new Vector3(-4.8f, 0), bullet.transform.position);
        Assert.Equal(-1, bullet.transform.localScale.x);
        Assert.True(bullet.GetComponent<Rigidbody2D>().velocity.x < 0);
        Frames(1);
        Assert.True(soldier.GetComponent<Platformer2DUserControl>().enabled);
        Assert.False(soldier.GetComponent<Animator>().GetBool("Shoot"));
    }

    [Fact]
    public void BulletKillsWhomItHitsAndLeavesASpark()
    {
        ToSoldier();
        Frames(30, KeyCode.E);
        Assert.Null(GameObject.Find("Ghostbuster"));
        Assert.NotNull(GameObject.Find("Ghostbuster Death(Clone)"));
        Assert.Null(GameObject.Find("Bullet(Clone)"));
        Assert.Equal(1, Count("Spark(Clone) goes"));
    }

    [Fact]
    public void RightGoingBulletKillsAScientistWithAMirroredSparkAndNoReload()
    {
        FaceRight(ToSoldier(), 0);
        Frames(1, KeyCode.E);
        GameObject spark = null;
        // Waits up to 20 frames for the bullet to reach its target. A spark from a right-going
        // bullet is mirrored to scale x = -1.
        for (int i = 0; i < 20 && !spark; i++)
        {
            Frames(1);
            spark = GameObject.Find("Spark(Clone)");
        }
        Assert.Equal(-1, spark.transform.localScale.x);
        Assert.Null(GameObject.Find("Orange Scientist"));
        // A killed unpossessed scientist leaves a body without a Dying Flame, and the scene is not
        // reloaded, so only the first load is counted.
        Assert.Null(Find("Death(Clone)").transform.Find("Dying Flame"));
        Frames(5);
        Assert.Equal(1, Count("scene 1 loads"));
    }

    [Fact]
    public void BulletEnteringAScientistsTriggerKillsIt()
    {
        FaceRight(ToSoldier(), 0);
        Frames(1, KeyCode.E);
        // The bullet is fired first, and possession is then moved onto the scientist it is heading
        // for.
        Frames(1, KeyCode.KeypadEnter);
        Frames(1);
        Assert.Contains("Orange Scientist goes", printed.ToString());
    }

    [Fact]
    public void BulletThatHitsThePossessedOneStays()
    {
        FaceRight(ToSoldier(), -4);
        // The muzzle is put inside the possessed Soldier itself. It dies, the bullet is not
        // destroyed and no spark appears.
        Find("Soldier").GetComponent<SoldierShoot>().muzzle.position = new Vector3(-4, 0);
        Frames(2, KeyCode.E);
        Assert.Contains("Soldier goes", printed.ToString());
        Assert.NotNull(GameObject.Find("Bullet(Clone)"));
        Assert.DoesNotContain("Spark", printed.ToString());
    }

    [Fact]
    public void RKillsEveryoneAndThePossessedDeathRestarts()
    {
        ToSoldier();
        Frames(1, KeyCode.R);
        Assert.Contains("Death(Clone) appears at (-4, 0)", printed.ToString());
        // R kills all three people. The body at x = -4, the Soldier's, keeps facing left. Two
        // frames later the possessed death reloads scene 1, giving a second load.
        Assert.Equal(3, Count("Death(Clone)/Dying Flame goes"));
        Assert.Equal(-1, UnityEngine.Object.FindObjectsOfType<BodyGravity>().Single(b => b.transform.position.x == -4).transform.localScale.x);
        Frames(2);
        Assert.Equal(2, Count("scene 1 loads"));
    }

    [Fact]
    public void SawKillsOnlyThePossessed()
    {
        Load(1);
        // 200 frames with the Soldier unpossessed leave it alive. Once Tab and KeypadEnter possess
        // it, the saw kills it within 300 frames.
        Frames(200);
        Assert.NotNull(GameObject.Find("Soldier"));
        Frames(1, KeyCode.Tab);
        Frames(300, KeyCode.KeypadEnter);
        Assert.Contains("Soldier goes", printed.ToString());
    }

    [Fact]
    public void DeadBodyOnTheGroundTurnsStatic()
    {
        Load(1);
        // R is pressed only on the first of 3 frames. By then the body is static with its collider
        // off, and no reload has happened yet.
        Frames(3, KeyCode.R);
        var body = Find("Death(Clone)");
        Assert.Equal(RigidbodyType2D.Static, body.GetComponent<Rigidbody2D>().bodyType);
        Assert.False(body.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(1, Count("scene 1 loads"));
    }

    /// <summary>
    /// Starting from 1, the next level (2) is stored. Starting from 3, the higher stored value is
    /// kept instead of being lowered.
    /// </summary>
    [Theory]
    [InlineData(1, 2)]
    [InlineData(3, 3)]
    public void ExitOpensOnceAndStoresTheNextLevelUnlessHigher(int levelReached, int stored)
    {
        PlayerPrefs.SetInt("levelReached", levelReached);
        ToGreen();
        Frames(2, KeyCode.E);
        Frames(2, KeyCode.Tab);
        Frames(1, KeyCode.KeypadEnter);
        Frames(10);
        Assert.True(Anim("Exit").GetBool("Open"));
        Frames(60);
        Assert.Equal(1, Count("Exit plays a sound"));
        Assert.Equal(stored, PlayerPrefs.GetInt("levelReached"));
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void SawFollowsTheWalkerWhoPatrols()
    {
        Load(1);
        var walker = Find("Walker").transform;
        var saw = Find("Saw").transform;
        Frames(40);
        // The walker stands idle at first. By frame 120 it is at x = -1.5; by frame 160 it has
        // turned left and is between -3.5 and -2.5. The saw shares its position while spinning.
        Assert.Contains("Walker: Moving = False", printed.ToString());
        Frames(80);
        Assert.Equal(new Vector3(-1.5f, 0), walker.position);
        Frames(40);
        Assert.Equal(-1, walker.localScale.x);
        Assert.InRange(walker.position.x, -3.5f, -2.5f);
        Assert.Equal(walker.position, saw.position);
        Assert.NotEqual(0, saw.rotation.eulerAngles.z);
        UnityEngine.Object.Destroy(walker.gameObject);
        // Destroying the walker removes the saw within two frames.
        Frames(2);
        Assert.Null(GameObject.Find("Saw"));
    }
}
