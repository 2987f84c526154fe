/*
 * Pages through instruction notecards in a fading panel. Only the current card is active, and a
 * page label and arrow buttons show the position, with each button hidden at its end. Opening or
 * enabling resets to the first card, and the title screen closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class NotecardInstructionsUI : MonoBehaviour
{
    public Transform[] notecards;
    public int currentIndex = 0;
    public CanvasGroup group;
    public TextMeshProUGUI pageUI;
    public Button leftButton, rightButton;
    void Start()
    {
        GameManager.instance.titleScreenEvent += CloseInstructions;
         group.alpha = 0;
         group.blocksRaycasts = false;
    }

    private void OnEnable()
    {
        currentIndex = 0;
        UpdateNotecard();
    }

    public void OpenInstructions() {
        
        group.DOFade(1, 0.25f);
        group.blocksRaycasts = true;
        currentIndex = 0;
        UpdateNotecard();

    }
    public void CloseInstructions()
    {
        group.DOFade(0, 0.25f);
        group.blocksRaycasts = false;
    }

    public void IncrementNotecards() {
        currentIndex = Mathf.Min(currentIndex + 1, notecards.Length - 1);
        UpdateNotecard();
    }
    public void DecrementNotecards() {
        currentIndex = Mathf.Max(currentIndex - 1, 0);
        UpdateNotecard();

    }

    void UpdateNotecard() {
        for(int i = 0; i < notecards.Length; i++) {
            notecards[i].gameObject.SetActive(i == currentIndex);
        }
        // The label shows a 1-based page. With three cards and index 2 it reads 3/3, and only the
        // left button stays visible.
        pageUI.text = (currentIndex + 1) + "/" + notecards.Length;
        leftButton.gameObject.SetActive(currentIndex > 0);
        rightButton.gameObject.SetActive(currentIndex < notecards.Length - 1);
    }
}
