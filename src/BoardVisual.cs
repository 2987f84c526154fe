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
    // Start is called before the first frame update
    void Start()
    {
        // Subscribing in Start but unsubscribing in OnDisable means a re-enabled board no longer
        // follows dark-mode changes.
        GameManager.instance.setDarkModeEvent += CheckDarkMode;
        CheckDarkMode();
        
    }

    private void OnDisable()
    {
        GameManager.instance.setDarkModeEvent -= CheckDarkMode;
    }

    void CheckDarkMode() {
        // Only plain white or black lines are touched, so lines coloured by SetColor keep their
        // layer colour.
        if (horizLines[0].GetComponent<SpriteRenderer>().color == Color.white || horizLines[0].GetComponent<SpriteRenderer>().color == Color.black)
        {
            // Dark mode draws white lines and light mode black ones.
            Color bgColor = GameManager.instance.darkMode ? Color.white : Color.black;
            foreach (GameObject g in horizLines)
            {
                g.GetComponent<SpriteRenderer>().color = bgColor;
                // A zero-length fade sets the alpha at once, keeping the colour just assigned.
                g.GetComponent<SpriteRenderer>().DOFade(Random.Range(minOpacity, maxOpacity), 0);
                g.GetComponent<SpriteRenderer>().sprite = lineChoices[Random.Range(0, lineChoices.Length)];
                // Rotate adds to the current angle, so each recolour tilts the lines further
                // instead of replacing the tilt.
                g.transform.Rotate(new Vector3(0, 0, Random.Range(minRot, maxRot)));
            }
            foreach (GameObject g in vertLines)
            {
                g.GetComponent<SpriteRenderer>().color = bgColor;
                g.GetComponent<SpriteRenderer>().DOFade(Random.Range(minOpacity, maxOpacity), 0);
                g.GetComponent<SpriteRenderer>().sprite = lineChoices[Random.Range(0, lineChoices.Length)];
                g.transform.Rotate(new Vector3(0, 0, Random.Range(minRot, maxRot)));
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
            g.transform.Rotate(new Vector3(0,0,Random.Range(minRot, maxRot)));
        }
        foreach(GameObject g in vertLines) {
            g.GetComponent<SpriteRenderer>().color = bgColor;
            g.GetComponent<SpriteRenderer>().DOFade(Random.Range(minOpacity, maxOpacity), 0);
            g.GetComponent<SpriteRenderer>().sprite = lineChoices[Random.Range(0, lineChoices.Length)];
            g.transform.Rotate(new Vector3(0, 0, Random.Range(minRot, maxRot)));
        }
        // Runs afterwards so a white or black palette entry is switched to the dark-mode colour.
        CheckDarkMode();
    }
}
