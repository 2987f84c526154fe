/*
 * Swaps the sprite on a UI Image between blackSprite in dark mode and lightSprite otherwise, at
 * Start and on each setDarkModeEvent.
 */
using UnityEngine;
using UnityEngine.UI;

public class DarkModeSpriteSwap : MonoBehaviour  {
    [SerializeField]
    Sprite lightSprite;
    [SerializeField]
    Sprite blackSprite;
    [SerializeField]
    Image text;

    private void Start() {
        GameManager.instance.setDarkModeEvent += () => SetBackground(GameManager.instance.darkMode);
        // Applies the current mode right away, since subscribing alone changes nothing until the
        // event fires.
        SetBackground(GameManager.instance.darkMode);
    }

    private void SetBackground(bool darkModeOn) {
        this.text.sprite = darkModeOn ? this.blackSprite : this.lightSprite;
    }
}
