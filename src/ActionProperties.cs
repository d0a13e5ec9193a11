/*
 * Component that holds an action and returns it from Action().
 */
using UnityEngine;

public class ActionProperties : Basic {
    public Action action;

    public Action Action () {
        return action;
    }
}
