/*
 * Tints a UI Image with blackColor while dark mode is on and lightColor otherwise, reading
 * GameManager's darkMode afresh at Start and on each setDarkModeEvent.
 */
using UnityEngine;
using UnityEngine.UI;

public class DarkModeColorSwap : MonoBehaviour {
    [SerializeField]
    private Image image;
    [SerializeField]
    private Color lightColor = Color.black;
    [SerializeField]
    private Color blackColor = Color.white;

    private void Start() {
        GameManager.instance.setDarkModeEvent += SetBackground;
        SetBackground();
    }

    /// <summary>
    /// Removes the handler so the event no longer calls into this destroyed component.
    /// </summary>
    private void OnDestroy() {
        GameManager.instance.setDarkModeEvent -= SetBackground;
    }

    private void SetBackground() {
        bool darkModeOn = GameManager.instance.darkMode;
        image.color = darkModeOn ?  this.blackColor : this.lightColor;
    }
}
