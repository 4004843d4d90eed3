// The engine's part, for the stand-in engine: builds the plainest objects of each scene, feeds each
// line of standard input to a frame as that frame's input, and runs the frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// One Host drives one scene at a time. The screen, time, input and load request live in static
/// engine classes, so every Host shares them, and a new Host's constructor resets the screen size
/// and frame time.
/// </summary>
public class Host
{
    /// <summary>
    /// The index last passed to Load. It opens each frame's status line.
    /// </summary>
    public int scene;
    /// <summary>
    /// Every MonoBehaviour added through Add, in the order added. Awake, Start and the per-frame
    /// methods reach scripts in this order, so the car's scripts run before the controls' scripts.
    /// </summary>
    public List<MonoBehaviour> scripts = new List<MonoBehaviour>();
    /// <summary>
    /// Stays null outside scenes 3 to 22. Frame then ignores the rpm, speed, crash and park words
    /// and reports only the scene.
    /// </summary>
    public Car_Controller car;
    public Car_parked parked;
    /// <summary>
    /// Scripts whose Start has already run. Run skips any script not in this set, so a script on an
    /// object that becomes active mid-frame waits for the next frame, gets Start, and only then
    /// gets FixedUpdate and Update.
    /// </summary>
    private HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

    /// <summary>
    /// The button rectangles below and the tap points in the tests are laid out on 800 x 480. Each
    /// frame counts as 0.02 seconds.
    /// </summary>
    public Host()
    {
        Screen.width = 800;
        Screen.height = 480;
        Time.deltaTime = 0.02f;
    }

