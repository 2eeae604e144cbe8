// Stand-in for CnControls' CnInputManager (the on-screen joystick and buttons asset), not its code: the axes and buttons
// answer from values the host's part sets, as if a player were touching the controls.
using System.Collections.Generic;
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        class ButtonState
        {
            public bool held;
            public int releaseFrame = -1;
        }

        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<string, ButtonState> buttons = new Dictionary<string, ButtonState>();

        // There is no smoothing here, so the raw and the smoothed value are the same.
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        public static bool GetButton(string buttonName) => buttons.TryGetValue(buttonName, out ButtonState b) && b.held;

        // True only during the frame in which the button went up.
        public static bool GetButtonUp(string buttonName) =>
            buttons.TryGetValue(buttonName, out ButtonState b) && b.releaseFrame == Time.frameCount;

        // Host side: set between frames, so Time.frameCount is the frame about to run.
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        public static void SetButton(string buttonName, bool pressed)
        {
            if (!buttons.TryGetValue(buttonName, out ButtonState b))
                buttons[buttonName] = b = new ButtonState();
            if (!pressed && b.held)
                b.releaseFrame = Time.frameCount;
            b.held = pressed;
        }

        public static void Reset()
        {
            axes.Clear();
            buttons.Clear();
        }
    }
}
