using UnityEngine;

/// <summary>
/// Condition to check whether the crust has been broken this turn (true) or not (false)
/// </summary>
public class ConditionCrustHasBeenBrokenThisTurn : Condition {

    /// <summary>
    /// Reference to the crust config containing the information whether or not
    /// the crust has been broken yet this turn
    /// </summary>
    public ModuleCrustConfig crustSource;

    public override void Start()
    {
        base.Start();

        // warn on error
        if (!crustSource)
            Debug.LogError("No crust source set for " + name, this);
    }

    /// <summary>
    /// Reads the flag kept on crustSource; an unset source fails here as well as being logged in
    /// Start.
    /// </summary>
    public override bool Met(BasicSequence sequence, Basic injectedObject = null)
    {
        return crustSource.hasCrustBeenBrokenThisTurn;
    }
}
