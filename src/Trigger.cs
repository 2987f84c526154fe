/*
 * Passes its triggerName to GameManager.triggerSystem whenever AddTrigger is invoked.
 */
using UnityEngine;
using UnityEngine.Events;

public class Trigger : MonoBehaviour
{
    public string triggerName;
    public void AddTrigger()
    {
        GameManager.triggerSystem.AddTrigger(triggerName);
    }
}
