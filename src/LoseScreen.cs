/*
 * Handles the two lose-screen buttons: Playagain reloads the current scene, and Levelselection
 * loads the scene index held in _levelselection.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class LoseScreen : MonoBehaviour
{
    public GUITexture Playagain;
    public GUITexture Levelselection;
    public int _levelselection;
    public AudioClip audio_clip;

    public virtual void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (this.Playagain.HitTest(Input.mousePosition))
            {
                if (LevelSelection.sound)
                {
                    this.audio.PlayOneShot(this.audio_clip);
                }
                // The 0.5 second wait lets the click sound start before the scene changes; both
                // buttons are tested on the same click, so overlapping textures would start both
                // coroutines.
                this.StartCoroutine(this.LoadGamePlay(0.5f));
            }
            if (this.Levelselection.HitTest(Input.mousePosition))
            {
                if (LevelSelection.sound)
                {
                    this.audio.PlayOneShot(this.audio_clip);
                }
                this.StartCoroutine(this.LevelSelect(0.5f));
            }
        }
    }

    public virtual IEnumerator LoadGamePlay(float time)
    {
        yield return new WaitForSeconds(time);
        Application.LoadLevel(Application.loadedLevel);
    }

    public virtual IEnumerator LevelSelect(float time)
    {
        yield return new WaitForSeconds(time);
        Application.LoadLevel(this._levelselection);
    }
}
