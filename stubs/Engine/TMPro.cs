// Stand-in for TextMesh Pro: plain text components holding their values, no renderer.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace TMPro {
    public class TMP_FontAsset : Object { }

    public abstract class TMP_InputValidator : ScriptableObject {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }

    public class TMP_Text : MonoBehaviour {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public TMP_FontAsset font { get; set; }
        public int sortingOrder { get; set; }
        public void SetText(string sourceText, bool syncTextInputBox = true) => text = sourceText;
    }

    public class TextMeshPro : TMP_Text { }
    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_Dropdown : MonoBehaviour {
        public class OptionData {
            public string text;
        }
        public class DropdownEvent : UnityEvent<int> { }

        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        int current;
        /// <summary>
        /// The value is stored as given, unlike TextMesh Pro, which clamps it to the options'
        /// range.
        /// </summary>
        public int value {
            get => current;
            set {
                if (current == value)
                    return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
        public void SetValueWithoutNotify(int input) => current = input;
        public void ClearOptions() => options.Clear();
        public void AddOptions(List<OptionData> optionList) => options.AddRange(optionList);
    }
}
