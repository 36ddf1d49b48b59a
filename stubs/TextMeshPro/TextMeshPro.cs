// Stands in for TextMesh Pro's 3D text: it keeps the text and colour so the host can print them.
// SetText fills {0} and {1} with the numbers, as TextMesh Pro does. No rendering.
using System.Globalization;
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
        public float m_uvLineOffset;

        public void SetText(string text)
        {
            this.text = text;
        }

        public void SetText(string text, float arg0, float arg1 = 0f)
        {
            this.text = string.Format(CultureInfo.InvariantCulture, text, arg0, arg1);
        }

        public void ForceMeshUpdate()
        {
        }
    }
}
