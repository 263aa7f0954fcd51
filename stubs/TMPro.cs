// Stand-in for TextMeshPro (TMPro), which runs only inside Unity: its text components, holding
// only their text.
using UnityEngine;

namespace TMPro
{
    /// <summary>
    /// A text shown by TextMeshPro.
    /// </summary>
    public class TMP_Text : Component
    {
        public string text;
    }

    /// <summary>
    /// A text in the world.
    /// </summary>
    public class TextMeshPro : TMP_Text
    {
    }

    /// <summary>
    /// A text on the UI canvas.
    /// </summary>
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
