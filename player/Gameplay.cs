/*
 * Scene 2, the gameplay scene, built in code as its Unity scene would hold it: the event manager,
 * the camera, the gameplay manager with its cutscene and ten levels, and the UI with its controls
 * and dialogues. Odd levels hold the excavator, its zone and a truck whose full load ends the
 * level; even levels hold a car to park, a truck with drop points, a gate and the parking bay.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Runs as build index 2 from Engine.LoadNow, after every object not under a kept root is gone.
    /// Nothing built here wakes during this method: Awake, OnEnable and Start come from the next
    /// Engine.Frame, so every reference assigned below is in place before any script reads it.
    /// </summary>
    private static void Gameplay()
    {
        Make<EventManager>("EventManager");
        Make<Camera>("Main Camera", null, true, "MainCamera");
        var manager = Make<GamePlayManager>("GamePlayManager");
        var ui = Make<GamePlayUIManager>("UI");
        ui.gameObject.AddComponent<AudioSource>();
        ui.timeText = Make<Text>("Time", ui.transform);
        // The fill sits under ParkingBar, which starts inactive, so GameObject.Find and the show
        // command see neither until the bar is activated; an Image starts full, which is why the
        // fill is set to 0 just after.
        ui.parkingProgressBar = Make<Image>("ParkingFill", Make("ParkingBar", ui.transform, false).transform);
        ui.parkingProgressBar.fillAmount = 0;
        var fade = Make<Image>("Fade", ui.transform).gameObject;
        var driving = Make("DrivingControls", ui.transform);
        MakeButton("Pause", driving.transform, ui.OnBtnPause);
        // Starts hidden and stays out of ui.controls; the manager gets it appended as the last
        // element of its own controls array, and each excavator level hands it, with the driving
        // controls, to its ExcavatorZone.
        var excavatorControls = Make("ExcavatorControls", ui.transform, false);
        // Element 0 is the driving controls (holding the Pause button), 1 the camera button and 2
        // the hint, so manager.controls below becomes these three plus the excavator controls at
        // index 3.
        ui.controls = new[] { driving, Make("CameraButton", ui.transform), Make("Hint", ui.transform) };
        ui.objectiveDialogue = Dialogue("Objective", ui.transform, ("Ok", ui.OnBtnOk));
        ui.objectiveText = Make<Text>("ObjectiveText", ui.objectiveDialogue.transform);
        // Restart and MainMenu are names shared by three dialogues, and Resume by two; since
        // GameObject.Find returns only active objects, a click on one of these names reaches the
        // button of whichever dialogue is shown, or the first one made if several are.
        ui.levelCompleteDialogue = Dialogue("LevelComplete", ui.transform, ("NextLevel", ui.OnBtnNextLevel), ("Restart", ui.OnBtnRestart), ("MainMenu", ui.OnBtnMainMenu));
        ui.levelFailDialogue = Dialogue("LevelFail", ui.transform, ("Restart", ui.OnBtnRestart), ("Continue", ui.OnBtnContinue), ("MainMenu", ui.OnBtnMainMenu));
        ui.pauseDailogue = Dialogue("Pause", ui.transform, ("Resume", ui.OnBtnResume), ("Restart", ui.OnBtnRestart), ("MainMenu", ui.OnBtnMainMenu));
        ui.pauseOnApplicationResume = Dialogue("ResumePrompt", ui.transform, ("Resume", ui.OnBtnResume));
        ui.loadingPanel = Make("LoadingPanel", ui.transform, false);
        // Element n-1 is level n's objective: level 1 (odd) gets the digging text, level 2 the
        // parking text, alternating up to index 9.
        ui.objective = Enumerable.Range(1, 10).Select(n => n % 2 == 1 ? "Dig the rocks and load them into the truck." : "Fill the truck and park in the bay.").ToArray();

        manager.gpuic = ui;
        manager.controls = ui.controls.Append(excavatorControls).ToArray();
        manager.fadingImage = new[] { fade };
        // Seconds per level: element n-1 is 90 + 10n, so level 1 has 100, level 2 has 110 and
        // level 10 has 190.
        manager.levelTime = Enumerable.Range(1, 10).Select(n => 90f + 10 * n).ToArray();
        manager.bgMusic = new AudioClip("gameplay music");
        manager.levelCompleteSound = new AudioClip("level complete");
        manager.levelFailSound = new AudioClip("level failed");
        // The director is a Behaviour, not a MonoBehaviour, so the engine sends it no messages; it
        // starts inactive and only carries the 3-second duration.
        var cutscene = Make<PlayableDirector>("Cutscene", manager.transform, false);
        cutscene.duration = 3;
        manager.gameStartCutscene = cutscene.gameObject;
        manager.levels = Make("Levels", manager.transform).transform;
        foreach (int n in Enumerable.Range(1, 10))
        {
            // Each level starts inactive, so the behaviours inside all ten stay asleep until a
            // level object is activated; odd n builds an excavator level, even n a parking level.
            var level = Make("Level" + n, manager.levels, false).transform;
            if (n % 2 == 1)
            {
                ExcavatorLevel(level, driving, excavatorControls);
            }
            else
            {
                ParkingLevel(level);
            }
            // Every level, of either kind, gets its own Water surface with a collider.
            Make<NonGroundSurface>("Water", level).gameObject.AddComponent<Collider>();
        }
    }

    /// <summary>
    /// Builds an inactive panel with one button per pair, in the order given, each wired to its
    /// action through MakeButton.
    /// </summary>
    private static GameObject Dialogue(string name, Transform parent, params (string name, UnityAction call)[] buttons)
    {
        var dialogue = Make(name, parent, false);
        foreach (var button in buttons)
        {
            MakeButton(button.name, dialogue.transform, button.call);
        }
        return dialogue;
    }

    private static void ExcavatorLevel(Transform level, GameObject driving, GameObject excavatorControls)
    {
        // The Excavator goes onto the car object itself, beside its RCC controller, so the drive
        // command's car and the excavator are one object; the four arm parts below are its
        // children and start unrotated.
        var excavator = Car(level).gameObject.AddComponent<Excavator>();
        excavator.lowerArm = Make("LowerArm", excavator.transform).transform;
        excavator.middelArm = Make("MiddleArm", excavator.transform).transform;
        excavator.body = Make("Cabin", excavator.transform).transform;
        excavator.upperArm = Make("Bucket", excavator.transform).transform;
        excavator.angle_lowerArm = 30;
        excavator.angle_middelArm = 45;
        excavator.angle_body = 90;
        excavator.angle_upperArm = 60;
        excavator.Tyres = new[] { "Tyre1", "Tyre2" }.Select(name => Make<Renderer>(name, excavator.transform).gameObject).ToArray();
        foreach (var tyre in excavator.Tyres)
        {
            // The scrolling starts off; because the behaviour has not woken yet, setting enabled
            // here does not reach the engine, and the behaviour later gets Awake but no OnEnable
            // or Update until it is enabled.
            tyre.AddComponent<TextureOffsetChagne>().enabled = false;
        }
        var zone = Make<ExcavatorDetector>("ExcavatorZone", level);
        // This collider is what the enter and exit commands look for on the zone; the zone then
        // holds both control sets.
        zone.gameObject.AddComponent<Collider>();
        zone.carControls = driving;
        zone.excavatorControls = excavatorControls;
        // Three rocks on excavator trucks against two on parking trucks; the end camera starts
        // inactive with its Animator disabled.
        var truck = Truck(level, 3);
        truck.endCamera = Make("EndCamera", truck.transform, false);
        truck.endCamera.AddComponent<Animator>().enabled = false;
    }

    /// <summary>
    /// A parking level pairs two Parking-tagged colliders on the car (Front, Back) with two
    /// Parking-tagged ParkingColliders in the bay (BayFront, BayBack).
    /// </summary>
    private static void ParkingLevel(Transform level)
    {
        var car = Car(level);
        Make("Front", car, true, "Parking").AddComponent<Collider>();
        Make("Back", car, true, "Parking").AddComponent<Collider>();
        var truck = Truck(level, 2);
        // This truck does not end the level after its drop; it is given two drop points, both
        // hidden at start.
        truck.endLevelAfterDrop = false;
        truck.nextDestination = new[] { Make("Drop1", level, false), Make("Drop2", level, false) };
        var gate = Make<EnableDisableObjects>("Gate", level);
        gate.gameObject.AddComponent<Collider>();
        // Any name here that EnableDisableObjects does not declare makes Set throw while scene 2
        // is being built.
        Set(gate, "isTrigger", true);
        Set(gate, "playOnAwake", false);
        Set(gate, "enableObjects", new[] { Make("Arrow", gate.transform, false) });
        Set(gate, "disableObjects", new[] { Make("Barrier", gate.transform) });
        var bay = Make("Bay", level).transform;
        Make<ParkingCollider>("BayFront", bay, true, "Parking").gameObject.AddComponent<Collider>();
        Make<ParkingCollider>("BayBack", bay, true, "Parking").gameObject.AddComponent<Collider>();
        Make<ParkingManager>("ParkingManager", level);
    }

    private static Transform Car(Transform level)
    {
        // Tagged Player; because levels start inactive, FindObjectOfType in the drive command
        // finds only the car of an active level.
        var car = Make("Car", level, true, "Player");
        car.AddComponent<Collider>();
        car.AddComponent<Rigidbody>();
        car.AddComponent<RCC_CarControllerV3>();
        return car.transform;
    }

    /// <summary>
    /// The truck's Rigidbody is kinematic; each rock is a Rock-tagged child with a collider under
    /// Rocks, numbered from Rock1.
    /// </summary>
    private static Dumper Truck(Transform level, int rocks)
    {
        var truck = Make<Dumper>("Truck", level);
        truck.gameObject.AddComponent<Collider>();
        truck.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        truck.arm = Make("TruckArm", truck.transform).transform;
        truck.body = Make("TruckBed", truck.transform).transform;
        truck.items = Make("Rocks", truck.transform).transform;
        foreach (int n in Enumerable.Range(1, rocks))
        {
            Make("Rock" + n, truck.items, true, "Rock").AddComponent<Collider>();
        }
        return truck;
    }
}
