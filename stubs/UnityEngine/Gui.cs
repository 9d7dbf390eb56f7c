// Stand-in for Unity's immediate-mode GUI and Gizmos: nothing is drawn; controls answer what the caller passed
// (no click), but a slider follows the pointer held on it.
namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
    }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;

        public static void Box(Rect position, string text)
        {
        }

        public static void Label(Rect position, string text)
        {
        }

        public static void DrawTexture(Rect position, Texture image)
        {
        }

        // While the left button or a touch is held inside the rect (GUI rects are measured from the top of
        // the screen), the value under the pointer's x; otherwise the value given.
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            Vector2 pointer = Input.mousePosition;
            if (Input.touchCount > 0 && Input.GetTouch(0).phase < TouchPhase.Ended)
            {
                pointer = Input.GetTouch(0).position;
            }
            else if (!Input.GetMouseButton(0))
            {
                return value;
            }
            pointer.y = Screen.height - pointer.y;
            return position.Contains(pointer) ? Mathf.Lerp(leftValue, rightValue, (pointer.x - position.x) / position.width) : value;
        }
    }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float width)
        {
            return new GUILayoutOption();
        }

        public static void Label(string text, params GUILayoutOption[] options)
        {
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return false;
        }

        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options)
        {
            return selected;
        }

        public static void Space(float pixels)
        {
        }

        public static void BeginArea(Rect screenRect)
        {
        }

        public static void EndArea()
        {
        }

        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
        }

        public static void EndHorizontal()
        {
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawRay(Vector3 from, Vector3 direction)
        {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawIcon(Vector3 center, string name)
        {
        }
    }
}
