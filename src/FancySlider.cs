/*
 * Wraps a Unity Slider and shows a display value, the slider value times multiplier plus offset,
 * in a text label. It also draws one dot prefab per whole step along its width. The label and dots
 * are rebuilt in Start and on every value change; SetBounds alone rebuilds neither.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FancySlider : MonoBehaviour
{
    public GameObject busStopPrefab;
    public GameObject text;
    public int multiplier = 1;
    public int offset;

    HashSet<GameObject> dots = new HashSet<GameObject>();

    void Start()
    {
        gameObject.GetComponent<Slider>().onValueChanged.AddListener((float a) =>
        {
            onValueChanged();
            setupDots();
        });

        onValueChanged();
        setupDots();
    }

    void onValueChanged() {
        text.GetComponent<TextMeshProUGUI>().text = GetFancyValue().ToString();
    }

    public void SetBounds(float min, float max, int multiplier, int offset) {
        Slider slider = gameObject.GetComponent<Slider>();
        slider.minValue = min;
        slider.maxValue = max;
        this.multiplier = multiplier; this.offset = offset;
    }



    void setupDots() {
        Slider slider = gameObject.GetComponent<Slider>();
        foreach (GameObject g in dots) {
            Destroy(g);
        }
        dots.Clear();
        float range = slider.maxValue - slider.minValue;
        float width = GetComponent<RectTransform>().rect.width;

        // Places one dot per step from 0 to range, spaced evenly from the left edge to the right.
        // Min 0 and max 4 on a 400-wide rect give x = -200, -100, 0, 100, 200.
        for(int i = 0; i <= range; i++) {
            GameObject busStop = Instantiate(busStopPrefab, transform);
            busStop.GetComponent<RectTransform>().localPosition = new Vector3((width / range) * (i) - width/ 2, 0, 0);
            dots.Add(busStop);
        }
    }

    public float GetFancyValue() {
        return gameObject.GetComponent<Slider>().value * multiplier + offset;
    }
    public float GetFancyValueNormalized() {
        Slider slider = gameObject.GetComponent<Slider>();
        return (slider.value + offset) / slider.maxValue;
    }

    public void SetFancyValue(float val) {
        Slider slider = gameObject.GetComponent<Slider>();
        // Reverses GetFancyValue, then rounds and clamps. With offset 1 and multiplier 2, a value
        // of 7 becomes 3.
        slider.value = Mathf.Clamp( Mathf.Round(((val - offset)) / multiplier), slider.minValue, slider.maxValue);
    }

    public void SetFancyValueNormalized(float val) {
        Slider slider = gameObject.GetComponent<Slider>();
        slider.value = Mathf.Clamp(Mathf.Round(val * (slider.maxValue) - offset), slider.minValue, slider.maxValue);

    }
}
