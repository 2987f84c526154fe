using DG.Tweening;
using UnityEngine;

/// <summary>
/// Moves between two set local positions: the initial state and the final state.
/// </summary>
public class AnimatedObject : MonoBehaviour
{
    public Vector3 initialPosition;
    public Vector3 finalPosition;
    public float duration = 0.5f;
    public Ease ease = Ease.InOutCubic;

    public void SwitchToIntialState()
    {
        transform.DOLocalMove(initialPosition, duration).SetEase(ease);
    }

    public void SwitchToFinalState()
    {
        transform.DOLocalMove(finalPosition, duration).SetEase(ease);
    }
}
