// A plain stand-in of Unity's UI, not Unity itself: what the game's scripts call.
using System;

namespace UnityEngine.UI {

    public class Text : Behaviour {
        public string text;
    }

    public class Image : Behaviour { }

    public class Slider : Behaviour {
        public float minValue = 0f, maxValue = 1f;
        float current;

        // Clamped to [minValue, maxValue].
        public float value {
            get => current;
            set => current = Math.Clamp(value, minValue, maxValue);
        }
    }
}
