/*
 * Rerolls the value of the modification mutation boon held by the action element. The element is
 * read through the two accessors on each call, and the step ends after one frame.
 */
using System.Collections;

public class ActionElementSequenceModuleModificationMutation : ActionElementSequence
{
    public ActionElementModuleModificationMutation ActionElementModuleModificationMutation()
    {
        return ActionElement as ActionElementModuleModificationMutation;
    }

    public BoonModuleModificationMutation BoonModuleModificationMutation()
    {
        return ActionElementModuleModificationMutation().boonModuleModificationMutation;
    }

    public override void Start()
    {
        base.Start();
        name = "Value Mutation";
    }

    protected override IEnumerator Content()
    {
        BoonModuleModificationMutation().RandomizeValue();
        yield return null;
    }
}
