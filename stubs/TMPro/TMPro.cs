// Stand-in for TextMesh Pro's UI components: TMP_InputField and TextMeshProUGUI hold their text.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Behaviour
    {
        public string text = "";
    }

    public class TextMeshProUGUI : Graphic
    {
        public string text = "";
    }
}
