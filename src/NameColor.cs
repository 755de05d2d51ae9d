using System;
using UnityEngine;

/// <summary>
/// Outline colour of a speaker's name tag in the talk box.
/// </summary>
[Serializable]
public class NameColor
{
    public string cName;
    public Color color;
}
