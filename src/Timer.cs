/*
 * Counts elapsed play time and writes it as minutes:seconds:hundredths to the TextMesh on this
 * object; at two minutes it sets the static timeup flag that Car_parked reads.
 */
using System;
using UnityEngine;

[Serializable]
public class Timer : MonoBehaviour
{
    public int minutes;
    public int seconds;
    public float miliseconds;
    public TextMesh timer;
    [NonSerialized]
    public static bool timeup;

    public virtual void Start()
    {
        this.timer = this.GetComponent(typeof(TextMesh)) as TextMesh;
        // The flag is static, so it is cleared at every scene start.
        timeup = false;
    }

    public virtual void Update()
    {
        if (!timeup)
        {
            this.Clock();
        }
        // This runs after Clock, so once minutes reaches 2 the clock stops advancing and timeup
        // stays set.
        if (this.minutes >= 2)
        {
            timeup = true;
        }
        else
        {
            timeup = false;
        }
    }

    public virtual void Clock()
    {
        // miliseconds grows by 100 per second. At 99 or more it resets and one second is added,
        // and a seconds value of 59 rolls over into the next minute.
        if (this.miliseconds >= 99f)
        {
            if (this.seconds >= 59)
            {
                this.minutes++;
                this.seconds = 0;
            }
            else if (this.seconds >= 0)
            {
                this.seconds++;
            }
            this.miliseconds = 0f;
        }
        this.miliseconds += Time.deltaTime * 100f;
        this.timer.text = this.minutes + ":" + this.seconds + ":" + (int) this.miliseconds;
    }
}
