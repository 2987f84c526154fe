/*
 * Sets the TextMeshProUGUI on this object to "version" followed by Application.version when it
 * starts.
 */
using UnityEngine;
using TMPro;

public class versionNumberUI : MonoBehaviour
{
    TextMeshProUGUI text;

    void Start()
    {
        text = GetComponent<TextMeshProUGUI>();

        text.text = "version " + Application.version;
    }
}
