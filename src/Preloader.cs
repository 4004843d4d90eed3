/*
 * On Start, asks to load the scene held in level_int.
 */
using System;
using UnityEngine;

[Serializable]
public class Preloader : MonoBehaviour
{
    [NonSerialized]
    public static int level_int;
    [NonSerialized]
    public static int perloader_int = 2;

    public virtual void Start()
    {
        Application.LoadLevel(level_int);
    }
}
