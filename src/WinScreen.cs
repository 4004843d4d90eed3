/*
 * Handles the win-screen buttons. Each records a target level in Preloader.level_int: this scene's
 * index to replay, or the next index to advance. After 0.5 seconds it then loads the scene
 * numbered Preloader.perloader_int.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class WinScreen : MonoBehaviour
{
    public GUITexture Playagain;
    public GUITexture NextLevel;
    public int level;
    public AudioClip audio_clip;

    public virtual void Start()
    {
        // The index is captured at start, so both buttons work from the scene this screen appeared
        // in.
        this.level = Application.loadedLevel;
    }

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
                this.StartCoroutine(this.LoadGamePlay(0.5f));
            }
            if (this.NextLevel.HitTest(Input.mousePosition))
            {
                if (LevelSelection.sound)
                {
                    this.audio.PlayOneShot(this.audio_clip);
                }
                this.StartCoroutine(this.NextLevelSelect(0.5f));
            }
        }
    }

    public virtual IEnumerator LoadGamePlay(float time)
    {
        yield return new WaitForSeconds(time);
        Preloader.level_int = this.level;
        Application.LoadLevel(Preloader.perloader_int);
    }

    public virtual IEnumerator NextLevelSelect(float time)
    {
        yield return new WaitForSeconds(time);
        // The next level is the following build index, so scene 7 leads to 8.
        Preloader.level_int = this.level + 1;
        Application.LoadLevel(Preloader.perloader_int);
    }
}
