/*
 * Holds a string callback with its argument so the call can run later.
 */
using UnityEngine;
using System;
public class NetworkedAction {

    public Action<string> action;
    public string val;
    public NetworkedAction(Action<string> action, string val) {
        this.action = action;
        this.val = val;
    }

    public void performAction() {
        // A null callback is skipped and its value is dropped.
        if(action != null) {
            action(val);
        }
    }
}
