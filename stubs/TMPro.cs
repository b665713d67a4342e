// A plain stand-in for TextMesh Pro, not the real one: text components that hold their text and
// colour (nothing is drawn), and the base class of input validators.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;

        public void SetText(string sourceText) => text = sourceText;
    }

    public class TextMeshPro : TMP_Text { }

    public class TextMeshProUGUI : TMP_Text { }

    /// <summary>
    /// An input field hands each typed character to Validate; the field keeps the text and caret
    /// that Validate leaves, and a returned 0 refuses the character.
    /// </summary>
    public abstract class TMP_InputValidator
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }
}
