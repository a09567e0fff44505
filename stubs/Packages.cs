// Stand-ins for the UI packages the scripts use: TextMeshPro, Vector Graphics and UIEffect. Each
// only holds its colours and draws nothing.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro {
    public class TextMeshProUGUI : Graphic { }
}

namespace Unity.VectorGraphics {
    public class SVGImage : Graphic { }
}

namespace Coffee.UIExtensions {
    public class UIEffect : MonoBehaviour {
        public Color effectColor { get; set; } = Color.white;
        public float colorFactor { get; set; } = 1f;
    }
}
