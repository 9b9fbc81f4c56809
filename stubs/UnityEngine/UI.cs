// Stand-in for Unity's engine: the UI components the scripts use. Nothing renders; each keeps
// the state the scripts set and read.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        [SerializeField] private Color colorValue = new Color(1f, 1f, 1f, 1f);

        public Color color
        {
            get { return colorValue; }
            set { colorValue = value; }
        }

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite spriteValue;
        [SerializeField] private float fillAmountValue = 1f;

        public Sprite sprite
        {
            get { return spriteValue; }
            set { spriteValue = value; }
        }

        public float fillAmount
        {
            get { return fillAmountValue; }
            set { fillAmountValue = Mathf.Clamp01(value); }
        }
    }

    public class RawImage : Graphic
    {
        [SerializeField] private Texture textureValue;

        public Texture texture
        {
            get { return textureValue; }
            set { textureValue = value; }
        }
    }

    public class Text : Graphic
    {
        [SerializeField] private string textValue = string.Empty;

        public string text
        {
            get { return textValue; }
            set { textValue = value; }
        }
    }

    public class Selectable : MonoBehaviour
    {
        [SerializeField] private bool interactableValue = true;

        public bool interactable
        {
            get { return interactableValue; }
            set { interactableValue = value; }
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent onClickEvent = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return onClickEvent; }
        }
    }

    public class Slider : Selectable
    {
        [SerializeField] private float minValueValue;
        [SerializeField] private float maxValueValue = 1f;
        [SerializeField] private float sliderValue;

        public float value
        {
            get { return sliderValue; }
            // Unlike Unity's Slider, setting the value here only clamps it to the serialized
            // range: it raises no onValueChanged event and never rounds to whole numbers.
            set { sliderValue = Mathf.Clamp(value, minValueValue, maxValueValue); }
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        [SerializeField] private RectTransform contentValue;

        public RectTransform content
        {
            get { return contentValue; }
            set { contentValue = value; }
        }
    }
}
