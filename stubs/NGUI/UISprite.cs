// Stand-in for the NGUI plug-in's UISprite: a widget with a size in UI units.
using UnityEngine;

public class UISprite : MonoBehaviour
{
    // Width and height of the widget (NGUI's default widget is 100 x 100).
    public Vector2 localSize = new Vector2(100f, 100f);
}
