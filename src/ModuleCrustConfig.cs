/*
 * Keeps a per-turn flag cleared by the global end-of-turn hook, which is subscribed in Start and
 * unsubscribed in OnDestroy only while the HookManager instance is still valid.
 */
using DG.Tweening;
using UnityEngine.Events;
using KBCore.Refs;

public class ModuleCrustConfig : BasicConfig 
{
    public bool hasCrustBeenBrokenThisTurn = false;

    public Module Module
    {
        get { return Entity as Module; }
    }

    public override void Start() {
        base.Start();
        HookManager.instance.onEndOfTurn.AddListener(ResetCrustBeenBrokenThisTurn);   
    }

    /// <summary>
    /// The turn argument is ignored, so every end of turn clears the flag.
    /// </summary>
    public void ResetCrustBeenBrokenThisTurn(BattleTurn turn) {
        hasCrustBeenBrokenThisTurn = false;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (HookManager.IsInstanceValid) {
            HookManager.instance.onEndOfTurn.RemoveListener(ResetCrustBeenBrokenThisTurn);
        }
    }
}
