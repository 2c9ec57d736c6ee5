// Stand-in for TextMeshPro's TMP_Text: the text, its layout settings and how many characters show.
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions { Top }

    public class TMP_TextInfo
    {
        public int characterCount;
    }

    public class TMP_Text : Behaviour
    {
        public string text { get; set; } = "";
        public bool enableWordWrapping { get; set; }
        public TextAlignmentOptions alignment { get; set; }
        public int maxVisibleCharacters { get; set; } = 99999;
        public TMP_TextInfo textInfo { get; } = new TMP_TextInfo();

        /// <summary>Lays the text out again: every character of the text counts.</summary>
        public void ForceMeshUpdate() => textInfo.characterCount = text.Length;
    }
}
