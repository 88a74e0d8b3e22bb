// Stand-ins for Unity's UI, TextMeshPro and the Input System: only the members that DontBlink and
// the example use. Fades run for real in game time; keys are held between frames as a player does.
using System.Collections.Generic;

namespace UnityEngine
{
    public class CanvasRenderer
    {
        float from = 1f, to = 1f, start, duration;

        /// <summary>
        /// The alpha at the current game time, part way through the last cross-fade.
        /// </summary>
        public float GetAlpha() => duration <= 0f ? to : Mathf.Lerp(from, to, (Time.time - start) / duration);

        internal void CrossFade(float alpha, float duration)
        {
            from = GetAlpha();
            to = alpha;
            start = Time.time;
            this.duration = duration;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
        public CanvasRenderer canvasRenderer { get; } = new CanvasRenderer();
        public RectTransform rectTransform => transform as RectTransform;

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.CrossFade(alpha, duration);
    }

    public class Image : Graphic { }
}

namespace TMPro
{
    public enum TextAlignmentOptions { Center }
    public enum TextOverflowModes { Overflow }

    public class TMP_FontAsset : UnityEngine.Object { }

    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public TMP_FontAsset font;
        public float fontSize;
        public string text;
        public TextAlignmentOptions alignment;
        public TextOverflowModes overflowMode;
    }
}

namespace UnityEngine.InputSystem
{
    public enum Key { None, Space, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

    public class KeyControl
    {
        internal int pressFrame;

        public bool isPressed { get; internal set; }
        public bool wasPressedThisFrame => isPressed && pressFrame == Time.frameCount;
    }

    public class Keyboard
    {
        readonly Dictionary<Key, KeyControl> keys = new Dictionary<Key, KeyControl>();

        public static Keyboard current { get; } = new Keyboard();

        public KeyControl this[Key key] => keys.TryGetValue(key, out KeyControl control) ? control : keys[key] = new KeyControl();

        /// <summary>
        /// Presses or releases a key between frames; the next frame is the one its press began on.
        /// </summary>
        public void SetKey(Key key, bool down)
        {
            KeyControl control = this[key];
            if (down && !control.isPressed) control.pressFrame = Time.frameCount + 1;
            control.isPressed = down;
        }
    }
}
