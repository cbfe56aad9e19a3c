// Stand-in for TextMeshPro (TMPro): not its code. The two text types the game's scripts use,
// keeping their text and colour.
namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
