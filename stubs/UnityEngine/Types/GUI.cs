// Stand-in for Unity's immediate-mode GUI (UnityEngine: GUI, GUISkin, GUIStyle): no-ops; nothing is drawn and no button is ever pressed.
namespace UnityEngine
{
    public class GUIStyle
    {
        public int fontSize { get; set; }
    }

    public class GUISkin : Object
    {
        public GUIStyle button { get; set; } = new GUIStyle();
        public GUIStyle label { get; set; } = new GUIStyle();
    }

    public static class GUI
    {
        static GUISkin mSkin;

        public static Color color { get; set; } = Color.white;

        public static GUISkin skin
        {
            get { if (mSkin == null) mSkin = new GUISkin(); return mSkin; }
            set { mSkin = value; }
        }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
        public static void EndScrollView() { }
        public static void Label(Rect position, string text) { }
        public static bool Button(Rect position, string text) { return false; }
    }
}
