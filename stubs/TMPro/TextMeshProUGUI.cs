// Stand-in for TextMesh Pro's UI text (TMPro): a component that holds what it shows.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text = string.Empty;
    }
}
