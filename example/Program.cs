// The example host: plays Unity's part for the game's scripts. It builds each level's objects in
// code (scenes are not written; art and audio are blank placeholders), runs frames of 0.1 s and
// passes on the player's actions, read from standard input one a line.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Host {

    /// <summary>
    /// Each run action is cut into frames of this length: "run 2.9" becomes Math.Round(29) = 29
    /// calls of Engine.Frame, each of 0.1 s.
    /// </summary>
    const float frameTime = 0.1f;
    /// <summary>
    /// Numbers are parsed in the invariant culture, so "5.0" reads as five whatever the machine's
    /// locale.
    /// </summary>
    static readonly CultureInfo invariant = CultureInfo.InvariantCulture;

    /// <summary>
    /// Feeds standard input to Do one line at a time, until ReadLine gives null at the end of
    /// input.
    /// </summary>
    public static void Main() {
        Start();
        for (string line; (line = Console.ReadLine()) != null;) {
            Do(line);
        }
    }

    // the game starts at level 0, the main menu
    public static void Start() {
        // levelBuilder must be set before the first load, because LoadPendingLevel calls it;
        // LoadLevel only records the index, and the next line carries the load out at once rather
        // than at the end of a frame.
        Engine.levelBuilder = Build;
        Application.LoadLevel(0);
        Engine.LoadPendingLevel();
    }

    public static void Do(string line) {
        // Runs of spaces give no empty words; a blank line gives none at all, which the switch
        // maps to "" and ignores.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try {
            switch (words.Length == 0 ? "" : words[0]) {
                case "": break;
                case "pref":
                    // A value with a dot is stored as a float, anything else as an int: "pref
                    // Level1Time 5.0" stores 5f and "pref MissionSelected 3" stores 3, so a float
                    // pref must be written with a decimal point.
                    if (words[2].Contains('.')) PlayerPrefs.SetFloat(words[1], float.Parse(words[2], invariant));
                    else PlayerPrefs.SetInt(words[1], int.Parse(words[2]));
                    break;
                case "load":
                    Application.LoadLevel(int.Parse(words[1]));
                    Engine.LoadPendingLevel();
                    break;
                case "run":
                    // A duration under half a frame, such as "run 0.04", rounds to 0 and runs
                    // nothing.
                    for (int frame = (int)Math.Round(float.Parse(words[1], invariant) / frameTime); frame > 0; frame--) {
                        Engine.Frame(frameTime);
                    }
                    break;
                case "hit":
                    // The argument is built only when a car exists, since ?. skips the whole call;
                    // a name with no active object gets a new plain root object, so "hit Wall"
                    // creates Wall once and later hits find that same object.
                    Car()?.SendMessage("OnCollisionEnter", new Collision(GameObject.Find(words[1]) ?? new GameObject(words[1])));
                    break;
                case "enter":
                    // The target must be active and carry a Collider; the Collider itself, not its
                    // object, goes to OnTriggerEnter.
                    var trigger = Named(words[1])?.GetComponent<Collider>();
                    if (trigger) Car()?.SendMessage("OnTriggerEnter", trigger);
                    break;
                case "touch":
                    // Holds at most one touch, which stays in Input.touches across frames until
                    // the next touch action; "touch" alone clears it. A phase not in TouchPhase
                    // makes Enum.Parse throw ArgumentException, which the catch below reports.
                    Input.touches = words.Length == 1 ? new Touch[0] : new[] { new Touch {
                        position = new Vector2(float.Parse(words[1], invariant), float.Parse(words[2], invariant)),
                        phase = Enum.Parse<TouchPhase>(words[3]) } };
                    break;
                case "key":
                    // The key is down only during the next frame, since Engine.Frame clears
                    // keysDown at the end of each frame.
                    Input.keysDown.Add(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "click":
                    // The optional fourth word goes to the method as an int argument, as in "click
                    // SoundManager addBucks 100"; without it the method gets null.
                    Named(words[1])?.SendMessage(words[2], words.Length > 3 ? int.Parse(words[3]) : null);
                    break;
                case "show":
                    var shown = Named(words[1]);
                    if (shown) Show(shown);
                    break;
                case "prefs":
                    // Listed in key order, since PlayerPrefs.stored is a SortedDictionary.
                    foreach (var pref in PlayerPrefs.stored) Console.WriteLine(pref.Key + " = " + Text(pref.Value));
                    break;
                default:
                    Console.WriteLine("unknown action: " + line);
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
            Console.WriteLine("not understood: " + line);
        }
    }

    static GameObject Named(string name) {
        var found = GameObject.Find(name);
        // GameObject.Find sees only objects active in the hierarchy, so an inactive object is
        // reported as missing here.
        if (!found) Console.WriteLine("no active object " + name);
        return found;
    }

    static GameObject Car() {
        // ScriptManager exists only while level 2 is loaded; in other levels Find gives null and
        // ?. carries it through.
        var car = GameObject.Find("ScriptManager")?.GetComponent<GameLogic>().currentCar;
        if (!car) Console.WriteLine("no car: the game is not loaded");
        return car;
    }

    static void Show(GameObject shown) {
        Console.WriteLine(shown.name + " active=" + shown.activeInHierarchy);
        foreach (var component in shown.GetComponents<Component>()) {
            var type = component.GetType();
            // Public fields, inherited ones included, then only the public instance properties
            // declared on the component's own type, which leaves out the inherited gameObject,
            // transform and name; Behaviours get enabled put first.
            var values = type.GetFields().Select(f => f.Name + "=" + Text(f.GetValue(component)))
                .Concat(type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .Select(p => p.Name + "=" + Text(p.GetValue(component))));
            if (component is Behaviour behaviour) values = values.Prepend("enabled=" + behaviour.enabled);
            Console.WriteLine("  " + type.Name + " " + string.Join(" ", values));
        }
    }

    /// <summary>
    /// The string case must come before IEnumerable, which a string also is; Unity objects print by
    /// name, collections in brackets with each item printed the same way, and other values in the
    /// invariant culture.
    /// </summary>
    static string Text(object value) => value switch {
        null => "null",
        UnityEngine.Object o => o.name,
        string s => s,
        IEnumerable items => "[" + string.Join(", ", items.Cast<object>().Select(Text)) + "]",
        _ => Convert.ToString(value, invariant)
    };

    static GameObject Make(string name, GameObject parent = null, bool active = true) {
        var made = new GameObject(name);
        // Setting transform.parent moves the new object out of Engine.roots into the parent's
        // children; a child of an inactive parent is inactive in the hierarchy whatever its own
        // flag.
        if (parent) made.transform.parent = parent.transform;
        made.SetActive(active);
        return made;
    }

    /// <summary>
    /// Levels other than 0 to 4 print their number and build nothing.
    /// </summary>
    static void Build(int level) {
        Console.WriteLine("level " + level);
        if (level == 0) BuildMenu();
        else if (level == 1) Make("Loading").AddComponent<Loading>();
        else if (level == 2) BuildGame();
        else if (level == 3) Make("LevelCompleted").AddComponent<LevelCompleted>();
        else if (level == 4) Make("LevelFailed").AddComponent<LevelFailed>();
    }

    // the sound, music and ad managers live under one object that survives level loads
    static void BuildMenu() {
        // The music, promotion and ad objects are children of SoundManager, so a level load, which
        // destroys unkept roots with their children, removes or keeps them all together.
        var sound = Make("SoundManager");
        var global = sound.AddComponent<GlobalGameObject>();
        global.clickSound = new AudioClip { name = "click" };
        global.bucksAddedAudio = new AudioClip { name = "bucksAdded" };
        global.bucksSpentAudio = new AudioClip { name = "bucksSpent" };
        sound.AddComponent<SoundManager>().soundToPlay = global.clickSound;
        sound.AddComponent<AudioSource>();
        Make("MusicManager", sound).AddComponent<AudioSource>();
        Make("CrossPromotion", sound).AddComponent<CrossPromotion>();
        Make("AdsInAppManager", sound).AddComponent<AdsInappManager>();
    }

    static void BuildGame() {
        var logic = Make("ScriptManager").AddComponent<GameLogic>();

        logic.levelsContainer = Make("Levels");
        // Ten inactive levels: Level_n spawns at x = 10n, with its ending 100 further along z. Its
        // targets, two Checkpoints then ChamferBox01, sit at local x 50, 100 and 150 under the
        // ending, because x += 50 runs before each assignment; for Level_3, ChamferBox01 is at
        // (180, 0, 100).
        for (int n = 1; n <= 10; n++) {
            var level = Make("Level_" + n, logic.levelsContainer, false);
            Make("SpawnPoint", level).transform.localPosition = new Vector3(10 * n, 0, 0);
            var ending = Make("EndingPoint", level);
            ending.transform.localPosition = new Vector3(10 * n, 0, 100);
            float x = 0;
            foreach (var name in new[] { "Checkpoint", "Checkpoint", "ChamferBox01" }) {
                var target = Make(name, ending);
                target.AddComponent<Collider>();
                target.transform.localPosition = new Vector3(x += 50, 0, 0);
            }
        }
        // One yaw per level; the tests expect 180 for mission 3, the third entry.
        logic.carYangle = new float[] { 0, 90, 180, 270, 45, 135, 225, 315, 30, 60 };

        var ui = Make("GameUI");
        logic.timer = Make("Timer", Make("TimerPanel", ui)).AddComponent<Text>();
        var health = Make("HealthBar", ui).AddComponent<Slider>();
        health.value = 1;
        // The pause panel starts inactive, and the UI manager gets its Image.
        ui.AddComponent<MainGameUIManager>().pauseGameObject = Make("PausePanel", ui, false).AddComponent<Image>();

        logic.cars = new GameObject[3];
        logic.headlights = new GameObject[3];
        for (int c = 0; c < 3; c++) {
            // Three inactive cars, each with a camera Anchor 2 up and 5 behind, a guiding Arrow,
            // four wheels and a Headlight, stored in logic.headlights under the same index.
            var car = logic.cars[c] = Make("Car_" + c, null, false);
            car.AddComponent<RCCCarControllerV2>();
            car.AddComponent<CollisionChecker>().healthSlider = health;
            Make("Anchor", car).transform.localPosition = new Vector3(0, 2, -5);
            var arrow = Make("Arrow", car);
            arrow.transform.localPosition = new Vector3(0, 2, 0);
            arrow.AddComponent<LookAtTargetController>();
            arrow.AddComponent<ResetRotation>();
            foreach (var wheel in new[] { "Wheel_FL", "Wheel_FR", "Wheel_RL", "Wheel_RR" }) {
                Make(wheel, car).AddComponent<WheelRotator>();
            }
            logic.headlights[c] = Make("Headlight", car);
        }

        // Index 0 is the day sky and 1 the night sky.
        logic.skybox = new[] { new Material { name = "DaySkybox" }, new Material { name = "NightSkybox" } };
        (logic.directionalLight = Make("Directional Light")).AddComponent<Light>();

        logic.mainCamera = Make("CameraPivot");
        var swipe = logic.mainCamera.AddComponent<touchControl>();
        // Swipes must cover 20 pixels on an axis.
        swipe.minSwipeDistX = swipe.minSwipeDistY = 20;
        var camera = Make("Main Camera", logic.mainCamera);
        camera.AddComponent<Camera>();
        camera.AddComponent<RCCCarCamera>();
    }
}
