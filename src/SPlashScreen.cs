/*
 * Waits for a tap on the splash texture, then plays its clip; 0.5 seconds later it stores
 * Next_Screen in Preloader.level_int and loads that scene.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class SPlashScreen : MonoBehaviour
{
    public GUITexture Splash_screen;
    public int Next_Screen;
    public AudioSource audio_source;
    public AudioClip audio_clip;

    public virtual void Awake()
    {
    }

    public virtual void Start()
    {
        this.audio_source = Camera.mainCamera.gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        this.audio_source.clip = this.audio_clip;
        this.audio_source.playOnAwake = false;
    }

    public virtual void Update()
    {
        if (Input.GetMouseButtonDown(0) && this.Splash_screen.HitTest(Input.mousePosition))
        {
            // This click sound plays even when LevelSelection.sound is off.
            this.audio_source.PlayOneShot(this.audio_clip);
            this.StartCoroutine(this.LoadGamePlay(0.5f));
        }
    }

    public virtual IEnumerator LoadGamePlay(float time)
    {
        yield return new WaitForSeconds(time);
        Preloader.level_int = this.Next_Screen;
        Application.LoadLevel(this.Next_Screen);
    }
}
