/*
 * Sets a SpriteRenderer's color to blackColor in dark mode and lightColor otherwise, once at Start
 * and again whenever setDarkModeEvent fires.
 */
using UnityEngine;

public class DarkModeSpriteColorSwap : MonoBehaviour {
    [SerializeField]
    SpriteRenderer renderer;
    [SerializeField]
    private Color lightColor = Color.black;
    [SerializeField]
    private Color blackColor = Color.white;
    private void Start() {
        // The lambda reads darkMode when the event fires, not when it subscribes.
        GameManager.instance.setDarkModeEvent += () => SetBackground(GameManager.instance.darkMode);
        SetBackground(GameManager.instance.darkMode);
    }

    private void SetBackground(bool darkModeOn) {
        this.renderer.color = darkModeOn ? this.blackColor : this.lightColor;
    }
}
