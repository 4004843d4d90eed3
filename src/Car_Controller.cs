/*
 * Drives a four-wheeled vehicle through Unity WheelColliders, using touch throttle and an
 * on-screen steering wheel. On each physics step, FixedUpdate first runs Controle. Controle
 * derives speed from the left rear wheel and sets the rear motor torque, the rolling brake and the
 * front steer angle. Handbrake then runs and can override the rear torques. After that, the body
 * is held to a turn about its vertical axis, and the visible wheel meshes are spun and turned to
 * match their colliders. Start sets the centre of mass and the body material once per scene.
 */
using System;
using UnityEngine;

[Serializable]
public class Car_Controller : MonoBehaviour
{
    /// <summary>
    /// The rear pair RL1/RR1 gets motor and brake torque and the front pair FL/FR gets only
    /// steering; the speed reading comes from RL1 alone.
    /// </summary>
    public WheelCollider wheel_FL;
    public WheelCollider wheel_FR;
    public WheelCollider wheel_RL1;
    public WheelCollider wheel_RR1;
    public Transform wheel_FL_Trans;
    public Transform wheel_FR_Trans;
    public Transform wheel_RL1_Trans;
    public Transform wheel_RR1_Trans;
    public int maxtorque = 40;
    /// <summary>
    /// Body speed at which the steer limit reaches highspeedsteerangle; below it the limit blends
    /// from lowspeedsteerangle.
    /// </summary>
    public float lowestSpeedAtspeed = 30f;
    public float lowspeedsteerangle = 35f;
    public float highspeedsteerangle = 15f;
    /// <summary>
    /// Brake torque put on the rear wheels whenever the drive input is zero, so the car slows when
    /// the throttle is released.
    /// </summary>
    public float deceleration = 40f;
    /// <summary>
    /// Rounded wheel speed, recomputed on every Controle call; it is negative while reversing.
    /// </summary>
    public float currentspeed;
    public float topspeed = 50f;
    public float maxreversespeed = 25f;
    public bool braked = false;
    public float maxBrakeTorque = 100f;
    /// <summary>
    /// Must carry a SteeringControl component, because Controle reads its x on every step.
    /// </summary>
    public GUITexture joystickControl;
    public GameObject car_body;
    public Material car1_D_texture;
    public Material car2_D_texture;
    public Material car3_D_texture;
    public Material car4_D_texture;

