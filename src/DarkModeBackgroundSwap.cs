/*
 * Shows one of two background objects: the dark one while GameManager's darkMode is on and the
 * light one otherwise. It applies this at Start and again on each setDarkModeEvent.
 */
using UnityEngine;

public class DarkModeBackgroundSwap : MonoBehaviour {
    [SerializeField]
    private GameObject lightBackground;
    [SerializeField]
    private GameObject darkBackground;

    private void Start() {
        GameManager.instance.setDarkModeEvent += () => SetBackground(GameManager.instance.darkMode);
        SetBackground(GameManager.instance.darkMode);
    }

    private void SetBackground(bool darkModeOn) {
        this.lightBackground.SetActive(!darkModeOn);
        this.darkBackground.SetActive(darkModeOn);
    }
}
