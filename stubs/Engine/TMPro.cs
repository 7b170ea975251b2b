// Stand-in for TextMesh Pro (TMPro): a text component that holds its text and opacity.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text = "";
        public float alpha = 1f;

        public void SetText(string sourceText) { text = sourceText; }
    }
}
