/*
 * At start, attaches a happening's physical representation to the modular screen and resets its
 * local scale, position and rotation so it sits at the parent's origin. If no screen manager
 * exists, it logs an error and stops.
 */
using UnityEngine;

public class HappeningRepresentationPhysicalLeftSide : RepresentationPhysical
{
    public Happening Happening => RepresentedObject as Happening;
    
    public override void Start()
    {
        base.Start();

        if (!ScreenManager.instance) { Debug.LogError("ScreenManager.instance is null"); return;}
        
        SetToModularScreen();
    }
    
    private void SetToModularScreen()
    {
        transform.SetParent(ScreenManager.instance.modularScreen.transform);
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.Euler(Vector3.zero);
    }
}
