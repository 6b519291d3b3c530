// Stand-in for Unity's uGUI (UnityEngine.UI): graphics hold their text, sprite and colour;
// a button's onClick and a slider's onValueChanged call their listeners. Nothing is drawn;
// the host prints the texts of active Text components as the screen.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public Font font;
        string shownText = "";

        public string text
        {
            get { return shownText; }
            set { shownText = value ?? ""; }
        }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public class RawImage : MaskableGraphic
    {
    }

    public class Selectable : MonoBehaviour
    {
        public virtual void OnSelect(BaseEventData eventData)
        {
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        public float minValue;
        public float maxValue = 1f;
        public SliderEvent onValueChanged = new SliderEvent();
        float sliderValue;

        // Clamped to minValue..maxValue; listeners hear of a change.
        public float value
        {
            get { return sliderValue; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == sliderValue)
                    return;
                sliderValue = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
    }
}
