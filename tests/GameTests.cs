/*
 * Plays the game's scripts through the host's Program.Load and Program.Run, then checks positions,
 * components, prefs, timers and printed text. Play writes the Level and levelConditions prefs,
 * resets timeScale and the audio pause, captures console output and loads a scene, which runs its
 * first frame; Run, Deliver and the lookups then act on whatever scene that left. Other
 * PlayerPrefs keys, Time.time, Engine.quit and GameManager.Instance are static and Play resets
 * none of them, so tests share that state and run one at a time. Waits count 0.02 s frames, so
 * "wait 2" is 100 frames.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
    // Starts the scene as the host does, with the given prefs, runs the commands and keeps what is printed.
    static StringWriter Play(string scene, int level, int levelConditions, params string[] lines) {
        PlayerPrefs.SetInt("Level", level);
        PlayerPrefs.SetInt("levelConditions", levelConditions);
        Time.timeScale = 1f;
        AudioListener.pause = false;
        StringWriter output = new StringWriter();
        // Output is redirected before the load, so lines printed by Start in the scene's first
        // frame, such as the AdMob loaded line, are kept.
        Console.SetOut(output);
        Program.Load(scene);
        Run(lines);
        return output;
    }

    static void Run(params string[] lines) {
        foreach (string line in lines) {
            Program.Run(line);
        }
    }

    /// <summary>
    /// Sends enter or exit for Col1 to Col4 in turn, each command followed by one frame, four
    /// frames in all.
    /// </summary>
    static void Deliver(string command) {
        for (int i = 1; i <= 4; i++) {
            Program.Run(command + " Col" + i + " DeliveryPoint");
        }
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so this throws for an inactive or missing one;
    /// null checks call GameObject.Find directly.
    /// </summary>
    static Transform Find(string name) {
        return GameObject.Find(name).transform;
    }

    static Vector3 Position(string name) {
        return Find(name).localPosition;
    }

    /// <summary>
    /// Only Gas, Brake and Steering Wheel get an Image in the gameplay scene, so other names throw
    /// here.
    /// </summary>
    static float Alpha(string name) {
        return Find(name).GetComponent<Image>().color.a;
    }

    static timeManager Timer() {
        return Find("0 GAME CONTR").GetComponent<timeManager>();
    }

    // Main menu

    [Fact]
    public void IntroBringsTheTitleAndButtonsIn() {
        Play("0_MainMenu", 1, 0, "wait 4");
        Assert.Equal(0.8699377f, Position("titl").y, 4);
        // After 200 frames the y angle reads 1800, five full turns, because the stub keeps Euler
        // angles unwrapped.
        Assert.Equal(1800f, Find("titl").eulerAngles.y, 2);
        Assert.Equal(-1.931988f, Position("play").x, 4);
        Assert.Equal(-1.931988f, Position("moreFun").x, 4);
        Assert.Equal(-1.931988f, Position("rateUs").x, 4);
    }

    [Fact]
    public void MoreGamesAndRateUsOpenTheStorePages() {
        string output = Play("0_MainMenu", 1, 0, "click btnFun", "click btnRate").ToString();
        Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=Example%20Studio&hl=en", output);
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.examplestudio.trailer.truck.simulator&hl=en", output);
    }

    [Fact]
    public void BackBringsTheQuitDialogThatNoTakesAwayAndYesQuits() {
        Play("0_MainMenu", 1, 0, "key Escape", "wait 2");
        Assert.Equal(0f, Position("Dialog").y, 4);
        Run("click btnNo", "wait 2");
        Assert.Equal(-6f, Position("Dialog").y, 4);
        Run("click btnYes");
        Assert.True(Engine.quit);
        // A click runs one frame after sending, and that frame performs the load, so level 1 is
        // current with no wait; the quit flag set just before doesn't stop Program.Run.
        Run("click btnPlay");
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void WhileTheQuitDialogIsInTheMenuButtonsDoNothing() {
        string output = Play("0_MainMenu", 1, 0, "key Escape", "click btnPlay", "click btnFun", "click btnRate", "wait 1").ToString();
        Assert.Equal(0, Application.loadedLevel);
        Assert.DoesNotContain("OpenURL", output);
    }

    // Level select

    [Fact]
    public void FirstRunUnlocksLevel1AndHidesItsLock() {
        // Level 0 is raised to 1, and u1 is deactivated, so Find gives null for it while u2 is
        // still found.
        Play("1_Levels", 0, 0);
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
        Assert.Null(GameObject.Find("u1"));
        Assert.NotNull(GameObject.Find("u2"));
    }

    [Fact]
    public void ChoosingAnUnlockedLevelLoadsItAfterHalfASecond() {
        // At 0.3 s, 15 frames, the load has not happened yet; another 0.3 s passes the half second
        // and level 2 is current.
        string output = Play("1_Levels", 2, 0, "click btnPlay 2", "wait 0.3").ToString();
        Assert.Equal(2, PlayerPrefs.GetInt("levelConditions"));
        Assert.InRange(Find("Loading").eulerAngles.y, 1f, 89f);
        Assert.Equal("ScaleTo", Find("loadingBar").GetComponent<iTween>().method);
        Assert.Contains("Ad: AdMob interstitial", output);
        Assert.Equal(1, Application.loadedLevel);
        Run("wait 0.3");
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void ALockedLevelDoesNothing() {
        Play("1_Levels", 2, 1, "click btnPlay 3", "wait 1");
        Assert.Equal(1, PlayerPrefs.GetInt("levelConditions"));
        // Exactly the 90 degrees Build gives Loading, so nothing turned it.
        Assert.Equal(90f, Find("Loading").eulerAngles.y);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void BackFromTheLevelSelectReturnsToTheMainMenu() {
        Play("1_Levels", 1, 0, "key Escape", "wait 0.1");
        Assert.Equal(0, Application.loadedLevel);
    }

    // Gameplay

    [Fact]
    public void StartSetsUpTheLevelAndHoldsTheTruck() {
        string output = Play("2_GamePlay", 3, 3, "wait 2").ToString();
        Assert.Equal(new Vector3(395.7f, 0.8f, -538.41f), Position("zeeTruck"));
        Assert.Equal(354f, Find("zeeTruck").eulerAngles.y);
        Assert.Equal(new Vector3(562.2f, -2.67f, -293.1f), Position("DeliveryPoint"));
        Assert.Equal(270f, Find("DeliveryPoint").eulerAngles.y);
        Assert.Null(GameObject.Find("Container"));
        Assert.NotNull(GameObject.Find("LPlay3"));
        // Level 3 picks "Level-3", index 2 among the names Build gives L_X.
        Assert.Equal(2, Find("L_X").GetComponent<tk2dSprite>().spriteId);
        Assert.Equal(new Vector3(0, 0, 0), Position("Level_X"));
        Assert.True(Find("zeeTruck").GetComponent<Rigidbody>().isKinematic);
        Assert.Contains("Ad: AdMob interstitial loaded", output);
        Assert.Equal(0f, Find("BgBar").GetComponent<tk2dSprite>().color.a);
        Assert.Equal(0f, Find("bar").GetComponent<tk2dClippedSprite>().ClipRect.width);
    }

    [Fact]
    public void OkSendsThePanelAwayFreesTheTruckAndStartsTheTimer() {
        Play("2_GamePlay", 2, 2, "wait 1.6", "click btnOk");
        Assert.NotNull(GameObject.Find("Container"));
        Assert.NotNull(GameObject.Find("LPlay2"));
        Assert.False(Find("zeeTruck").GetComponent<Rigidbody>().isKinematic);
        // The click's own frame may already take 0.02 s off the 140 s.
        Assert.InRange(Timer().LevelTime, 139.9f, 140f);
        Assert.Equal(0f, Alpha("Gas"));
        Run("wait 2.5");
        Assert.Equal(10f, Position("Level_X").y);
        Assert.Equal(1f, Alpha("Gas"));
        Assert.Equal(1f, Alpha("Steering Wheel"));
        Assert.Equal(1.7f, Position("TimerBg").y, 4);
        // After 125 more frames: 140 - 0.02 - 2.5 = 137.48 s left.
        Assert.InRange(Timer().LevelTime, 137.4f, 137.6f);
    }

    [Fact]
    public void TimeOverHoldsTheTruckAndStopsTheGame() {
        Play("2_GamePlay", 4, 4, "click btnOk", "wait 67");
        Assert.True(Find("zeeTruck").GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(0f, Alpha("Brake"));
        Assert.True(AudioListener.pause);
        Assert.Equal(new Vector3(0, 0, 0), Position("TimeOver"));
        // The next test's Play puts timeScale back to 1.
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void TimeOverDoesNotComeOnceTheLevelIsWon() {
        Play("2_GamePlay", 4, 4, "click btnOk");
        Deliver("enter");
        Run("wait 67");
        // Still at (10, 10, 0), where Make puts every object, so the panel never moved.
        Assert.Equal(new Vector3(10, 10, 0), Position("TimeOver"));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(AudioListener.pause);
    }

    [Fact]
    public void PauseStopsTheGameAndResumeStartsIt() {
        Play("2_GamePlay", 1, 1, "click btnOk", "wait 2", "click btnPause", "wait 2");
        Assert.Equal(0f, Alpha("Gas"));
        Assert.True(AudioListener.pause);
        Assert.InRange(Position("PauseMenu").y, -0.5f, 0.5f);
        // At timeScale 0 each Frame gets deltaTime 0, so Time.time stands still while wait still
        // runs its frames.
        Assert.Equal(0f, Time.timeScale);
        Run("click btnResume", "wait 1.5");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(AudioListener.pause);
        Assert.Equal(1f, Alpha("Gas"));
        Assert.Equal(10f, Position("PauseMenu").y);
        Assert.Equal(10f, Position("GameOver").y);
        Run("click btnPause", "wait 0.5", "click btnResume", "wait 1");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void WhilePausedTheTimerDoesNotCount() {
        Play("2_GamePlay", 1, 1, "click btnOk", "click btnPause", "wait 1.5");
        float left = Timer().LevelTime;
        Run("wait 3");
        // Compared exactly: across 150 frames nothing may be taken off.
        Assert.Equal(left, Timer().LevelTime);
    }

    [Fact]
    public void NextLevelReplayAndMenuOpenTheirScenesWithTheirAds() {
        StringWriter output = Play("2_GamePlay", 2, 1, "click btnNextLevel", "wait 0.1");
        Assert.Equal(2, PlayerPrefs.GetInt("levelConditions"));
        Assert.NotNull(GameObject.Find("LPlay2"));
        Run("click btnPause", "wait 2", "click btnReplay", "wait 0.1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(new Vector3(10, 10, 0), Position("PauseMenu"));
        Assert.NotNull(GameObject.Find("LPlay2"));
        Run("click btnMenu", "wait 0.1");
        Assert.Equal(0, Application.loadedLevel);
        Assert.Contains("Ad: Chartboost", output.ToString());
        Assert.Contains("Ad: Unity Ads", output.ToString());
        // The trailing newline keeps the loaded line, which starts the same way, from satisfying
        // this check.
        Assert.Contains("Ad: AdMob interstitial\n", output.ToString());
    }

    [Fact]
    public void BackFromTheGameplayReturnsToTheLevelSelect() {
        Play("2_GamePlay", 1, 1, "key Escape", "wait 0.1");
        Assert.Equal(1, Application.loadedLevel);
    }

    // Delivery

    [Fact]
    public void EachCornerInFillsAQuarterOfTheBarAndShowsIt() {
        Play("2_GamePlay", 1, 1, "click btnOk", "enter Col2 DeliveryPoint", "enter Col3 DeliveryPoint");
        Assert.Equal(1f, Find("BgBar").GetComponent<tk2dSprite>().color.a);
        // Two corners in, a quarter each: 0.25 + 0.25 = 0.5.
        Assert.Equal(0.5f, Find("bar").GetComponent<tk2dClippedSprite>().ClipRect.width);
    }

    [Fact]
    public void ACornerThatLeavesTakesItsQuarterBackAndTheBarHidesWhenNoneIsIn() {
        Play("2_GamePlay", 1, 1, "click btnOk", "enter Col2 DeliveryPoint", "enter Col3 DeliveryPoint", "exit Col2 DeliveryPoint");
        // 0.5 - 0.25 once Col2 leaves; with Col3 out too the width is 0 and the background bar
        // hides.
        Assert.Equal(0.25f, Find("bar").GetComponent<tk2dClippedSprite>().ClipRect.width);
        Assert.Equal(1f, Find("BgBar").GetComponent<tk2dSprite>().color.a);
        Run("exit Col3 DeliveryPoint");
        Assert.Equal(0f, Find("bar").GetComponent<tk2dClippedSprite>().ClipRect.width);
        Assert.Equal(0f, Find("BgBar").GetComponent<tk2dSprite>().color.a);
        Run("enter Col2 DeliveryPoint");
        Assert.Equal(0.25f, Find("bar").GetComponent<tk2dClippedSprite>().ClipRect.width);
    }

    [Fact]
    public void Level1IsPlayedFromTheMainMenuToLevelComplete() {
        // Level 0 becomes 1 at level select, each click loads its scene in its own frame, "wait 1"
        // covers the half second before level 1 opens, and completing it raises Level to 2.
        Play("0_MainMenu", 0, 0, "click btnPlay", "click btnPlay 1", "wait 1", "click btnOk", "wait 2",
            "enter Col1 DeliveryPoint", "enter Col2 DeliveryPoint", "enter Col3 DeliveryPoint", "enter Col4 DeliveryPoint", "wait 3");
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(new Vector3(0, 0, 0), Position("LevelComplete"));
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
    }

    [Fact]
    public void ReplayingALevelBelowTheHighestUnlocksNothingMore() {
        Play("2_GamePlay", 3, 1, "wait 1.6", "click btnOk", "wait 2");
        Deliver("enter");
        Run("wait 3");
        Assert.True(Find("zeeTruck").GetComponent<Rigidbody>().isKinematic);
        Assert.True(GameManager.Instance.win);
        Assert.Equal(0f, Find("bar").GetComponent<tk2dClippedSprite>().color.a);
        Assert.Equal(0f, Alpha("Gas"));
        Assert.Equal(new Vector3(0, 0, 0), Position("LevelComplete"));
        // Level stays 3, because the level played, 1, is below the highest unlocked.
        Assert.Equal(3, PlayerPrefs.GetInt("Level"));
    }

    [Fact]
    public void Level8LoadsTheContainerAtTheFirstDeliveryAndWinsAtTheSecond() {
        Play("2_GamePlay", 8, 8, "click btnOk");
        Deliver("enter");
        Run("wait 0.1");
        Deliver("exit");
        Run("wait 3");
        Assert.Equal(new Vector3(10, 10, 0), Position("Loading"));
        Assert.True(GameObject.Find("Container").activeSelf);
        Assert.Equal(new Vector3(305.2f, -2.65f, -125.2f), Position("DeliveryPoint"));
        Assert.False(Find("zeeTruck").GetComponent<Rigidbody>().isKinematic);
        Assert.InRange(Timer().LevelTime, 96f, 98f);
        Assert.Equal(new Vector3(10, 10, 0), Position("Win"));
        // The corners must leave and enter again for the second delivery, after which Win comes to
        // (0, 0, 0).
        Deliver("exit");
        Deliver("enter");
        Run("wait 3");
        Assert.Equal(new Vector3(0, 0, 0), Position("Win"));
    }

    [Fact]
    public void TheArrowPointsAtTheDeliveryPoint() {
        Play("2_GamePlay", 1, 1, "wait 0.1");
        Assert.Equal(139.78f, Find("Arrow").eulerAngles.y, 2);
        // Set straight along z from Make's start point (10, 10, 0), so an arrow still there sees
        // no x or y difference and both Atan2 calls in LookAt give 0.
        Find("DeliveryPoint").localPosition = new Vector3(10, 10, 50);
        Run("wait 0.1");
        Assert.Equal(new Vector3(0, 0, 0), Find("Arrow").eulerAngles);
    }
}
