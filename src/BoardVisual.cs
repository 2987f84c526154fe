using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Draws the grid lines with a random sprite, tilt and opacity each time they are recoloured.
/// </summary>
public class BoardVisual : MonoBehaviour
{
    public float minOpacity;
    public float maxOpacity;
    public float minRot;
    public float maxRot;
    public Color[] colors;
    public GameObject[] horizLines;
    public GameObject[] vertLines;
    public Sprite[] lineChoices;
    // each line's angles before its first tilt, so that a new tilt replaces the last one
    private readonly Dictionary<GameObject, Vector3> restAngles = new Dictionary<GameObject, Vector3>();
    // Start is called before the first frame update
    void Start()
    {
        // Unsubscribing only in OnDestroy keeps a disabled and re-enabled board following dark-mode
        // changes.
        GameManager.instance.setDarkModeEvent += CheckDarkMode;
        CheckDarkMode();
        
    }

    private void OnDestroy()
    {
        GameManager.instance.setDarkModeEvent -= CheckDarkMode;
    }

    void CheckDarkMode() {
        // Only plain white or black lines are touched, whatever their opacity, so lines coloured by
        // SetColor keep their layer colour.
        Color lineColor = horizLines[0].GetComponent<SpriteRenderer>().color;
        lineColor.a = 1;
        if (lineColor == Color.white || lineColor == Color.black)
        {
            // Dark mode draws white lines and light mode black ones.
            Color bgColor = GameManager.instance.darkMode ? Color.white : Color.black;
            foreach (GameObject g in horizLines)
            {
                g.GetComponent<SpriteRenderer>().color = bgColor;
                // A zero-length fade sets the alpha at once, keeping the colour just assigned.
                g.GetComponent<SpriteRenderer>().DOFade(Random.Range(minOpacity, maxOpacity), 0);
                g.GetComponent<SpriteRenderer>().sprite = lineChoices[Random.Range(0, lineChoices.Length)];
                Tilt(g);
            }
            foreach (GameObject g in vertLines)
            {
                g.GetComponent<SpriteRenderer>().color = bgColor;
                g.GetComponent<SpriteRenderer>().DOFade(Random.Range(minOpacity, maxOpacity), 0);
                g.GetComponent<SpriteRenderer>().sprite = lineChoices[Random.Range(0, lineChoices.Length)];
                Tilt(g);
            }
        }
    }

    public void SetColor(int layer) {
        print(layer);
        // The layer wraps through the palette, so with 3 colours layer 4 uses colors[1].
        Color bgColor = colors[layer % colors.Length];
        foreach(GameObject g in horizLines) {
            g.GetComponent<SpriteRenderer>().color = bgColor;
            g.GetComponent<SpriteRenderer>().DOFade(Random.Range(minOpacity, maxOpacity), 0);
            g.GetComponent<SpriteRenderer>().sprite = lineChoices[Random.Range(0, lineChoices.Length)];
            Tilt(g);
        }
        foreach(GameObject g in vertLines) {
            g.GetComponent<SpriteRenderer>().color = bgColor;
            g.GetComponent<SpriteRenderer>().DOFade(Random.Range(minOpacity, maxOpacity), 0);
            g.GetComponent<SpriteRenderer>().sprite = lineChoices[Random.Range(0, lineChoices.Length)];
            Tilt(g);
        }
        // Runs afterwards so a white or black palette entry is switched to the dark-mode colour.
        CheckDarkMode();
    }

    // A tilt between minRot and maxRot from the line's rest angle.
    void Tilt(GameObject g) {
        if (!restAngles.ContainsKey(g)) restAngles[g] = g.transform.localEulerAngles;
        g.transform.localEulerAngles = restAngles[g] + new Vector3(0, 0, Random.Range(minRot, maxRot));
    }
}
