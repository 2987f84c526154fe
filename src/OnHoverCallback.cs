/*
 * Forwards pointer enter and exit events to optional actions that other code assigns; an action
 * left unassigned is skipped.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OnHoverCallback : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public System.Action OnEnter;
    public System.Action OnExit;

    public void OnPointerEnter(PointerEventData eventData)
    {
        OnEnter?.Invoke();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        OnExit?.Invoke();
    }
}
