using System;
using UnityEngine;

/// <summary>
/// The saved progress: the scene index of the highest level unlocked. Scene 3 is level 1.
/// </summary>
[Serializable]
public class PlayerData : MonoBehaviour
{
    public static int getLevel()
    {
        return PlayerPrefs.GetInt("level", 3);
    }

    public static void SetLevel(int scene)
    {
        PlayerPrefs.SetInt("level", scene);
    }

    public static int getLevelMode(int scene)
    {
        return scene - 2;
    }

    public static int getCurrentNextLevel(int level)
    {
        return level + 1;
    }

    public static int getCurrentLevel(int level)
    {
        return level + 2;
    }
}