    public virtual void Start()
    {
        // Scenes with build index 3 through 22 all get the same centre-of-mass height of 0.075; in
        // any other scene the rigidbody keeps its own centre.
        if (Application.loadedLevel == 3)
        {
            Vector3 centerOfMass = this.rigidbody.centerOfMass;
            centerOfMass.y = 0.075f;
            this.rigidbody.centerOfMass = centerOfMass;
        }
        if (Application.loadedLevel == 4)
        {
            Vector3 centerOfMass = this.rigidbody.centerOfMass;
            centerOfMass.y = 0.075f;
            this.rigidbody.centerOfMass = centerOfMass;
        }
        if (Application.loadedLevel == 5)
        {
            Vector3 centerOfMass = this.rigidbody.centerOfMass;
            centerOfMass.y = 0.075f;
            this.rigidbody.centerOfMass = centerOfMass;
        }
        if (Application.loadedLevel == 6)
        {
            Vector3 centerOfMass = this.rigidbody.centerOfMass;
            centerOfMass.y = 0.075f;
            this.rigidbody.centerOfMass = centerOfMass;
        }
        if (Application.loadedLevel == 7)
        {
            Vector3 centerOfMass = this.rigidbody.centerOfMass;
            centerOfMass.y = 0.075f;
            this.rigidbody.centerOfMass = centerOfMass;
        }
        if (Application.loadedLevel == 8)
        {
            Vector3 centerOfMass = this.rigidbody.centerOfMass;
            centerOfMass.y = 0.075f;
            this.rigidbody.centerOfMass = centerOfMass;
        }
        if (Application.loadedLevel == 9)
        {
            Vector3 centerOfMass = this.rigidbody.centerOfMass;
            centerOfMass.y = 0.075f;
            this.rigidbody.centerOfMass = centerOfMass;
        }
        if (Application.loadedLevel == 10)
        {
            Vector3 centerOfMass = this.rigidbody.centerOfMass;
            centerOfMass.y = 0.075f;
            this.rigidbody.centerOfMass = centerOfMass;
        }
        if (Application.loadedLevel == 11)
        {
            Vector3 centerOfMass = this.rigidbody.centerOfMass;
            centerOfMass.y = 0.075f;
            this.rigidbody.centerOfMass = centerOfMass;
        }
        if (Application.loadedLevel == 12)
        {
            Vector3 centerOfMass = this.rigidbody.centerOfMass;
            centerOfMass.y = 0.075f;
            this.rigidbody.centerOfMass = centerOfMass;
        }
        if (Application.loadedLevel == 13)
        {
            Vector3 centerOfMass = this.rigidbody.centerOfMass;
            centerOfMass.y = 0.075f;
            this.rigidbody.centerOfMass = centerOfMass;
        }
        if (Application.loadedLevel == 14)
        {
            Vector3 centerOfMass = this.rigidbody.centerOfMass;
            centerOfMass.y = 0.075f;
            this.rigidbody.centerOfMass = centerOfMass;
        }
        if (Application.loadedLevel == 15)
        {
            Vector3 centerOfMass = this.rigidbody.centerOfMass;
            centerOfMass.y = 0.075f;
            this.rigidbody.centerOfMass = centerOfMass;
        }
        if (Application.loadedLevel == 16)
        {
            Vector3 centerOfMass = this.rigidbody.centerOfMass;
            centerOfMass.y = 0.075f;
            this.rigidbody.centerOfMass = centerOfMass;
        }
        if (Application.loadedLevel == 17)
        {
            Vector3 centerOfMass = this.rigidbody.centerOfMass;
            centerOfMass.y = 0.075f;
            this.rigidbody.centerOfMass = centerOfMass;
        }
        if (Application.loadedLevel == 18)
        {
            Vector3 centerOfMass = this.rigidbody.centerOfMass;
            centerOfMass.y = 0.075f;
            this.rigidbody.centerOfMass = centerOfMass;
        }
        if (Application.loadedLevel == 19)
        {
            Vector3 centerOfMass = this.rigidbody.centerOfMass;
            centerOfMass.y = 0.075f;
            this.rigidbody.centerOfMass = centerOfMass;
        }
        if (Application.loadedLevel == 20)
        {
            Vector3 centerOfMass = this.rigidbody.centerOfMass;
            centerOfMass.y = 0.075f;
            this.rigidbody.centerOfMass = centerOfMass;
        }
        if (Application.loadedLevel == 21)
        {
            Vector3 centerOfMass = this.rigidbody.centerOfMass;
            centerOfMass.y = 0.075f;
            this.rigidbody.centerOfMass = centerOfMass;
        }
        if (Application.loadedLevel == 22)
        {
            Vector3 centerOfMass = this.rigidbody.centerOfMass;
            centerOfMass.y = 0.075f;
            this.rigidbody.centerOfMass = centerOfMass;
        }
        // Values 1 to 4 pick the body material; any other value leaves the material the scene
        // already has.
        if (tractorselection.texture_no == 1)
        {
            this.car_body.renderer.material = this.car1_D_texture;
        }
        else if (tractorselection.texture_no == 2)
        {
            this.car_body.renderer.material = this.car2_D_texture;
        }
        else if (tractorselection.texture_no == 3)
        {
            this.car_body.renderer.material = this.car3_D_texture;
        }
        else if (tractorselection.texture_no == 4)
        {
            this.car_body.renderer.material = this.car4_D_texture;
        }
    }

