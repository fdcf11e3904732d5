using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets._2D;
using Xunit;

public class JobTests
{
    readonly StringWriter printed = new StringWriter();

    public JobTests()
    {
        Console.SetOut(printed);
        Scenes.Register();
        Engine.quit = false;
    }

    static void Load(int scene)
    {
        Engine.Load(scene);
        Engine.Frame();
    }

    static void Frames(int count, params KeyCode[] keys)
    {
        Engine.Frame(keys);
        for (int i = 1; i < count; i++)
        {
            Engine.Frame();
        }
    }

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
    public void L5_KeypadEnterMovesPossessionFromTubeToOrangeScientist()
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
        Frames(1);
        Assert.Contains("Orange Scientist/Flame: IsPossessing = True", printed.ToString());
    }

    [Fact]
    public void M6_StartLoadsLevelOne()
    {
        Load(0);
        Find("Title/Start").GetComponent<Button>().onClick();
        Frames(1);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }
}
