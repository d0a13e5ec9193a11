/*
 * Localized display that is visible only while a valid TutorialManager instance exists; it
 * re-checks visibility each time RunManager raises runStarted, and unhooks on destroy if
 * RunManager still exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class CampScreenTutorialDisplay : LocalizedDisplaySpecificity
{
    public override bool IsVisible()
    {return BasicManager<TutorialManager>.IsInstanceValid;}

    public override void Start()
    {
        base.Start();
        BasicManager<RunManager>.instance.runStarted.AddListener(_localizedDisplay.RefreshVisibility);
    }
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<RunManager>.IsInstanceValid)
        {BasicManager<RunManager>.instance.runStarted.RemoveListener(_localizedDisplay.RefreshVisibility);}
    }
}
