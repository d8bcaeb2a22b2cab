// Stand-in for TextMeshPro: the text and input field components that the game's scripts use.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_InputField : MonoBehaviour
    {
        public string text = "";
        public Image image;
        public Action onEndEdit;
    }
}
