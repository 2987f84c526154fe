using TMPro;
using UnityEngine;

public class DarkModeMaterialSwap : MonoBehaviour {
    [SerializeField]
    private TMP_FontAsset lightFont;
    [SerializeField]
    private TMP_FontAsset darkFont;
    [SerializeField]
    private TextMeshPro text;
    void Start() {
        GameManager.instance.setDarkModeEvent += SetMaterial;
        SetMaterial();
    }

    /// <summary>
    /// Unsubscribes on disable but subscribes only in Start, so after a re-enable this stays
    /// unsubscribed.
    /// </summary>
    private void OnDisable() {
        GameManager.instance.setDarkModeEvent -= SetMaterial;
    }

    private void SetMaterial() {
        this.text.font = GameManager.instance.darkMode ? this.darkFont : this.lightFont;
    }
}
