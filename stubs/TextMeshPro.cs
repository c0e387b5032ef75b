// Stand-in for TextMeshPro's UI text (not its code): the members that the game's scripts call.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        public string text = "";
        public float characterSpacing;
    }
}
