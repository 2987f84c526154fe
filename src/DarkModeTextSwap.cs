/*
 * Colors a TMP_Text with blackColor while dark mode is on and lightColor otherwise, at Start and
 * on every setDarkModeEvent.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DarkModeTextSwap : MonoBehaviour {
    [SerializeField]
    private TMP_Text text;
    /// <summary>
    /// With these defaults, the text is black in light mode and white in dark mode.
    /// </summary>
    [SerializeField]
    private Color lightColor = Color.black;
    [SerializeField]
    private Color blackColor = Color.white;

    private void Start() {
        GameManager.instance.setDarkModeEvent += () => SetBackground(GameManager.instance.darkMode);
        SetBackground(GameManager.instance.darkMode);
    }

    private void SetBackground(bool darkModeOn) {
        this.text.color = darkModeOn ? this.blackColor : this.lightColor;
    }
}
