// Stand-in for Unity's UI (UnityEngine.UI): not Unity's code. Nothing is drawn: each element
// keeps the state the game's scripts set and read.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class ScrollRect : Behaviour
    {
        public bool horizontal = true;
        public float horizontalNormalizedPosition;
    }
}
