using System;
using UnityEngine;

[Serializable]
public class tractorselection : MonoBehaviour
{
    // 0 keeps the scene's body material; 1 to 4 pick Car_Controller's materials.
    [NonSerialized]
    public static int texture_no;
}
