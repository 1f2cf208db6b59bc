// A stand-in of TextMeshPro, so that the scripts in src/ run here.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Component
    {
        public string text;

        public void SetText(string sourceText, bool syncTextInputBox = true) => text = sourceText;
    }
}
