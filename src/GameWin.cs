/*
 * Shows a play-again button; a click on it plays a click sound when sound is enabled and, after a
 * 0.5 second coroutine delay, loads scene 0.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class GameWin : MonoBehaviour
{
    public GUITexture Playagain;
    public AudioClip audio_clip;

    public virtual void Update()
    {
        if (Input.GetMouseButtonDown(0) && this.Playagain.HitTest(Input.mousePosition))
        {
            if (LevelSelection.sound)
            {
                this.audio.PlayOneShot(this.audio_clip);
            }
            this.StartCoroutine(this.LoadGamePlay(0.5f));
        }
    }

    public virtual IEnumerator LoadGamePlay(float time)
    {
        yield return new WaitForSeconds(time);
        Application.LoadLevel(0);
    }
}
