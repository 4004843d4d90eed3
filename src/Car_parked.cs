/*
 * Decides each frame how a level stands and switches between the control, win, congratulations,
 * lose and time-up screens. The static _lefttop flag means success; it is reset in Awake.
 * OnCollisionEnter sets _collision when the car hits an object tagged Collision, and Timer.timeup
 * signals time-up. Success is checked before a crash, and a crash before time-up. Start adds four
 * AudioSources to the main camera. Once any result screen shows, car input, camera control, the
 * timer and the looping sounds are stopped.
 */
using System;
using UnityEngine;

[Serializable]
public class Car_parked : MonoBehaviour
{
    /// <summary>
    /// Update clears this while a result screen shows and sets it otherwise.
    /// </summary>
    [NonSerialized]
    public static bool cameracontrol = true;
    /// <summary>
    /// These flags are static, so they outlive a scene load; Awake clears all four so a new attempt
    /// does not start already won.
    /// </summary>
    [NonSerialized]
    public static bool _lefttop;
    [NonSerialized]
    public static bool _leftbottom;
    [NonSerialized]
    public static bool _righttop;
    [NonSerialized]
    public static bool _rightbottom;
    public bool _collision;
    public GameObject winscreen;
    public GameObject losescreen;
    public GameObject timeupscreen;
    public GameObject congscreen;
    public GameObject control;
    /// <summary>
    /// Scene index of the final level; winning there shows congscreen instead of winscreen.
    /// </summary>
    public int last_level = 22;
    public GameObject timer;
    public AudioSource audio_source;
    public AudioSource audio_source1;
    public AudioSource audio_source2;
    public AudioSource audio_source3;
    public AudioClip car_start;
    public AudioClip car_crash_clip;
    public AudioClip BG_clip;
    public AudioClip Acc;
    public GUITexture _Acc;

    public virtual void Awake()
    {
        Input.multiTouchEnabled = true;
        _lefttop = false;
        _leftbottom = false;
        _righttop = false;
        _rightbottom = false;
    }

    public virtual void Start()
    {
        // Each call adds a new AudioSource to the main camera: one for the start sound, one for
        // the crash, then a background loop and an engine loop.
        this.audio_source = Camera.mainCamera.gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        this.audio_source.clip = this.car_start;
        this.audio_source.playOnAwake = false;
        this.audio_source.volume = 0.7f;
        this.audio_source1 = Camera.mainCamera.gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        this.audio_source1.clip = this.car_crash_clip;
        this.audio_source1.playOnAwake = false;
        this.audio_source2 = Camera.mainCamera.gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        this.audio_source2.clip = this.BG_clip;
        this.audio_source2.playOnAwake = false;
        this.audio_source2.loop = true;
        this.audio_source2.volume = 0.7f;
        this.audio_source3 = Camera.mainCamera.gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        this.audio_source3.clip = this.Acc;
        this.audio_source3.playOnAwake = false;
        this.audio_source3.loop = true;
        // The engine loop starts silent; Update raises its volume only while the _Acc button is
        // touched.
        this.audio_source3.volume = 0f;
        this._collision = false;
        this.control.active = true;
        this.timer.active = true;
        this.losescreen.active = false;
        this.winscreen.active = false;
        this.timeupscreen.active = false;
        this.congscreen.active = false;
        if (LevelSelection.sound)
        {
            this.audio_source.PlayOneShot(this.car_start);
            this.audio_source2.Play();
            this.audio_source3.Play();
        }
    }

    public virtual void Update()
    {
        // Each touch resting on _Acc adds 0.15, capped at 0.65, and every frame then takes 0.1
        // away. One held touch therefore climbs 0.05 per frame and settles at 0.55, and with no
        // touch the engine fades out.
        for (int index = 0; index < Input.touchCount; index++)
        {
            Touch touch = Input.GetTouch(index);
            if ((touch.phase == TouchPhase.Began) || (touch.phase == TouchPhase.Stationary))
            {
                if (this._Acc.GetScreenRect().Contains(touch.position))
                {
                    this.audio_source3.volume += 0.15f;
                    if (this.audio_source3.volume > 0.65f)
                    {
                        this.audio_source3.volume = 0.65f;
                    }
                }
            }
        }
        this.audio_source3.volume -= 0.1f;
        if (this.audio_source3.volume == 0)
        {
            this.audio_source3.volume = 0f;
        }
        // Checks run in the order success, crash, time-up; a crash after winning still shows the
        // win screen because _lefttop is tested first.
        if (_lefttop)
        {
            this.control.active = false;
            this.losescreen.active = false;
            this.timeupscreen.active = false;
            if (this.last_level == Application.loadedLevel)
            {
                this.congscreen.active = true;
                this.winscreen.active = false;
            }
            else
            {
                this.winscreen.active = true;
                this.congscreen.active = false;
            }
            // Runs on every frame that _lefttop stays set; the saved level is rewritten only when
            // PlayerData.getLevel equals this scene index.
            LevelManager.current_level = PlayerData.getLevelMode(Application.loadedLevel);
            if (PlayerData.getLevel() == Application.loadedLevel)
            {
                Debug.Log("Hi value ");
                PlayerData.SetLevel(PlayerData.getCurrentLevel(PlayerData.getCurrentNextLevel(LevelManager.current_level)));
            }
        }
        else if (this._collision)
        {
            this.control.active = false;
            this.losescreen.active = true;
            this.winscreen.active = false;
            this.timeupscreen.active = false;
        }
        else if (Timer.timeup)
        {
            this.control.active = false;
            this.losescreen.active = false;
            this.winscreen.active = false;
            this.timeupscreen.active = true;
        }
        else
        {
            this.control.active = true;
            this.losescreen.active = false;
            this.winscreen.active = false;
            this.timeupscreen.active = false;
        }
        // Deactivating the timer object stops its Update, which freezes the clock at the time
        // shown.
        if (this.losescreen.active || this.winscreen.active || this.timeupscreen.active || this.congscreen.active)
        {
            TouchControl.moveCar = 0;
            cameracontrol = false;
            this.timer.active = false;
            this.control.active = false;
            this.audio_source2.Stop();
            this.audio_source3.Stop();
        }
        else
        {
            cameracontrol = true;
            this.timer.active = true;
        }
    }

    /// <summary>
    /// Only objects tagged Collision count. The crash sound is skipped while the win screen shows,
    /// but _collision is set either way and is acted on in the next Update.
    /// </summary>
    public virtual void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Collision")
        {
            if (LevelSelection.sound)
            {
                this.audio_source2.Stop();
                this.audio_source3.Stop();
                if (!this.winscreen.active)
                {
                    this.audio_source1.PlayOneShot(this.car_crash_clip);
                }
            }
            this._collision = true;
        }
    }
}
