using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The stand-in engine's scene, input and PlayerPrefs are global: each test starts from an empty
/// scene, cleared PlayerPrefs, a signed-out service and a captured console.
/// </summary>
public class GameTests
{
    StringWriter mOutput = new StringWriter();

    public GameTests()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        PlayGameServices.Reset();
        Stats.Paused = false;
        Console.SetOut(mOutput);
    }

    static GameObject Make(string name, float x, float y)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0);
        go.transform.localScale = new Vector3(80, 60, 1);
        return go;
    }

    static bool InScene(string name)
    {
        return Engine.Scene.Any(go => go.name == name);
    }

    [Fact]
    public void StartArrowClickBeginsPlay()
    {
        new GameObject("Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        Make("IntroStartArrow", 0, 0).AddComponent<Collider>();
        new GameObject("Music_DarkG").AddComponent<AudioSource>().transform.SetParent(new GameObject("AUDIO").transform);
        GameObject loop = new GameObject("GameLoop");
        loop.AddComponent<GameLoop>();
        loop.AddComponent<IntroGs>();
        loop.AddComponent<PlayGs>().Hero = Engine.Prefab("Hero");
        Engine.Frame();

        Input.Click(400, 300);
        Engine.Frame();

        Assert.True(InScene("Hero(Clone)"));
    }
}
