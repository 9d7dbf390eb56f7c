// Stand-in for the NGUI plug-in's UIProgressBar: a bar showing a value from 0 to 1.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public float value;
}
