using System;
using UnityEngine;

/// <summary>
/// A colour as the slot info sends it, each channel from 0 to 1.
/// </summary>
[Serializable]
public class NET_Color
{
    public float r;
    public float g;
    public float b;
    public float a = 1f;

    public Color Color
    {
        get { return new Color(r, g, b, a); }
    }
}
