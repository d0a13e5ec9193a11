/*
 * Camp-screen exit button that is shown and clickable only while no valid TutorialManager instance
 * exists, and re-evaluates that state whenever RunManager raises runStarted.
 */
using UnityEngine;
using UnityEngine.UI;

public class CampScreenExitButton : UIButtonSpecificity
{
    public override bool IsVisible()
    {
        return BasicManager<TutorialManager>.IsInstanceValid == false;
    }
    
    public override bool IsInteractable()
    {
        return IsVisible();
    }
    
    public override void Start()
    {
        base.Start();
        BasicManager<RunManager>.instance.runStarted.AddListener(_uiButton.Refresh);
    }
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        // RunManager may already be gone during teardown, so the unhook is guarded.
        if (BasicManager<RunManager>.IsInstanceValid)
        {BasicManager<RunManager>.instance.runStarted.RemoveListener(_uiButton.Refresh);}
    }
}
