/*
 * A click on the hi texture logs a message and replaces that texture with hello.
 */
using System;
using UnityEngine;

[Serializable]
public class Test : MonoBehaviour
{
    public Texture hello;
    public GUITexture hi;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        if (Input.GetMouseButtonDown(0) && this.hi.HitTest(Input.mousePosition))
        {
            Debug.Log("hhghdh");
            this.hi.texture = this.hello;
        }
    }
}
