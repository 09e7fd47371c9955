// Stand-in for the on-screen joystick plug-in (CnControls): named virtual buttons and axes that
// the host, as the touch screen, sets. A press or release is seen in the first frame after it.
using System.Collections.Generic;

namespace CnControls
{
    public static class CnInputManager
    {
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        static readonly HashSet<string> s_Held = new HashSet<string>();
        static readonly HashSet<string> s_Down = new HashSet<string>();
        static readonly HashSet<string> s_Up = new HashSet<string>();

        public static float GetAxis(string name) => s_Axes.TryGetValue(name, out float v) ? v : 0f;
        public static bool GetButton(string name) => s_Held.Contains(name);
        public static bool GetButtonDown(string name) => s_Down.Contains(name);
        public static bool GetButtonUp(string name) => s_Up.Contains(name);

        public static void SetAxis(string name, float value) => s_Axes[name] = value;

        public static void Press(string name)
        {
            if (s_Held.Add(name)) s_Down.Add(name);
        }

        public static void Release(string name)
        {
            if (s_Held.Remove(name)) s_Up.Add(name);
        }

        // Called by the host after each frame: a press or release lasts one frame.
        public static void EndFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
        }
    }
}
