/*
 * These tests drive Host with the same text lines Main reads, then check the returned status
 * string or fields of the scripts. Before each test, the constructor resets the statics that
 * scripts read, so results don't depend on which test ran first. Many expected values rest on
 * Host's fixed frame order, its 0.02 second frames and its 800 x 480 button layout. Play discards
 * the statuses of its lines, so a test that checks a status plays that frame itself.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads scenes and plays frames through the host, as `dotnet run --project example` does.
public class GameTests
{
    // On 800 x 480: the pedals, and the end screens' two buttons. The steering points lie at 0, 90,
    // 180 and 270 degrees around the wheel's centre 160,160.
    const string Accelerator = "730 70";
    /// <summary>
    /// Each point lies inside its pedal: reverse 440 to 540, brake 560 to 660, all at y 20 to 120.
    /// </summary>
    const string Reverse = "490 70";
    const string Brake = "610 70";
    /// <summary>
    /// Taps inside the end screens' buttons: Play again spans 250 to 370, the second button 430 to
    /// 550, both at y 200 to 260.
    /// </summary>
    const string PlayAgain = "tap 300 230";
    const string SecondButton = "tap 480 230";

    /// <summary>
    /// xUnit builds a new instance for each test. The saved level must be reset too, because the
    /// PlayerPrefs stub keeps values in memory across tests.
    /// </summary>
    public GameTests()
    {
        LevelSelection.sound = true;
        tractorselection.texture_no = 0;
        PlayerData.SetLevel(3);
    }

    private static Host Play(int scene, params string[] lines)
    {
        Host host = new Host();
        host.Load(scene);
        foreach (string line in lines)
        {
            host.Frame(line);
        }
        return host;
    }

    private static SteeringControl Steering(Host host)
    {
        return host.scripts.OfType<SteeringControl>().Single();
    }

    // The timer reaches two minutes in the next frame.
    private static void NearlyTwoMinutes(Host host)
    {
        Timer timer = host.scripts.OfType<Timer>().Single();
        timer.minutes = 1;
        timer.seconds = 59;
        timer.miliseconds = 99f;
    }

    [Fact]
    public void SplashTapOpensTheFirstLevelAndHandsPreloaderItsIndex()
    {
        // One frame is enough, because Host performs a requested load at the end of that frame.
        Host host = Play(0, "tap 400 240");
        Assert.Equal(3, host.scene);
        Assert.Equal(3, Preloader.level_int);
    }

    [Fact]
    public void PedalsDriveTheRearWheelsAndSpeedComesFromTheRpm()
    {
        // The expected speeds match rpm times 2 pi times the 0.3 radius times 60 / 1000, rounded:
        // 300 rpm gives 33.9, shown as 34.
        Host host = Play(3, "touch 1 Began " + Accelerator);
        // Motor is 40 here although this line has no touch, and a later frame shows -40 on the
        // Ended line. The status therefore reflects the pedal touched a frame earlier.
        Assert.Contains("speed=34 steer=0 motor=40 brake=0", host.Frame("rpm 300"));
        Assert.Equal(40f, host.car.wheel_RR1.motorTorque);
        host.Frame("touch 1 Stationary " + Reverse);
        Assert.Contains("motor=-40 brake=0", host.Frame("touch 1 Ended " + Accelerator));
        Assert.Contains("motor=0 brake=40", host.Frame(""));
        Assert.Equal(40f, host.car.wheel_RR1.brakeTorque);
    }

    [Fact]
    public void DraggingTheWheelSteersTheFrontLessAtSpeedAndItSpringsBack()
    {
        // Around the centre 160,160, the drag from 260,160 to 160,60 turns the wheel 90 degrees.
        // At 35 steer per 360 degrees, that gives a steer of 8.75.
        Host host = Play(3, "touch 2 Began 260 160", "touch 2 Moved 160 60");
        Assert.Contains("steer=8.75", host.Frame("touch 2 Stationary 160 60"));
        Assert.Equal(8.75f, host.car.wheel_FR.steerAngle);
        // At speed 15 the same drag is expected to give only 6.25.
        Assert.Contains("steer=6.25", host.Frame("touch 2 Ended 160 60 speed 15"));
        for (int frame = 0; frame < 19; frame++)
        {
            host.Frame("");
        }
        Assert.Equal(0f, Steering(host).finalangle);
        Assert.Contains("steer=0", host.Frame(""));
    }

    [Fact]
    public void BrakeButtonOrJumpLocksTheRearWheelsAndCutsTheirDrive()
    {
        Host host = Play(3, "touch 1 Began " + Accelerator + " touch 2 Began " + Brake);
        // The brake pedal wins over the held accelerator and is expected to give brake 100 with no
        // drive. The jump button is expected to do the same.
        Assert.Contains("motor=0 brake=100", host.Frame("touch 1 Stationary " + Accelerator));
        Assert.Contains("motor=0 brake=100", host.Frame("touch 1 Stationary " + Accelerator + " jump"));
        Assert.Equal(100f, host.car.wheel_RR1.brakeTorque);
        Assert.Contains("motor=40 brake=0", host.Frame("touch 1 Stationary " + Accelerator));
    }

    [Fact]
    public void LevelStartLowersTheCentreOfMassAndPicksTheBodyMaterial()
    {
        string[] names = { "body", "car1", "car2", "car3", "car4" };
        for (int texture = 0; texture <= 4; texture++)
        {
            tractorselection.texture_no = texture;
            Assert.Contains("body=" + names[texture], Play(3).Frame(""));
        }
        // Level 22 is expected to lower the centre of mass to 0.075.
        Assert.Equal(0.075f, Play(22, "").car.rigidbody.centerOfMass.y);
        Host host = Play(3);
        // Set without loadAsked, so Host doesn't reload. Scripts read 1 as the current level.
        Application.loadedLevel = 1;
        host.Frame("");
        Assert.Equal(0f, host.car.rigidbody.centerOfMass.y);
    }

    [Fact]
    public void WheelMeshesTurnWithTheRpmAndSteeringAndTheCarStaysLevel()
    {
        Host host = Play(3, "touch 2 Began 260 160", "touch 2 Moved 160 60", "touch 2 Stationary 160 60");
        host.car.transform.rotation = new Quaternion { x = 0.1f, y = 0.2f, z = 0.3f, w = 0.9f };
        // 120 rpm is 2 turns a second. Over one 0.02 second frame that gives the 14.4 degrees of
        // wheel spin checked below.
        host.Frame("rpm 120");
        Assert.Equal(14.4f, host.car.wheel_RL1_Trans.localEulerAngles.x, 3);
        Assert.Equal(14.4f, host.car.wheel_FR_Trans.localEulerAngles.x, 3);
        Assert.Equal(8.75f, host.car.wheel_FL_Trans.localEulerAngles.y);
        Quaternion rotation = host.car.transform.rotation;
        // The x and z parts of the car's rotation are expected to be cleared, keeping it level,
        // while y and w stay.
        Assert.Equal((0f, 0.2f, 0f, 0.9f), (rotation.x, rotation.y, rotation.z, rotation.w));
    }

    [Fact]
    public void TimerCountsAndTimeRunsOutAtTwoMinutes()
    {
        Host host = Play(3);
        // The third field of time rises by 2 each frame.
        Assert.Contains("time=0:0:2 ", host.Frame(""));
        Assert.Contains("time=0:0:4 ", host.Frame(""));
        NearlyTwoMinutes(host);
        Assert.Contains("time=2:0:2 speed=0 steer=0 motor=0 brake=40 screen=none", host.Frame(""));
        Assert.Contains("screen=timeup", host.Frame(""));
    }

    [Fact]
    public void OnlyACrashIntoACollisionTagLosesTheLevel()
    {
        Host host = Play(3, "");
        Assert.Contains("screen=none", host.Frame("crash Wall"));
        Assert.Contains("screen=lose", host.Frame("crash Collision"));
    }

    [Fact]
    public void ParkingWinsAndUnlocksTheNextSceneOnlyFromTheSavedLevel()
    {
        // Winning level 3 with saved level 3 saves 4, and the audio is expected to be silenced.
        Assert.Contains("screen=win volume=0 music=off body=body saved=4", Play(3, "").Frame("park"));
        Assert.Contains("screen=congrats", Play(22, "").Frame("park"));
        PlayerData.SetLevel(6);
        Assert.Contains("saved=6", Play(3, "").Frame("park"));
    }

    [Fact]
    public void SoundsFollowTheSettingAndTheAcceleratorLoopFollowsThePedal()
    {
        Host host = Play(3, "");
        Assert.True(host.parked.audio_source2.isPlaying);
        Assert.True(host.parked.audio_source3.isPlaying);
        // The volume is expected to rise 0.025 a frame while held, from 0.05 to 0.55 over 20
        // frames, then fall to 0.45 on the first frame without a touch.
        Assert.Contains("volume=0.05 ", host.Frame("touch 1 Began " + Accelerator));
        for (int frame = 0; frame < 20; frame++)
        {
            host.Frame("touch 1 Stationary " + Accelerator);
        }
        Assert.Equal(0.55f, host.parked.audio_source3.volume, 4);
        Assert.Contains("volume=0.45 ", host.Frame(""));
        host.Frame("crash Collision");
        Assert.False(host.parked.audio_source2.isPlaying || host.parked.audio_source3.isPlaying);

        LevelSelection.sound = false;
        host = Play(3, "");
        Assert.False(host.parked.audio_source2.isPlaying || host.parked.audio_source3.isPlaying);
    }

    [Fact]
    public void WinScreenPlaysAgainOrGoesToTheNextLevelThroughThePreloader()
    {
        Host host = Play(3, "park", PlayAgain);
        // Play again goes through the preloader, scene 2, whose Start loads level_int on the next
        // frame.
        Assert.Equal((2, 3), (host.scene, Preloader.level_int));
        host.Frame("");
        Assert.Equal(3, host.scene);
        host = Play(3, "park", SecondButton);
        Assert.Equal((2, 4), (host.scene, Preloader.level_int));
        host.Frame("");
        Assert.Equal(4, host.scene);
    }

    [Fact]
    public void LoseAndTimeUpScreensReloadTheLevelOrOpenTheLevelSelection()
    {
        // Unlike the win screen, Play again here reloads the level directly, without the
        // preloader.
        Host host = Play(5, "crash Collision", PlayAgain);
        Assert.Equal(5, host.scene);
        Assert.Contains("screen=none", host.Frame(""));
        Assert.Equal(1, Play(5, "crash Collision", SecondButton).scene);
        host = Play(5, "");
        NearlyTwoMinutes(host);
        host.Frame("");
        Assert.Contains("screen=timeup", host.Frame(""));
        host.Frame(PlayAgain);
        Assert.Equal(5, host.scene);
        Assert.Contains("screen=none", host.Frame(""));
    }

    [Fact]
    public void CongratulationsScreenPlaysAgainFromTheSplash()
    {
        Assert.Equal(0, Play(22, "park", PlayAgain).scene);
    }

    [Fact]
    public void LevelAudioAddsTwoSourcesAndGivesTheFirstTheBackgroundClip()
    {
        LevelAudio levelAudio = Play(3, "").scripts.OfType<LevelAudio>().Single();
        Assert.NotSame(levelAudio.audio_source, levelAudio.audio_source1);
        Assert.Equal("background", levelAudio.audio_source.clip.name);
        Assert.Null(levelAudio.audio_source1.clip);
    }

    [Fact]
    public void TestSwapsTheTextureOnATapOnItsGUITexture()
    {
        Host host = Play(1);
        // Added after Load, so Test gets no Awake but gets Start on the next frame. The tap at
        // 150,50 falls outside its 100-pixel rectangle.
        Test test = host.Add<Test>(new GameObject("test"));
        test.hi = host.Add<GUITexture>(test.gameObject);
        test.hi.pixelInset = new Rect(0, 0, 100, 100);
        test.hello = new Texture { name = "hello" };
        host.Frame("tap 150 50");
        Assert.Null(test.hi.texture);
        host.Frame("tap 50 50");
        Assert.Same(test.hello, test.hi.texture);
    }

    [Fact]
    public void DriveIsCutAtTopspeedAndAtTheReverseLimit()
    {
        Host host = Play(3, "touch 1 Began " + Accelerator);
        // Drive is expected to stop at 50 forward and at -25 in reverse: 433 rpm gives 49 with
        // drive, 442 gives 50 without it.
        Assert.Contains("speed=49 steer=0 motor=40", host.Frame("touch 1 Stationary " + Accelerator + " rpm 433"));
        Assert.Contains("speed=50 steer=0 motor=0", host.Frame("touch 1 Stationary " + Reverse + " rpm 442"));
        Assert.Contains("speed=-24 steer=0 motor=-40", host.Frame("touch 1 Stationary " + Reverse + " rpm -212"));
        Assert.Contains("speed=-25 steer=0 motor=0", host.Frame("rpm -221"));
    }

    [Fact]
    public void OutcomeIsWinOverCrashOverTimeUp()
    {
        Assert.Contains("screen=win", Play(3, "").Frame("park crash Collision"));
        Host host = Play(3, "");
        NearlyTwoMinutes(host);
        host.Frame("");
        Assert.True(Timer.timeup);
        Assert.Contains("screen=lose", host.Frame("crash Collision"));
    }

    [Fact]
    public void SteeringWrapsAcrossZeroAndStopsAtOneTurn()
    {
        // The points lie at +9.65 and -9.65 degrees around the centre, so a clockwise drag of 19.3
        // degrees gives 19.3, and dragging back returns to 0.
        Host host = Play(3, "touch 2 Began 260 177", "touch 2 Moved 260 143");
        Assert.Equal(19.3f, Steering(host).finalangle, 1);
        host.Frame("touch 2 Moved 260 177");
        Assert.Equal(0f, Steering(host).finalangle, 1);
        // Five clockwise quarter turns add 450 degrees, but finalangle stops at 360, which is
        // steer 35.
        host = Play(3, "touch 2 Began 260 160", "touch 2 Moved 160 60", "touch 2 Moved 60 160", "touch 2 Moved 160 260", "touch 2 Moved 260 160", "touch 2 Moved 160 60");
        Assert.Equal(360f, Steering(host).finalangle);
        Assert.Contains("steer=35", host.Frame(""));
    }

    [Fact]
    public void FingerLeavingTheTouchAreaLetsGoOfTheWheel()
    {
        // The point 400,60 lies outside the touch area, so the wheel lets go and starts returning.
        Host host = Play(3, "touch 2 Began 260 160", "touch 2 Moved 160 60", "touch 2 Moved 400 60");
        Assert.Equal((-1, true), (Steering(host).fingerid, Steering(host).returning));
        host.Frame("touch 2 Moved 160 260");
        host.Frame("touch 2 Stationary 160 260");
        Assert.Equal(85f, Steering(host).finalangle);
    }

    [Fact]
    public void SmallScreenGetsTheSmallWheelEvenWhenItIsWide()
    {
        Host host = new Host();
        // Set after the constructor, which sets 480, and before Load, so the steering's Awake and
        // Start see 320.
        Screen.height = 320;
        host.Load(3);
        Assert.Equal(new Rect(20, 155, 160, 160), Steering(host).rect);
        Assert.Equal(new Rect(15, 145, 175, 175), Steering(host).touchrect);
    }
}
