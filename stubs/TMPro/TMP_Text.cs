// Stand-in for TMPro: text components, which draw nothing and keep their text, colour and font.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] private string _text = "";
        [SerializeField] private TMP_FontAsset _font;

        public virtual string text
        {
            get => _text;
            set => _text = value;
        }

        public TMP_FontAsset font
        {
            get => _font;
            set => _font = value;
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_FontAsset : ScriptableObject
    {
    }
}
