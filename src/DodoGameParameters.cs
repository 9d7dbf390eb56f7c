/*
 * Groups the gameplay, item, GUI and wave settings into one ScriptableObject asset.
 */
using TELVOVIO.Engine;
using UnityEngine;

public class DodoGameParameters : ScriptableObject
{
    public DodoGameplayParameters _GameplayParam;
    public ItemParameters _ItemParam;
    public GUIParameters _GUIParam;
    public DodoWaveParameters _WaveParam;
}
