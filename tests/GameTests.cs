using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
    // Starts the scene as the host does, with the given prefs, runs the commands and returns what was printed.
    static string Play(string scene, int level, int levelConditions, params string[] lines) {
        PlayerPrefs.SetInt("Level", level);
        PlayerPrefs.SetInt("levelConditions", levelConditions);
        Time.timeScale = 1f;
        AudioListener.pause = false;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Program.Load(scene);
        foreach (string line in lines) {
            Program.Run(line);
        }
        return output.ToString();
    }

    static Vector3 Position(string name) {
        return GameObject.Find(name).transform.localPosition;
    }

    static void Deliver(string command) {
        for (int i = 1; i <= 4; i++) {
            Program.Run(command + " Col" + i + " DeliveryPoint");
        }
    }

    [Fact]
    public void Level1IsPlayedFromTheMainMenuToLevelComplete() {
        Play("0_MainMenu", 0, 0, "click btnPlay", "click btnPlay 1", "wait 1", "click btnOk", "wait 2",
            "enter Col1 DeliveryPoint", "enter Col2 DeliveryPoint", "enter Col3 DeliveryPoint", "enter Col4 DeliveryPoint", "wait 3");
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(new Vector3(0, 0, 0), Position("LevelComplete"));
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
    }

    [Fact]
    public void Level8LoadsTheContainerAtTheFirstDeliveryAndWinsAtTheSecond() {
        Play("2_GamePlay", 8, 8, "click btnOk");
        Deliver("enter");
        Program.Run("wait 3");
        Assert.Equal(new Vector3(10, 10, 0), Position("Loading"));
        Assert.True(GameObject.Find("Container").activeSelf);
        Assert.Equal(new Vector3(305.2f, -2.65f, -125.2f), Position("DeliveryPoint"));
        Assert.False(GameObject.Find("zeeTruck").GetComponent<Rigidbody>().isKinematic);
        Assert.InRange(GameObject.Find("0 GAME CONTR").GetComponent<timeManager>().LevelTime, 96f, 98f);
        Assert.Equal(new Vector3(10, 10, 0), Position("Win"));
        Deliver("exit");
        Deliver("enter");
        Program.Run("wait 3");
        Assert.Equal(new Vector3(0, 0, 0), Position("Win"));
    }
}
