// Stand-in for the NGUI plug-in's UIRoot: the UI's root, with the fixed height of its virtual screen.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    // The enabled roots.
    public static List<UIRoot> list = new List<UIRoot>();

    public int manualHeight = 720;

    void OnEnable()
    {
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }
}