    /// <summary>
    /// The optional first argument picks the scene (default 0). Each line of standard input plays
    /// one frame, its status line is printed, and the loop ends at end of input.
    /// </summary>
    public static void Main(string[] args)
    {
        Host host = new Host();
        host.Load(args.Length > 0 ? int.Parse(args[0]) : 0);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(host.Frame(line));
        }
    }

    /// <summary>
    /// Components created with gameObject.AddComponent directly are not added to scripts and get no
    /// calls. A script added after Load gets no Awake, but it gets Start on the next frame.
    /// </summary>
    public T Add<T>(GameObject gameObject) where T : Component
    {
        T component = (T)gameObject.AddComponent(typeof(T));
        if (component is MonoBehaviour script)
        {
            this.scripts.Add(script);
        }
        return component;
    }

    /// <summary>
    /// pixelInset is the hit area in pixels from the bottom-left. For example, the accelerator at
    /// 680,20 with size 100 covers x 680 to 780 and y 20 to 120.
    /// </summary>
    private GUITexture Button(string name, float x, float y, float width, float height)
    {
        GUITexture button = this.Add<GUITexture>(new GameObject(name));
        button.texture = new Texture { name = name };
        button.pixelInset = new Rect(x, y, width, height);
        return button;
    }

    // 0 the splash, 1 the level selection (its script is not in this code), 2 the preloader,
    // 3 to 22 the levels.
    public void Load(int scene)
    {
        this.scene = scene;
        // Kept equal to the scene so that scripts reading Application.loadedLevel see the scene
        // being built.
        Application.loadedLevel = scene;
        // Cleared before Awake. A LoadLevel call from the old scene is then not repeated, while
        // one made by the new scene's scripts takes effect at the end of the next frame.
        Application.loadAsked = false;
        // The old scene's scripts get no more calls. Load does not reset static fields such as
        // Car_parked._lefttop.
        this.scripts.Clear();
        this.started.Clear();
        this.car = null;
        this.parked = null;
        Camera.mainCamera = this.Add<Camera>(new GameObject("Main Camera"));
        // Scene 1, and any index outside 0, 2 and 3 to 22, gets only the camera. Frames there run
        // no scripts and report only the scene.
        if (scene == 0)
        {
            SPlashScreen splash = this.Add<SPlashScreen>(new GameObject("splash"));
            splash.Splash_screen = this.Button("splash", 0, 0, Screen.width, Screen.height);
            splash.Next_Screen = 3;
            splash.audio_clip = new AudioClip { name = "tap" };
        }
        else if (scene == 2)
        {
            this.Add<Preloader>(new GameObject("preloader"));
        }
        else if ((scene >= 3) && (scene <= 22))
        {
            this.BuildLevel();
        }
        // Awake goes to every script whether or not its object is active, so the hidden end
        // screens also get it. The list is copied so it may change during the calls.
        foreach (MonoBehaviour script in this.scripts.ToArray())
        {
            Call(script, "Awake");
        }
    }

    /// <summary>
    /// The car object carries the Rigidbody, Car_Controller and Car_parked. Wheels 0 to 3 are the
    /// front-left, front-right, rear-left and rear-right colliders, each on its own object with
    /// radius 0.3, plus a bare Transform for each wheel's mesh.
    /// </summary>
    private void BuildLevel()
    {
        GameObject carObject = new GameObject("car");
        this.Add<Rigidbody>(carObject);
        this.car = this.Add<Car_Controller>(carObject);
        WheelCollider[] wheels = new WheelCollider[4];
        Transform[] meshes = new Transform[4];
        for (int index = 0; index < 4; index++)
        {
            wheels[index] = this.Add<WheelCollider>(new GameObject("wheel" + index));
            wheels[index].radius = 0.3f;
            meshes[index] = new GameObject("wheel_mesh" + index).transform;
        }
        this.car.wheel_FL = wheels[0];
        this.car.wheel_FR = wheels[1];
        this.car.wheel_RL1 = wheels[2];
        this.car.wheel_RR1 = wheels[3];
        this.car.wheel_FL_Trans = meshes[0];
        this.car.wheel_FR_Trans = meshes[1];
        this.car.wheel_RL1_Trans = meshes[2];
        this.car.wheel_RR1_Trans = meshes[3];
        this.car.car_body = new GameObject("body");
        // The body starts with the material named body, and the status reports this name as body=.
        this.Add<Renderer>(this.car.car_body).material = new Material { name = "body" };
        this.car.car1_D_texture = new Material { name = "car1" };
        this.car.car2_D_texture = new Material { name = "car2" };
        this.car.car3_D_texture = new Material { name = "car3" };
        this.car.car4_D_texture = new Material { name = "car4" };

        // Car_parked shares the car's object, so a crash, which goes to every script on that
        // object, reaches both Car_Controller and Car_parked.
        this.parked = this.Add<Car_parked>(carObject);
        this.parked.car_start = new AudioClip { name = "car_start" };
        this.parked.car_crash_clip = new AudioClip { name = "car_crash" };
        this.parked.BG_clip = new AudioClip { name = "background" };
        this.parked.Acc = new AudioClip { name = "accelerator" };

        this.parked.control = new GameObject("controls");
        // The joystick texture gets no pixelInset, so its rectangle stays all zeros and contains
        // no point.
        this.car.joystickControl = this.Add<GUITexture>(this.parked.control);
        this.Add<SteeringControl>(this.parked.control).wheel = new Texture2D { name = "wheel" };
        TouchControl touchControl = this.Add<TouchControl>(this.parked.control);
        // The pedals sit along the bottom right, each 100 pixels square: reverse at x 440 to 540,
        // brake at 560 to 660, accelerator at 680 to 780, all at y 20 to 120.
        touchControl.accelerator = this.Button("accelerator", 680, 20, 100, 100);
        touchControl.brake = this.Button("brake", 560, 20, 100, 100);
        touchControl.reverse = this.Button("reverse", 440, 20, 100, 100);
        this.parked._Acc = touchControl.accelerator;

        this.parked.timer = new GameObject("timer");
        this.Add<TextMesh>(this.parked.timer);
        this.Add<Timer>(this.parked.timer);

        // The screen starts hidden, so WinScreen gets Awake now but gets Start and Update only
        // from the frame after something activates the object.
        WinScreen win = this.Add<WinScreen>(this.parked.winscreen = this.EndScreen("win"));
        win.Playagain = this.Button("Play again", 250, 200, 120, 60);
        win.NextLevel = this.Button("Next level", 430, 200, 120, 60);
        win.audio_clip = new AudioClip { name = "click" };
        // Each assignment inside the array stores the screen on parked before the loop adds its
        // script. The lose and time-up screens get the same buttons.
        foreach (GameObject screen in new[] { this.parked.losescreen = this.EndScreen("lose"), this.parked.timeupscreen = this.EndScreen("timeup") })
        {
            LoseScreen lose = this.Add<LoseScreen>(screen);
            lose.Playagain = this.Button("Play again", 250, 200, 120, 60);
            lose.Levelselection = this.Button("Level selection", 430, 200, 120, 60);
            // Scene 1 is the level selection.
            lose._levelselection = 1;
            lose.audio_clip = win.audio_clip;
        }
        GameWin congrats = this.Add<GameWin>(this.parked.congscreen = this.EndScreen("congrats"));
        congrats.Playagain = this.Button("Play again", 250, 200, 120, 60);
        congrats.audio_clip = win.audio_clip;

        LevelAudio levelAudio = this.Add<LevelAudio>(new GameObject("level audio"));
        levelAudio.bg_clip = this.parked.BG_clip;
        levelAudio.start_clip = this.parked.car_start;
        levelAudio.car_crash_clip = this.parked.car_crash_clip;
    }

    // An end screen, hidden until Car_parked shows it.
    private GameObject EndScreen(string name)
    {
        // The AudioSource lets the screen's scripts find a source through their audio property.
        GameObject screen = new GameObject(name);
        this.Add<AudioSource>(screen);
        screen.active = false;
        return screen;
    }

    /// <summary>
    /// GetMethod(string) finds only public methods, and a script without the method is skipped. The
    /// argument count must match, or Invoke throws.
    /// </summary>
    private static void Call(MonoBehaviour script, string method, params object[] args)
    {
        script.GetType().GetMethod(method)?.Invoke(script, args);
    }

    /// <summary>
    /// The method goes only to scripts that are started and on an active object, in the order they
    /// were added.
    /// </summary>
    private void Run(string method)
    {
        foreach (MonoBehaviour script in this.scripts.ToArray())
        {
            if (script.gameObject.active && this.started.Contains(script))
            {
                Call(script, method);
            }
        }
    }

    /// <summary>
    /// A frame runs in this order: read the words, call Start on newly active scripts, then
    /// FixedUpdate, then the crash collision, then Update, then OnGUI. It then builds the status
    /// and finally performs any requested load.
    /// </summary>
    public string Frame(string line)
    {
        List<Touch> touches = new List<Touch>();
        string crash = null;
        // Taps and held buttons last one frame, so jump must be repeated on every line.
        // mousePosition is not cleared and keeps the last tap.
        Input.mouseButtonDown = false;
        Input.buttonsHeld.Clear();
        // Each keyword takes its arguments from the following words. A missing word throws
        // IndexOutOfRangeException, and a non-number throws FormatException.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        for (int index = 0; index < words.Length; index++)
        {
            switch (words[index])
            {
                case "tap":
                    Input.mouseButtonDown = true;
                    // For example, "tap 400 240" presses the left button at (400, 240).
                    Input.mousePosition = new Vector3(Number(words[++index]), Number(words[++index]), 0f);
                    break;
                case "touch":
                    // The line reads "touch id phase x y", for example "touch 1 Began 730 70". The
                    // phase must match a TouchPhase name exactly, since Enum.Parse is
                    // case-sensitive here.
                    touches.Add(new Touch { fingerId = int.Parse(words[++index]), phase = Enum.Parse<TouchPhase>(words[++index]), position = new Vector2(Number(words[++index]), Number(words[++index])) });
                    break;
                case "jump":
                    Input.buttonsHeld.Add("Jump");
                    break;
                // Without a car these guards fail and the word falls to default. Its arguments are
                // then read as words too, so "rpm 300" in scene 0 reports two unknown words.
                case "rpm" when this.car != null:
                    float rpm = Number(words[++index]);
                    this.car.wheel_FL.rpm = this.car.wheel_FR.rpm = this.car.wheel_RL1.rpm = this.car.wheel_RR1.rpm = rpm;
                    break;
                case "speed" when this.car != null:
                    // Only the x component is set. Y and z become 0.
                    this.car.rigidbody.velocity = new Vector3(Number(words[++index]), 0f, 0f);
                    break;
                case "crash" when this.car != null:
                    crash = words[++index];
                    break;
                case "park" when this.car != null:
                    // As the level's parking trigger, which is not in this code, would set it.
                    Car_parked._lefttop = true;
                    break;
                default:
                    // An unknown word is reported on standard error and skipped, and the rest of
                    // the line is still read.
                    Console.Error.WriteLine("unknown word: " + words[index]);
                    break;
            }
        }
        Input.touches = touches.ToArray();

        foreach (MonoBehaviour script in this.scripts.ToArray())
        {
            // HashSet.Add returns false for a script already started, so each script gets Start
            // once per Load.
            if (script.gameObject.active && this.started.Add(script))
            {
                Call(script, "Start");
            }
        }
        this.Run("FixedUpdate");
        if (crash != null)
        {
            Collision collision = new Collision { gameObject = new GameObject("obstacle") { tag = crash } };
            // this.car is not null here, because crash is set only under the car guard. The
            // collision bypasses the active and started checks.
            foreach (MonoBehaviour script in this.scripts.Where(carScript => carScript.gameObject == this.car.gameObject))
            {
                Call(script, "OnCollisionEnter", collision);
            }
        }
        this.Run("Update");
        this.Run("OnGUI");

        // Steer comes from the front-left wheel and motor and brake from the rear-left. Volume is
        // audio_source3's, and music reports whether audio_source2 is playing.
        string status = "scene=" + this.scene;
        if (this.car != null)
        {
            // If several screens are active, the first in the order win, lose, timeup, congrats is
            // reported.
            string screen = this.parked.winscreen.active ? "win" : this.parked.losescreen.active ? "lose" : this.parked.timeupscreen.active ? "timeup" : this.parked.congscreen.active ? "congrats" : "none";
            status += " time=" + ((TextMesh)this.parked.timer.GetComponent(typeof(TextMesh))).text
                + " speed=" + Text(this.car.currentspeed) + " steer=" + Text(this.car.wheel_FL.steerAngle)
                + " motor=" + Text(this.car.wheel_RL1.motorTorque) + " brake=" + Text(this.car.wheel_RL1.brakeTorque)
                + " screen=" + screen + " volume=" + Text(this.parked.audio_source3.volume)
                + " music=" + (this.parked.audio_source2.isPlaying ? "on" : "off")
                + " body=" + this.car.car_body.renderer.material.name + " saved=" + PlayerData.getLevel();
        }
        // The load happens after the status is built, so this frame's status still names the old
        // scene, and the next frame runs in the new one.
        if (Application.loadAsked)
        {
            this.Load(Application.loadedLevel);
        }
        return status;
    }

    private static float Number(string word)
    {
        // The invariant culture makes "0.5" parse the same under any locale.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    private static string Text(float value)
    {
        // Shows at most two decimals and drops trailing zeros: 8.75 gives "8.75", 34 gives "34",
        // 0.0549 gives "0.05".
        return value.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
