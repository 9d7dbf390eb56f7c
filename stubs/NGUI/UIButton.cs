// Stand-in for the NGUI plug-in's UIButton: runs its onClick list when NGUI sends it the OnClick message.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    [SerializeField]
    private bool mIsEnabled = true;

    // A button takes clicks only while it and its component are enabled.
    public bool isEnabled
    {
        get { return enabled && mIsEnabled; }
        set { mIsEnabled = value; }
    }

    void OnClick()
    {
        if (isEnabled)
        {
            EventDelegate.Execute(onClick);
        }
    }
}
