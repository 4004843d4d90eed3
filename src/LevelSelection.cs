/*
 * A static sound switch, on by default, that tests turn off.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelSelection : MonoBehaviour
{
    [NonSerialized]
    public static bool sound = true;
}