    public virtual void FixedUpdate()
    {
        // Handbrake must run after Controle because it overwrites the rear brake and motor torques
        // Controle just set, so a held handbrake wins over throttle.
        this.Controle();
        this.Handbrake();
        // Zeroing the x and z quaternion components leaves only y and w, so the rotation kept
        // describes turning about the vertical axis only.
        Quaternion rotation = this.transform.rotation;
        rotation.x = 0;
        this.transform.rotation = rotation;
        rotation = this.transform.rotation;
        rotation.z = 0;
        this.transform.rotation = rotation;
        // rpm / 60 * 360 gives degrees per second, and multiplying by the step length gives this
        // step's spin; for example, 60 rpm with a 0.02 s step turns the mesh 7.2 degrees.
        this.wheel_FL_Trans.Rotate(((this.wheel_FL.rpm / 60f) * 360f) * Time.deltaTime, 0f, 0f);
        this.wheel_FR_Trans.Rotate(((this.wheel_FR.rpm / 60f) * 360f) * Time.deltaTime, 0f, 0f);
        this.wheel_RL1_Trans.Rotate(((this.wheel_RL1.rpm / 60f) * 360f) * Time.deltaTime, 0f, 0f);
        this.wheel_RR1_Trans.Rotate(((this.wheel_RR1.rpm / 60f) * 360f) * Time.deltaTime, 0f, 0f);
        Vector3 frontLeftEuler = this.wheel_FL_Trans.localEulerAngles;
        frontLeftEuler.y = this.wheel_FL.steerAngle - frontLeftEuler.z;
        this.wheel_FL_Trans.localEulerAngles = frontLeftEuler;
        Vector3 frontRightEuler = this.wheel_FR_Trans.localEulerAngles;
        frontRightEuler.y = this.wheel_FR.steerAngle - frontRightEuler.z;
        this.wheel_FR_Trans.localEulerAngles = frontRightEuler;
    }

    public virtual void Update()
    {
    }

    public virtual void Controle()
    {
        // Circumference times rpm gives distance per minute, which is multiplied by 60 and divided
        // by 1000; with the radius in metres this is km/h. Example: radius 0.5 at 100 rpm gives
        // 3.1416 * 100 * 60 / 1000 = 18.85, rounded to 19.
        this.currentspeed = 6.2831855f * this.wheel_RL1.radius;
        this.currentspeed *= this.wheel_RL1.rpm;
        this.currentspeed *= 60f;
        this.currentspeed /= 1000f;
        this.currentspeed = Mathf.Round(this.currentspeed);
        // Drive torque is cut outside the open range between -maxreversespeed and topspeed; with
        // defaults, a reading of exactly 50 gives zero torque until the speed drops.
        if ((this.currentspeed < this.topspeed) && (this.currentspeed > -this.maxreversespeed))
        {
            this.wheel_RL1.motorTorque = this.maxtorque * TouchControl.moveCar;
            this.wheel_RR1.motorTorque = this.maxtorque * TouchControl.moveCar;
        }
        else
        {
            this.wheel_RL1.motorTorque = 0f;
            this.wheel_RR1.motorTorque = 0f;
        }
        // Mathf.Lerp clamps its factor to 0..1. With defaults, a body speed of 15 gives 15 / 30 =
        // 0.5 and a limit of 25 degrees, and any speed of 30 or more gives 15.
        float speedFactor = this.rigidbody.velocity.magnitude / this.lowestSpeedAtspeed;
        float steerAngle = Mathf.Lerp(this.lowspeedsteerangle, this.highspeedsteerangle, speedFactor);
        // SteeringControl keeps x in -1..1, so the steer angle never exceeds the limit; x = 0.5
        // against a 25 degree limit steers 12.5 degrees.
        steerAngle *= ((SteeringControl) this.joystickControl.GetComponent(typeof(SteeringControl))).x;
        this.wheel_FL.steerAngle = steerAngle;
        this.wheel_FR.steerAngle = steerAngle;
        // Only an input of exactly zero applies the rolling brake; any non-zero input, forward or
        // back, releases it.
        if (TouchControl.moveCar == 0)
        {
            this.wheel_RL1.brakeTorque = this.deceleration;
            this.wheel_RR1.brakeTorque = this.deceleration;
        }
        else
        {
            this.wheel_RL1.brakeTorque = 0f;
            this.wheel_RR1.brakeTorque = 0f;
        }
    }

    /// <summary>
    /// The Jump button or the touch handbrake flag sets braked for this step only; braked is
    /// recomputed on every call, so letting go frees the wheels on the next step.
    /// </summary>
    public virtual void Handbrake()
    {
        if (Input.GetButton("Jump") || TouchControl.handbrake)
        {
            this.braked = true;
        }
        else
        {
            this.braked = false;
        }
        if (this.braked)
        {
            // Full brake torque and zero drive on the rear pair; the front wheels are never
            // braked.
            this.wheel_RL1.brakeTorque = this.maxBrakeTorque;
            this.wheel_RR1.brakeTorque = this.maxBrakeTorque;
            this.wheel_RL1.motorTorque = 0f;
            this.wheel_RR1.motorTorque = 0f;
        }
    }
}
