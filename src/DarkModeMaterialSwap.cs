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
    /// Unsubscribes only on destroy, so a disabled and re-enabled text still follows the mode.
    /// </summary>
    private void OnDestroy() {
        GameManager.instance.setDarkModeEvent -= SetMaterial;
    }

    private void SetMaterial() {
        this.text.font = GameManager.instance.darkMode ? this.darkFont : this.lightFont;
    }
}
