using UnityEngine;

namespace TELVOVIO.Engine
{
    public static class GraphicsUtilities
    {
        // Draws the cover asked for during the frame, in the GUI pass.
        private class CoverDrawer : MonoBehaviour
        {
            private void OnGUI()
            {
                if (!s_bCoverAsked)
                {
                    s_CoverColor = Color.clear;
                    return;
                }
                s_bCoverAsked = false;
                Color previous = GUI.color;
                GUI.color = s_CoverColor;
                GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), Texture2D.whiteTexture);
                GUI.color = previous;
            }
        }

        private static Color s_CoverColor = Color.clear;
        private static bool s_bCoverAsked;
        private static CoverDrawer s_Drawer;

        // The colour covering the screen this frame (clear when none).
        public static Color CoverColor
        {
            get { return s_CoverColor; }
        }

        // Covers the whole screen with the colour (its alpha as opacity) for this frame.
        public static void CoverScreenWithColor(Color p_color)
        {
            if (s_Drawer == null)
            {
                s_Drawer = new GameObject("ScreenCover").AddComponent<CoverDrawer>();
            }
            s_CoverColor = p_color;
            s_bCoverAsked = true;
        }
    }
}
