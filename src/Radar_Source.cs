using UnityEngine;

/// <summary>
/// One marker of the radar and the big map. GameUI keeps these in a list and fixes their ids
/// through it, so Radar_target and GameUI share the same instance.
/// </summary>
[System.Serializable]
public class Radar_Source
{
    public Sprite sprite;
    public int sortingOrder;
    public Vector3 scale = Vector3.one;
    [HideInInspector] public Transform target;
    [HideInInspector] public Transform radar_icon;
    [HideInInspector] public int id_radar;
    [HideInInspector] public bool isInBorder;
}
