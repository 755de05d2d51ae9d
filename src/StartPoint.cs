/*
 * Serializable name and Transform pair, editable in inspector arrays.
 */
using UnityEngine;

[System.Serializable]
public class StartPoint
{
    public string name;
    public Transform pos;
}
