/*
 * At start, adds two AudioSources to this object and gives bg_clip to an AudioSource found on it;
 * nothing here plays either source.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelAudio : MonoBehaviour
{
    public AudioSource audio_source;
    public AudioSource audio_source1;
    public AudioClip bg_clip;
    public AudioClip start_clip;
    public AudioClip car_crash_clip;

    public virtual void Start()
    {
        this.audio_source = this.gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        this.audio_source1 = this.gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        this.audio_source.audio.clip = this.bg_clip;
    }

    public virtual void Update()
    {
    }
}
