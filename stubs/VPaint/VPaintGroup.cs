// Stand-in for the VPaint plug-in's VPaintGroup: an empty component that only marks a vertex-painted group.
using UnityEngine;

public class VPaintGroup : MonoBehaviour
{
}
