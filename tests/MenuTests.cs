/*
 * Defines Play, the harness all three test classes share, and the main menu tests. Start writes
 * the saved values to a temporary prefs file, opens it and resets static game state. It then
 * captures console output and hands control to Host.Begin. Run feeds command lines to Host.Run,
 * Shown and Get look up active objects by name, and Printed counts captured lines. The menu tests
 * cover saved state at start, panel navigation, garage browsing and buying, car choice
 * persistence, sound, level unlocking, store links and the turning garage car.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's scene and prefs are process-wide, as in Unity.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host does and runs its commands, keeping what the game prints.</summary>
static class Play {
    /// <summary>
    /// Path of the current prefs file, kept so Start(null) can reopen the file the game last saved
    /// to.
    /// </summary>
    static string file;
    public static StringWriter Output;

    /// <summary>prefs: saved values as "key=value" words; null starts again on the same file.</summary>
    public static void Start(string prefs = "", bool demo = false) {
        // "coins=700 car=2" becomes one key=value per line in a new temporary file; null skips
        // this and reuses the previous file.
        if (prefs != null) File.WriteAllText(file = Path.GetTempFileName(), prefs.Replace(' ', '\n'));
        PlayerPrefs.Open(file);
        // These statics outlive a test, so a completed level or a pause from an earlier test would
        // otherwise carry over. Prefs are opened before Host.Begin so the game reads them at
        // start.
        gamemanager.islevelcomplete = false;
        Time.timeScale = 1;
        // A fresh writer per Start means Printed counts only output since the latest start.
        Console.SetOut(Output = new StringWriter());
        Host.Begin(demo);
    }

    public static void Run(params string[] lines) {
        foreach (string line in lines) Host.Run(line);
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so this reports whether a named object is
    /// currently visible.
    /// </summary>
    public static bool Shown(string name) => GameObject.Find(name) != null;
    /// <summary>
    /// A missing or inactive object makes Find return null, and the GetComponent call then throws
    /// NullReferenceException.
    /// </summary>
    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    /// <summary>
    /// Matches by substring, so "ad: interstitial" counts every line containing it.
    /// </summary>
    public static int Printed(string text) => Output.ToString().Split('\n').Count(l => l.Contains(text));
}

public class MenuTests {
    [Fact]
    public void StartShowsTheSavedStateWithSoundOnAndTheBanner() {
        Play.Start("coins=700 car=2 car2=1 level=2");
        Assert.Equal("700", Play.Get<Text>("coins").text);
        Assert.True(Play.Shown("car2") && !Play.Shown("privacyPanel"));
        // car0 is owned at start even though the prefs never set it.
        Assert.Equal(1, PlayerPrefs.GetInt("car0"));
        Assert.Equal(2, MainMenu.currentCar);
        Play.Run("press play");
        // An owned car in the garage shows its details, price and play button, and no buy button.
        Assert.True(Play.Shown("details2") && Play.Shown("details2 2") && Play.Shown("price2"));
        Assert.True(Play.Shown("prev") && Play.Shown("next") && Play.Shown("playingarage") && !Play.Shown("buy"));
        Assert.Equal("sound on", Play.Get<Image>("sound").sprite.name);
        Assert.False(AudioListener.pause);
        Play.Run("press playingarage");
        Assert.True(Play.Get<Button>("Level 3").interactable);
        Assert.False(Play.Get<Button>("Level 4").interactable);
        // One banner print confirms the banner was requested at the top.
        Assert.Equal(1, Play.Printed("banner at top"));
    }

    [Fact]
    public void PanelsStepBackAndMoveTheCamera() {
        Play.Start();
        Play.Run("press privacy");
        Assert.True(Play.Shown("privacyPanel"));
        Play.Run("press PrivacyBack", "press play");
        Assert.False(Play.Shown("privacyPanel"));
        Assert.True(Play.Shown("CarSelectioPanel"));
        Assert.Equal(1, Play.Printed("ad: interstitial"));
        Play.Run("press playingarage");
        // The level selection moves the camera to x = -20, and Escape returns it to the car
        // selection at x = 3.5.
        Assert.Equal(-20, Camera.main.transform.position.x);
        Play.Run("key Escape");
        Assert.True(Play.Shown("CarSelectioPanel"));
        Assert.Equal(3.5f, Camera.main.transform.position.x);
        // Escape on the main menu opens the quit panel instead of quitting, and its quit button
        // sets PlayerLoop.quit.
        Play.Run("press back", "key Escape");
        Assert.True(Play.Shown("QuitPanel") && !Play.Shown("MainMenuPanel"));
        Play.Run("press back", "key Escape", "press quit");
        Assert.True(PlayerLoop.quit);
    }

    [Fact]
    public void BrowsingClampsAtBothEndsAndShowsOneCar() {
        Play.Start("car3=1");
        // Three presses reach car3, which car3=1 makes owned. Three more reach car6, where next is
        // hidden, so pressing it makes Run throw.
        Play.Run("press play", "press next", "press next", "press next");
        Assert.True(Play.Shown("playingarage") && !Play.Shown("buy"));
        Play.Run("press next", "press next", "press next");
        Assert.False(Play.Shown("next"));
        Assert.Throws<Exception>(() => Play.Run("press next"));
        Assert.True(Play.Shown("car6") && Play.Shown("details6") && Play.Shown("details2 6") && Play.Shown("price6"));
        Assert.True(Play.Shown("buy") && !Play.Shown("playingarage"));
        // Exactly one of car0 to car6 has its model or price shown at a time.
        Assert.Single(Enumerable.Range(0, 7), i => Play.Shown("car" + i) || Play.Shown("price" + i));
        Play.Run("press prev");
        Assert.Single(Enumerable.Range(0, 7), i => Play.Shown("car" + i) || Play.Shown("price" + i));
        // Five presses from car5 reach car0, where prev is hidden and next remains.
        Play.Run("press prev", "press prev", "press prev", "press prev", "press prev");
        Assert.True(Play.Shown("car0") && !Play.Shown("car1") && !Play.Shown("prev") && Play.Shown("next"));
    }

    [Fact]
    public void BuyingTakesThePriceOrShowsNoCoins() {
        Play.Start("coins=1500");
        // car1 costs 1000, so 1500 leaves 500. car2 costs more than 500, so the no-coins panel
        // opens with navigation hidden and car2 stays unbought.
        Play.Run("press play", "press next", "press buy");
        Assert.Equal(500, PlayerPrefs.GetInt("coins"));
        Assert.Equal("500", Play.Get<Text>("coins").text);
        Assert.Equal(1, PlayerPrefs.GetInt("car1"));
        Assert.True(Play.Shown("playingarage") && !Play.Shown("buy"));
        Play.Run("press next", "press buy");
        Assert.True(Play.Shown("nocoins"));
        Assert.False(Play.Shown("prev") || Play.Shown("next") || Play.Shown("playingarage"));
        Assert.Equal(0, PlayerPrefs.GetInt("car2"));
        Play.Run("press quitcoin");
        Assert.True(!Play.Shown("nocoins") && Play.Shown("prev") && Play.Shown("next"));
    }

    [Fact]
    public void LeavingTheGarageStepsBackToAnOwnedCar() {
        Play.Start("car2=1");
        // car3 is not owned, so Escape falls back to the last owned car, car2, and the garage then
        // reopens on it.
        Play.Run("press play", "press next", "press next", "press next", "key Escape");
        Assert.True(Play.Shown("MainMenuPanel") && Play.Shown("car2") && !Play.Shown("car3"));
        Play.Run("press play");
        Assert.True(Play.Shown("playingarage") && Play.Shown("price2"));
    }

    [Fact]
    public void ChosenCarIsSavedAndShownOnTheNextStart() {
        Play.Start("car1=1");
        // Choosing an owned car saves it; both play and playingarage print an interstitial.
        // Start(null) keeps the saved file, so car1 shows after the restart.
        Play.Run("press play", "press next", "press playingarage");
        Assert.True(Play.Shown("LevelSelectionPanel"));
        Assert.Equal(2, Play.Printed("ad: interstitial"));
        Play.Start(null);
        Play.Run("press play");
        Assert.True(Play.Shown("car1") && Play.Shown("details1") && !Play.Shown("car0"));
    }

    [Fact]
    public void SoundToggleFlipsBothButtonsAndTheListener() {
        Play.Start();
        // The garage sound button follows the same state as the menu one, and both flip together
        // with AudioListener.pause.
        Play.Run("press sound");
        Assert.True(AudioListener.pause);
        Assert.Equal("sound off", Play.Get<Image>("sound").sprite.name);
        Play.Run("press play");
        Assert.Equal("sound off", Play.Get<Image>("sound").sprite.name);
        Play.Run("press sound");
        Assert.False(AudioListener.pause);
        Assert.Equal("sound on", Play.Get<Image>("sound").sprite.name);
    }

    [Fact]
    public void UnlockedLevelLoadsTheLevelSceneAndLockedOneDoesNothing() {
        Play.Start("level=1");
        Play.Run("press play", "press playingarage");
        // level=1 leaves Level 3 locked, so pressing it throws and scene 0 stays loaded. Level 2
        // loads scene 1 and adds the third interstitial.
        Assert.Throws<Exception>(() => Play.Run("press Level 3"));
        Assert.Equal(0, Application.loadedLevel);
        Play.Run("press Level 2");
        Assert.Equal(2, MainMenu.currentlevel);
        Assert.Equal(3, Play.Printed("ad: interstitial"));
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void StoreLinksAreOpened() {
        Play.Start();
        Play.Run("press more", "press rateus", "press removeads", "press play", "press playingarage", "press unlocklvl");
        // Four buttons each print one open-URL line, and only one of them matches the longer
        // prefix.
        Assert.Equal(4, Play.Printed("open URL: "));
        Assert.Equal(1, Play.Printed("open URL: https://play.google.com/store/apps/developer"));
    }

    [Fact]
    public void GarageCarTurnsWhileRotationIsSet() {
        Play.Start();
        // These bounds are on the rotation quaternion's y component, not degrees. car1 turns the
        // opposite way to car0, and clearing isRotation holds it still.
        Play.Run("wait 1");
        Assert.InRange(Play.Get<Transform>("car0").rotation.y, 0.08f, 0.09f);
        Play.Run("press play", "press next", "wait 1");
        Assert.InRange(Play.Get<Transform>("car1").rotation.y, -0.09f, -0.08f);
        Play.Get<CarRotation>("car1").isRotation = false;
        Play.Run("wait 1");
        Assert.InRange(Play.Get<Transform>("car1").rotation.y, -0.09f, -0.08f);
    }
}
