/*
 * Checks the parking levels end to end, entering each level through the menu as a player would.
 * The tests cover car placement, the parking bar and its payment, the complete and fail panels,
 * pause, scene navigation and camera cycling. Waits are in game seconds, and assertions bracket
 * each timer threshold, as with 3.9 against 4.1 for the four-second park.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests {
    /// <summary>Through the menu into level n, as a player gets there.</summary>
    static void Level(int n, string prefs = "level=19") {
        Play.Start(prefs);
        Play.Run("press play", "press playingarage", "press Level " + n);
    }

    static GameObject Car => GameObject.FindGameObjectWithTag("Player");
    /// <summary>
    /// The fill amount of the first child image under the park picture is the parking progress bar.
    /// </summary>
    static float Fill => gamemanager.instance.parkpic.transform.GetChild(0).GetComponent<Image>().fillAmount;

    [Fact]
    public void LevelStartsWithTheChosenCarAtItsPosition() {
        // car=3 selects the car and car3=1 marks it owned; the car must then take the pose of the
        // level's "position 5" marker.
        Level(5, "car=3 car3=1 level=4");
        Assert.Equal("car3", Car.name);
        Assert.Single(GameObject.Find("cars").GetComponentsInChildren<vehcile>());
        // Which of lvl1 and lvl2 is shown depends on the level: level 5 shows lvl1 and level 4
        // shows lvl2.
        Assert.True(Play.Shown("lvl1") && !Play.Shown("lvl2") && Play.Shown("level 5") && !Play.Shown("level 4"));
        Transform start = GameObject.Find("position 5").transform;
        Assert.Equal(start.position, Car.transform.position);
        Assert.Equal(start.rotation, Car.transform.rotation);
        Assert.Equal(1, Play.Printed("banner hidden"));
        Level(4);
        Assert.True(Play.Shown("lvl2") && !Play.Shown("lvl1"));
    }

    [Fact]
    public void ParkingFillsTheBarThenPaysAndShowsTheCompletePanel() {
        // Trace: the car turns kinematic between 3.9 and 4.1 seconds in the spot, and 100 + 500
        // gives 600 coins. The saved level rises from 2 to 3, and the complete panel appears 2.8
        // to 3.1 seconds after that, with one ad print.
        Level(3, "coins=100 level=2");
        Play.Run("enter spot");
        Assert.True(Play.Shown("parked") && !Play.Shown("empty") && Play.Shown("parkpic"));
        Play.Run("wait 3.9");
        Assert.False(Car.GetComponent<Rigidbody>().isKinematic);
        Play.Run("wait 0.2");
        Assert.True(Car.GetComponent<Rigidbody>().isKinematic);
        Assert.True(Play.Shown("stars(Clone)") && !Play.Shown("parkpic") && !Play.Shown("hud"));
        Assert.False(Car.GetComponent<AudioSource>().enabled);
        Assert.Equal(600, PlayerPrefs.GetInt("coins"));
        Assert.Equal(3, PlayerPrefs.GetInt("level"));
        Play.Run("wait 2.8");
        Assert.False(Play.Shown("Levelcomplete"));
        Play.Run("wait 0.3");
        Assert.True(Play.Shown("Levelcomplete"));
        Assert.Equal(1, Play.Printed("from the ad networks"));
        // Paid once: parking again after the panel shows pays nothing.
        Play.Run("exit spot", "enter spot", "wait 5");
        Assert.Equal(600, PlayerPrefs.GetInt("coins"));
    }

    [Fact]
    public void LeavingTheSpotEmptiesTheBar() {
        Level(1);
        Play.Run("enter spot", "wait 2", "exit spot");
        Assert.True(Play.Shown("empty") && !Play.Shown("parked") && !Play.Shown("parkpic"));
        // Leaving the spot resets the bar to zero rather than pausing it.
        Assert.Equal(0, Fill);
    }

    [Theory]
    [InlineData(20, 19)] // never above 19
    [InlineData(2, 5)]   // only rises
    public void SavedLevelKeepsItsRules(int level, int saved) {
        // With no coins saved, one park pays 0 + 500; the saved level stays put both above the cap
        // and below the saved value.
        Level(level, "level=" + saved);
        Play.Run("enter spot", "wait 4.1");
        Assert.Equal(500, PlayerPrefs.GetInt("coins"));
        Assert.Equal(saved, PlayerPrefs.GetInt("level"));
    }

    [Fact]
    public void CrashWhileMovingFailsOnceAndStopsTheBar() {
        Level(1);
        // A hit before any driving does not fail the level.
        Play.Run("hit obstacle");
        Assert.False(Play.Shown("levelfail"));
        Play.Run("enter spot", "wait 1", "drive 4", "hit obstacle");
        float fill = Fill;
        Assert.True(Play.Shown("levelfail") && !Play.Shown("hud"));
        // The obstacle's material is swapped while hit and restored within 0.6 seconds.
        Assert.Equal("collide", Play.Get<MeshRenderer>("obstacle").material.name);
        Assert.Equal(1, Play.Printed("car0 hit obstacle"));
        Assert.True(Play.Shown("HitParticle(Clone)"));
        Play.Run("wait 0.6");
        Assert.Equal("obstacle", Play.Get<MeshRenderer>("obstacle").material.name);
        Assert.True(Car.GetComponent<AudioSource>().enabled);
        // After the fail, a second hit and four more seconds add no ad print, leave the bar where
        // the crash froze it, and never make the car kinematic. The car's sound is off by then.
        Play.Run("hit obstacle", "wait 4");
        Assert.False(Car.GetComponent<AudioSource>().enabled);
        Assert.Equal(1, Play.Printed("from the ad networks"));
        Assert.Equal(fill, Fill);
        Assert.False(Car.GetComponent<Rigidbody>().isKinematic);
        // A wall without a renderer fails the level too.
        Level(1);
        Play.Run("drive 5", "hit wall");
        Assert.True(Play.Shown("levelfail"));
    }

    [Fact]
    public void PauseStopsTimeUntilResume() {
        Level(1);
        // Pause sets the time scale to zero, so five waited seconds leave the bar unchanged. After
        // Resume, 1 + 3.5 seconds passes the four-second park.
        Play.Run("enter spot", "wait 1", "press pause");
        float fill = Fill;
        Assert.True(Play.Shown("Pausepanel") && !Play.Shown("hud"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, Play.Printed("from the ad networks"));
        Play.Run("wait 5");
        Assert.Equal(fill, Fill);
        Play.Run("press Resume", "wait 3.5");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Car.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void AfterALevelNextRetryAndHomeLoadTheirScenes() {
        // Empty prefs start the coins at zero, so the menu shows exactly one payment of 500 after
        // next returns to scene 0.
        Level(1, "");
        Play.Run("enter spot", "wait 7.5", "press next");
        Assert.Equal(0, Application.loadedLevel);
        Assert.True(Play.Shown("LevelSelectionPanel") && !Play.Shown("MainMenuPanel"));
        Assert.Equal("500", Play.Get<Text>("coins").text);
        Assert.True(Play.Get<Button>("Level 2").interactable);
        // Retry reloads scene 1 on the same level with the pause panel closed.
        Play.Run("press Level 2", "press pause", "press retry");
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(Play.Shown("hud") && !Play.Shown("Pausepanel") && Play.Shown("level 2"));
        Play.Run("press pause", "press home");
        Assert.True(Play.Shown("MainMenuPanel") && !Play.Shown("LevelSelectionPanel"));
    }

    [Fact]
    public void CameraButtonCyclesTheViewsByLevelParity() {
        Level(1);
        // Positions are compared as strings because Vector3 and Quaternion ToString round their
        // components, so small float drift does not fail the check. In level 1 the presses visit
        // spots 1 and 2 and then hand back to the follow camera, while level 2 starts at spot 3.
        Play.Run("press cameraChange", "wait 2");
        Assert.Equal(GameObject.Find("camera spot 1").transform.position.ToString(), Camera.main.transform.position.ToString());
        Assert.False(Camera.main.GetComponent<RCCCarCamera>().enabled);
        Play.Run("press cameraChange", "wait 2");
        Assert.Equal(GameObject.Find("camera spot 2").transform.rotation.ToString(), Camera.main.transform.rotation.ToString());
        Play.Run("press cameraChange");
        Assert.True(Camera.main.GetComponent<RCCCarCamera>().enabled);
        Level(2);
        Play.Run("press cameraChange", "wait 2");
        Assert.Equal(GameObject.Find("camera spot 3").transform.position.ToString(), Camera.main.transform.position.ToString());
    }
}
