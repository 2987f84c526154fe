/*
 * Holds named one-shot flags. AddTrigger sets a name, and adding it twice still leaves one flag.
 * GetTriggerOn reports whether the name was set and clears it, so a second query returns false
 * until the name is added again.
 */
using System.Collections.Generic;

public class TriggerManager {

    public HashSet<string> activeTriggers;

    public TriggerManager(){
        activeTriggers = new();
    }
    
    public void AddTrigger(string triggerName){
        activeTriggers.Add(triggerName);
    }

    public bool GetTriggerOn(string triggerName){
        var ret = activeTriggers.Contains(triggerName);
        
        activeTriggers.Remove(triggerName);

        return ret;
    }
}
