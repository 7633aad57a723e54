/*
 * Plays the game end to end through Host.Do, as a player's typed actions would, and checks the
 * result in scene objects, PlayerPrefs, Time, Application.loadedLevel and the text written to the
 * console. The constructor gives each test a fresh engine already at the main menu, and Console
 * output goes to a StringWriter, so the stubs' audio and ad lines can be asserted on. StartMission
 * walks through the menu, the loading screen and the first game frame, after which Get and
 * Controller look objects up by name. Timing checks count frames of 0.1 s and leave a margin where
 * a float countdown could land on either side of a frame.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the example host, from a clean engine at the main menu.
/// </summary>
public class GameTests {

    /// <summary>
    /// xUnit builds a new instance for each test, so each test captures into its own writer.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// Reset comes first, so objects, prefs, coroutines and any pending load from the previous test
    /// are gone before Host.Start builds level 0; the redirect comes before Start, so its "level 0"
    /// line is captured too.
    /// </summary>
    public GameTests() {
        Engine.Reset();
        Console.SetOut(output);
        Host.Start();
    }

    // plays the actions and gives all that was written so far
    string Play(params string[] actions) {
        // The returned text is cumulative from the test's start, so a Contains check can match
        // output from an earlier Play in the same test.
        foreach (var action in actions) Host.Do(action);
        return output.ToString();
    }

    // the menu's choices, then the loading screen and the game's first frame
    void StartMission(int mission, int mode, int car = 0, int timeOfDay = 1, int controls = 1) {
        // The first 0.1 s lets the menu's scripts wake and start, which sets the first-launch
        // prefs. "run 0.2" is two frames: in the first, the loading screen asks for level 2, which
        // loads at that frame's end; the second runs the game's Start and first Update.
        Play("run 0.1", "pref MissionSelected " + mission, "pref modeSelected " + mode, "pref carSelected " + car,
            "pref timeOfDay " + timeOfDay, "pref ControlsSelected " + controls, "load 1", "run 0.2");
    }

    /// <summary>
    /// Throws NullReferenceException when no active object has that name.
    /// </summary>
    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>
    /// Read anew on each use, so it follows whichever car GameLogic currently holds.
    /// </summary>
    static RCCCarControllerV2 Controller => Get<GameLogic>("ScriptManager").currentCar.GetComponent<RCCCarControllerV2>();

    [Fact]
    public void FirstStartLocksMissionsAndSetsTimesOnce() {
        Play("run 0.1");
        var menu = GameObject.Find("SoundManager");
        Assert.Equal(0, PlayerPrefs.GetInt("mission1Locked"));
        for (int mission = 2; mission <= 10; mission++) Assert.Equal(1, PlayerPrefs.GetInt("mission" + mission + "Locked"));
        Assert.Equal(300f, PlayerPrefs.GetFloat("Level1Time"));
        Assert.Equal(1200f, PlayerPrefs.GetFloat("Level10Time"));

        // A value changed by the player survives a trip through loading and back to the menu.
        // Build(0) makes a fresh SoundManager on each menu load, yet after a frame only the
        // original, kept root may be left.
        Play("pref Level1Time 5.0", "load 1", "load 0", "run 0.1");
        Assert.Equal(5f, PlayerPrefs.GetFloat("Level1Time"));
        Assert.Same(menu, Assert.Single(Engine.roots, root => root.name == "SoundManager").gameObject);
    }

    [Fact]
    public void CashGoesUpAndDownWithItsClip() {
        var log = Play("click SoundManager addBucks 100", "click SoundManager removeBucks 30");
        Assert.Equal(70, PlayerPrefs.GetInt("CurrentCash"));
        Assert.Contains("SoundManager plays bucksAdded", log);
        Assert.Contains("SoundManager plays bucksSpent", log);
        // The cash sounds each play once, and the default clip stays click.
        Assert.Equal("click", Get<SoundManager>("SoundManager").soundToPlay.name);
    }

    [Fact]
    public void ButtonsPlayTheClick() {
        // No frame is needed: LoadPendingLevel has already woken the new level's scripts, and
        // SendMessage calls the method directly.
        Assert.Contains("SoundManager plays click", Play("load 4", "click LevelFailed moreAppsClicked"));
    }

    [Fact]
    public void LoadingOpensTheGameWithTimeRunning() {
        // Starting with time stopped shows that the loading screen puts timeScale back to 1; one
        // frame is enough to reach level 2.
        Time.timeScale = 0;
        Play("load 1", "run 0.1");
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void SetUpShowsTheChosenMissionCarCameraAndControls() {
        StartMission(3, 2, car: 1, controls: 3);
        var car = GameObject.Find("Car_1");
        // Only the chosen level and car are active, so Find, which skips inactive objects, gives
        // null for the others.
        Assert.NotNull(GameObject.Find("Level_3"));
        Assert.Null(GameObject.Find("Level_1"));
        Assert.Null(GameObject.Find("Car_0"));
        Assert.Equal("450 sec.", Get<Text>("Timer").text);
        Assert.Equal(new Vector3(31, 0, 0), car.transform.position);
        Assert.Equal(180f, car.transform.localEulerAngles.y);
        // The camera pivot is reparented under the chosen car's Anchor.
        Assert.Same(GameObject.Find("Anchor").transform, GameObject.Find("CameraPivot").transform.parent);
        Assert.Same(car.transform, Camera.main.GetComponent<RCCCarCamera>().playerCar);
        Assert.Equal("DaySkybox", RenderSettings.skybox.name);
        Assert.Equal(1f, Get<Light>("Directional Light").intensity);
        // A daytime mission leaves the headlights inactive.
        Assert.Null(GameObject.Find("Headlight"));
        Assert.True(Controller.useAccelerometerForSteer);
        Assert.False(Controller.steeringWheelControl);
        Assert.Equal("Checkpoint", Get<LookAtTargetController>("Arrow").Target.name);
    }

    [Fact]
    public void NightAndTheOtherControls() {
        // Night means sky index 1, a light of 0.4, ambient 0.1 and active headlights; controls 2
        // turns both steering modes off.
        StartMission(1, 3, timeOfDay: 2, controls: 2);
        Assert.Equal("NightSkybox", RenderSettings.skybox.name);
        Assert.Equal(0.4f, Get<Light>("Directional Light").intensity);
        Assert.Equal(0.1f, RenderSettings.ambientIntensity);
        Assert.NotNull(GameObject.Find("Headlight"));
        Assert.False(Controller.steeringWheelControl || Controller.useAccelerometerForSteer);

        // load 2 skips the loading screen and rebuilds the game, which reads the changed
        // ControlsSelected again.
        Play("pref ControlsSelected 1", "load 2", "run 0.1");
        Assert.True(Controller.steeringWheelControl);
        Assert.False(Controller.useAccelerometerForSteer);
    }

    [Fact]
    public void FreeDriveHasNoTimerLevelObjectsArrowOrDamage() {
        StartMission(5, 1);
        Assert.Null(GameObject.Find("TimerPanel"));
        Assert.Null(GameObject.Find("HealthBar"));
        Assert.Null(GameObject.Find("Level_1"));
        Assert.Null(GameObject.Find("Arrow"));
        Assert.Equal(new Vector3(11, 0, 0), GameObject.Find("Car_0").transform.position);
        var logic = Get<GameLogic>("ScriptManager");
        Assert.Equal(300f, logic.timeRemaining);

        // Level objects stay inactive, so Find misses ChamferBox01 and Host makes a plain object
        // of that name; neither hit costs time or health, and five seconds later the game is still
        // on level 2.
        Play("hit Wall", "hit ChamferBox01", "run 5");
        Assert.Equal(300f, logic.timeRemaining);
        Assert.Equal(1f, Controller.GetComponent<CollisionChecker>().healthSlider.value);
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void CountdownRunsToZeroThenFails() {
        StartMission(1, 3);
        // 100 frames take 10 s off 300. timeSpentInGame also counts the game's first frame from
        // StartMission, giving 0.1 + 10 = 10.1, but not the loading frame.
        Play("run 10");
        Assert.Equal("290 sec.", Get<Text>("Timer").text);
        Assert.Equal(10.1f, PlayerPrefs.GetFloat("timeSpentInGame"), 2);

        // With 2.5 s left, one more second leaves 1.5 and the car still drives; two more seconds
        // reach zero, the timer shows 0 and the engine is killed.
        Get<GameLogic>("ScriptManager").timeRemaining = 2.5f;
        Controller.engineRPM = 1000;
        Play("run 1");
        Assert.True(Controller.enabled);
        Play("run 2");
        Assert.Equal("0 sec.", Get<Text>("Timer").text);
        Assert.False(Controller.enabled);
        Assert.Equal(0, Controller.engineRPM);
        // The failure screen comes only after further frames, here 31 of them.
        Play("run 3.1");
        Assert.Equal(4, Application.loadedLevel);
    }

    [Fact]
    public void CheckpointsMoveTheArrowToTheNextTarget() {
        StartMission(1, 2);
        var arrow = Get<LookAtTargetController>("Arrow");
        var first = arrow.Target;
        // Find returns the first active Checkpoint in tree order; entering it deactivates it, so
        // the next Find and the arrow move on to the second one, then to ChamferBox01.
        Play("enter Checkpoint", "run 0.1");
        Assert.False(first.gameObject.activeSelf);
        Assert.Equal("Checkpoint", arrow.Target.name);
        Assert.NotSame(first, arrow.Target);
        Play("enter Checkpoint", "run 0.1");
        Assert.Equal("ChamferBox01", arrow.Target.name);
    }

    [Fact]
    public void ArrowFacesItsTarget() {
        StartMission(1, 2);
        var arrow = GameObject.Find("Arrow").transform;
        var toTarget = arrow.GetComponent<LookAtTargetController>().Target.position - arrow.position;
        // The expected yaw is atan2 of the x and z offsets, in degrees, compared to three
        // decimals.
        Assert.Equal(Math.Atan2(toTarget.x, toTarget.z) * 180 / Math.PI, arrow.localEulerAngles.y, 3);
    }

    [Theory]
    [InlineData("hit")]
    [InlineData("enter")]
    public void FinishStopsTheCarAndCompletes(string action) {
        StartMission(1, 3);
        Controller.motorInput = 1;
        // The ending, by collision or by trigger, zeroes the motor; 29 frames are not yet enough
        // and two more are, so the completed screen (level 3) loads after about three seconds.
        Play(action + " ChamferBox01", "run 2.9");
        Assert.Equal(0, Controller.motorInput);
        Assert.Equal(2, Application.loadedLevel);
        Play("run 0.2");
        Assert.Equal(3, Application.loadedLevel);
    }

    [Fact]
    public void HitsCostHealthUntilTheCarIsWrecked() {
        StartMission(1, 3);
        var health = Get<Slider>("HealthBar");
        Controller.motorInput = 1;
        Play("hit Wall");
        // Each hit takes 0.05: 1 falls to 0.95 and the car keeps driving; after 20 hits the
        // slider, clamped to its minimum, reads 0 and the motor stops.
        Assert.Equal(0.95f, health.value, 3);
        Assert.Equal(1, Controller.motorInput);
        for (int hit = 1; hit < 20; hit++) Play("hit Wall");
        Assert.Equal(0, health.value);
        Assert.Equal(0, Controller.motorInput);
        Play("run 3.1");
        Assert.Equal(4, Application.loadedLevel);
    }

    [Fact]
    public void PauseFreezesTheGameAndResumeUndoesIt() {
        StartMission(1, 3);
        // Escape counts only in the frame that follows the key action. Pausing stops the car,
        // shows PausePanel, sets timeScale to 0 and asks for an interstitial and a video ad; with
        // timeScale 0 every frame's deltaTime is 0, so five seconds of frames leave the timer
        // unchanged.
        var log = Play("key Escape", "run 0.1");
        var timer = Get<Text>("Timer").text;
        Assert.False(Controller.enabled);
        Assert.NotNull(GameObject.Find("PausePanel"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("ad: interstitial", log);
        Assert.Contains("ad: video", log);
        Play("run 5");
        Assert.Equal(timer, Get<Text>("Timer").text);

        Play("click GameUI resumeClicked");
        Assert.True(Controller.enabled);
        Assert.Null(GameObject.Find("PausePanel"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void PauseStallsTheEndDelay() {
        StartMission(1, 3);
        // During the pause each frame's deltaTime is 0, so the end's coroutine wait does not
        // shrink; after resuming, 3.1 s are enough.
        Play("hit ChamferBox01", "click GameUI pauseClicked", "run 5");
        Assert.Equal(2, Application.loadedLevel);
        Play("click GameUI resumeClicked", "run 3.1");
        Assert.Equal(3, Application.loadedLevel);
    }

    [Theory]
    [InlineData(0, 6.15f, 3.24f)]
    [InlineData(2, 4.88f, 2.73f)]
    public void CameraButtonSwitchesToTheTopViewAndBack(int car, float distance, float height) {
        StartMission(1, 3, car);
        var follow = Camera.main.GetComponent<RCCCarCamera>();
        var swipe = Get<touchControl>("CameraPivot");
        Assert.Equal((distance, height), (follow.distance, follow.height));
        Play("click GameUI cameraClicked");
        Assert.Equal((2.2f, 8.76f), (follow.distance, follow.height));
        Assert.False(swipe.enabled);
        Play("click GameUI cameraClicked");
        Assert.Equal((distance, height), (follow.distance, follow.height));
        Assert.True(swipe.enabled);
    }

    [Fact]
    public void GameButtonsReplayGoToTheMenuAndShowMoreApps() {
        StartMission(1, 3);
        var music = Get<AudioSource>("MusicManager");
        Assert.False(music.enabled);
        // Music is off during play; replay from the pause turns it on, restarts time and goes to
        // the loading screen (level 1).
        Play("click GameUI pauseClicked", "click GameUI replayClicked", "run 0.1");
        Assert.True(music.enabled);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1, Application.loadedLevel);

        // run 0.2 goes from loading back into the game before the menu path is tried.
        var log = Play("run 0.2", "click GameUI pauseClicked", "click GameUI moreAppsClicked", "click GameUI mainMenuClicked", "run 0.1");
        Assert.True(music.enabled);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, Application.loadedLevel);
        Assert.Contains("ad: more apps", log);
        Assert.Contains("ad: cross promotion icon", log);
    }

    [Fact]
    public void CompletedMissionUnlocksAndLoadsTheNext() {
        // Completing mission 3 unlocks mission 4, selects it, asks for a video ad and goes to
        // loading.
        var log = Play("pref MissionSelected 3", "load 3", "run 0.1", "click LevelCompleted nextMissionClicked", "run 0.1");
        Assert.Equal(0, PlayerPrefs.GetInt("mission4Locked"));
        Assert.Equal(4, PlayerPrefs.GetInt("MissionSelected"));
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(Get<AudioSource>("MusicManager").enabled);
        Assert.Contains("ad: video", log);
    }

    [Fact]
    public void NextMissionNeverPassesTen() {
        // The selection stays at 10 when mission 10 is completed.
        Play("pref MissionSelected 10", "load 3", "run 0.1", "click LevelCompleted nextMissionClicked");
        Assert.Equal(10, PlayerPrefs.GetInt("MissionSelected"));
    }

    [Fact]
    public void FailedMissionKeepsProgressAndOffersReplayAndMenu() {
        // The leading run 0.1 lets the menu lock missions 2 to 10, so mission4Locked reading 1
        // afterwards shows that failure unlocks nothing.
        var log = Play("run 0.1", "pref MissionSelected 3", "load 4", "run 0.1", "click LevelFailed replayClicked", "run 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("mission4Locked"));
        Assert.True(Get<AudioSource>("MusicManager").enabled);
        Assert.Contains("ad: video", log);
        Assert.Equal(1, Application.loadedLevel);

        log = Play("load 4", "click LevelFailed mainMenuClicked", "run 0.1");
        Assert.Equal(0, Application.loadedLevel);
        Assert.Contains("ad: cross promotion icon", log);
    }

    [Fact]
    public void SwipeInTheMiddleTurnsOffTheFollowCameraThenTiltsAndTurns() {
        StartMission(1, 3);
        var pivot = GameObject.Find("CameraPivot").transform;
        // Screen.width is 800, so x 400 is its middle. A swipe at x 100 only turns the follow
        // camera off and leaves the pivot unturned; 100 pixels up at x 400 for 0.5 s tilts x to
        // 355, which is -5 wrapped into [0, 360), and 100 pixels sideways then turns y to 5.
        Play("touch 100 300 Began", "run 0.1", "touch 100 400 Moved", "run 0.5");
        Assert.False(Camera.main.GetComponent<RCCCarCamera>().enabled);
        Assert.Equal(new Vector3(0, 0, 0), pivot.localEulerAngles);

        Play("touch 400 300 Began", "run 0.1", "touch 400 400 Moved", "run 0.5");
        Assert.Equal(355f, pivot.localEulerAngles.x);
        Play("touch 500 300 Moved", "run 0.5");
        Assert.Equal(new Vector3(355, 5, 0), pivot.localEulerAngles);
    }

    [Fact]
    public void SwipeTiltStaysWithin345And20() {
        StartMission(1, 3);
        var pivot = GameObject.Find("CameraPivot").transform;
        // Held up for 3 s, the tilt stops at 345 (-15); held down for 5 s, it stops at 20.
        Play("touch 400 300 Began", "run 0.1", "touch 400 400 Moved", "run 3");
        Assert.Equal(345f, pivot.localEulerAngles.x);
        Play("touch 400 250 Moved", "run 5");
        Assert.Equal(20f, pivot.localEulerAngles.x);
    }

    [Fact]
    public void ResetRotationClearsTheRoll() {
        StartMission(1, 2);
        var arrow = GameObject.Find("Arrow");
        // The look-at script is turned off so that the frame's Update does not overwrite the
        // angles set next; only ResetRotation acts, clearing z.
        arrow.GetComponent<LookAtTargetController>().enabled = false;
        arrow.transform.localEulerAngles = new Vector3(10, 20, 30);
        Play("run 0.1");
        Assert.Equal(new Vector3(10, 20, 0), arrow.transform.localEulerAngles);
    }

    [Fact]
    public void WheelsTurn360DegreesASecond() {
        StartMission(1, 3);
        var wheel = GameObject.Find("Wheel_FL").transform;
        var before = wheel.localEulerAngles.x;
        // 0.5 s is five frames at 360 degrees a second, so 180 degrees, wrapped past 360 and
        // compared to two decimals.
        Play("run 0.5");
        Assert.Equal((before + 180) % 360, wheel.localEulerAngles.x, 2);
    }
}
