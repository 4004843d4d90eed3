/*
 * Draws an on-screen steering wheel and turns it by the angle a finger sweeps around its centre.
 * Update tracks one finger by fingerId and adds each step's angular change to finalangle. Once the
 * finger lifts or leaves the touch area, finalangle eases back to zero. OnGUI draws the rotated
 * texture and publishes x = finalangle / 360, which Car_Controller multiplies into its steer
 * angle. The rects use GUI coordinates, with y counted from the top.
 */
using System;
using UnityEngine;

[Serializable]
public class SteeringControl : MonoBehaviour
{
    public Texture2D wheel;
    public Rect rect;
    public Rect touchrect;
    public Vector2 pivotpoint;
    public Vector2 tpos1;
    public Vector2 tpos2;
    public float finalangle;
    public float angletpos1;
    public float angletpos1final;
    public float angletpos2;
    public float angletpos2final;
    public float angletpos3final;
    public bool returning;
    public float factor = 1;
    /// <summary>
    /// -1 means no finger holds the wheel.
    /// </summary>
    public int fingerid = -1;
    public float x;

    public virtual void Start()
    {
    }

    public virtual void Awake()
    {
        Input.multiTouchEnabled = true;
        int width = Screen.width;
        int height = Screen.height;
        // Both tests can pass: 800 x 300 matches the first by width and the second by height, and
        // then the later, smaller layout is the one kept.
        if ((width > 480) || (height > 320))
        {
            this.rect = new Rect(20f, Screen.height - 300, 280f, 280f);
            this.touchrect = new Rect(10f, Screen.height - 315, 300f, 300f);
        }
        if ((width < 481) || (height < 321))
        {
            this.rect = new Rect(20f, Screen.height - 165, 160f, 160f);
            this.touchrect = new Rect(15f, Screen.height - 175, 175f, 175f);
        }
    }

    public virtual void Update()
    {
        this.pivotpoint = new Vector2(this.rect.x + (this.rect.width / 2f), this.rect.y + (this.rect.height / 2f));
        if (this.returning)
        {
            // At 250 degrees per second, a full 360 degree turn takes 1.44 seconds to return to
            // centre.
            this.finalangle = Mathf.MoveTowards(this.finalangle, 0f, Time.deltaTime * 250f);
        }
        int count = Input.touchCount;
        for (int index = 0; index < count; index++)
        {
            Touch touch = Input.GetTouch(index);
            // Touch positions count y from the bottom; flipping them makes them match the GUI
            // rects.
            Vector2 touchpos = new Vector2(touch.position.x, Screen.height - touch.position.y);
            if ((touch.phase == TouchPhase.Began) && this.touchrect.Contains(touchpos))
            {
                this.returning = false;
                this.tpos1 = touchpos;
                this.fingerid = touch.fingerId;
                Vector2 fromPivot1 = this.tpos1 - this.pivotpoint;
                // Angles are folded into 0..360 degrees, so -90 becomes 270.
                this.angletpos1 = Mathf.Atan2(fromPivot1.y, fromPivot1.x) * Mathf.Rad2Deg;
                if (this.angletpos1 < 0f)
                {
                    this.angletpos1 = 360f + this.angletpos1;
                }
                this.angletpos1final = this.angletpos1;
            }
            if ((touch.phase == TouchPhase.Moved) || (touch.phase == TouchPhase.Stationary))
            {
                if (this.touchrect.Contains(touchpos) && (touch.fingerId == this.fingerid))
                {
                    this.tpos2 = touchpos;
                    Vector2 fromPivot2 = this.tpos2 - this.pivotpoint;
                    this.angletpos2 = Mathf.Atan2(fromPivot2.y, fromPivot2.x) * Mathf.Rad2Deg;
                    if (this.angletpos2 < 0f)
                    {
                        this.angletpos2 = 360f + this.angletpos2;
                    }
                    this.angletpos2final = this.angletpos2;
                    // The change is wrapped into -180..180 so that crossing the 0/360 seam counts
                    // as a small turn: 10 minus 350 is -340, which becomes +20.
                    this.angletpos3final = this.angletpos2final - this.angletpos1final;
                    if (this.angletpos3final > 180f)
                    {
                        this.angletpos3final -= 360f;
                    }
                    if (this.angletpos3final < -180f)
                    {
                        this.angletpos3final += 360f;
                    }
                    this.finalangle += this.angletpos3final * this.factor;
                    // The current angle becomes the reference for the next step, so each step adds
                    // only new rotation.
                    this.angletpos1final = this.angletpos2final;
                    // The clamp to ±360 keeps x within -1..1.
                    this.finalangle = Mathf.Clamp(this.finalangle, -360f, 360f);
                }
            }
            if ((touch.phase != TouchPhase.Canceled) || (touch.phase != TouchPhase.Ended))
            {
                // A held finger leaving the touch area lets go of the wheel. A touch inside takes
                // over when no finger holds it, and the wheel turns from where that touch is.
                if ((touch.fingerId == this.fingerid) && !this.touchrect.Contains(touchpos))
                {
                    this.fingerid = -1;
                    this.returning = true;
                }
                if ((this.fingerid < 0) && this.touchrect.Contains(touchpos))
                {
                    this.returning = false;
                    this.fingerid = touch.fingerId;
                    Vector2 fromPivot = touchpos - this.pivotpoint;
                    this.angletpos1final = Mathf.Atan2(fromPivot.y, fromPivot.x) * Mathf.Rad2Deg;
                }
            }
            // A touch that ends inside the area releases the wheel, whichever finger was holding
            // it.
            if ((touch.phase == TouchPhase.Canceled) || (touch.phase == TouchPhase.Ended))
            {
                if ((touch.fingerId == this.fingerid) && this.touchrect.Contains(touchpos))
                {
                    this.fingerid = -1;
                    this.returning = true;
                }
                else if (this.touchrect.Contains(touchpos))
                {
                    this.fingerid = -1;
                    this.returning = true;
                }
            }
        }
    }

    public virtual void OnGUI()
    {
        // Restoring the saved matrix keeps later GUI drawing unrotated.
        Matrix4x4 matrix = GUI.matrix;
        GUIUtility.RotateAroundPivot(this.finalangle, this.pivotpoint);
        GUI.DrawTexture(this.rect, this.wheel);
        GUI.matrix = matrix;
        Debug.Log("finalangle :" + this.finalangle);
        // Car_Controller reads x in FixedUpdate, so it sees the value from the latest GUI pass.
        this.x = this.finalangle / 360f;
    }
}
