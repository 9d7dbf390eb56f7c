/*
 * Holds editor drawing colors for playable zones, trigger zones (fill and outline, selected or
 * not) and mole handles. Any color left unset keeps the Color default of (0, 0, 0, 0).
 */
using UnityEngine;

public class DodoEditorParameters : ScriptableObject
{
    public UnityEngine.Color PlayableZoneVerticalColor;
    public UnityEngine.Color PlayableZoneHorizontalColor;
    public UnityEngine.Color TriggerZoneColorSelected;
    public UnityEngine.Color TriggerZoneColorUnSelected;
    public UnityEngine.Color TriggerZoneOutlineColorSelected;
    public UnityEngine.Color TriggerZoneOutlineColorUnSelected;
    public UnityEngine.Color MoleHandleColor;

    public DodoEditorParameters()
    {
    }
}
