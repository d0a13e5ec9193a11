/// <summary>
/// Chooses one of two actions when queuing: if the condition config is met against the parent
/// sequence, the first action queues its sub-sequence, otherwise the second.
/// </summary>
public class ActionForked : ActionAbstract {

    public ActionAbstract actionIfConditionsAreMet;
    public ActionAbstract actionIfConditionAreNotMet;

    public override bool CanBeExecuted(ActionFactuality factuality, BasicSequence sequence)
    {
        // Always executable, because the branch is settled only in QueueSubSequence.
        return true;
    }

    public override BasicSequence QueueSubSequence (BasicSequence parentSequence, Basic injectedObject = null)
    {
        if (ConditionConfig.Met (parentSequence))
        {
            return actionIfConditionsAreMet.QueueSubSequence (parentSequence);
        } else
        {
            return actionIfConditionAreNotMet.QueueSubSequence (parentSequence);
        }
    }
}
