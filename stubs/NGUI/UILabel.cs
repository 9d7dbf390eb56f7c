// Stand-in for the NGUI plug-in's UILabel: a widget showing a text.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}
