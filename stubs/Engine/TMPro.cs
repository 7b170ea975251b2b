// Stand-in for TextMesh Pro (TMPro): a text component that holds its text and colour.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
        public float alpha = 1f;

        public void SetText(string sourceText) { text = sourceText; }
    }
}
