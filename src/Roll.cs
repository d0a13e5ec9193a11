/*
 * Describes a roll of `throws` dice, each with Die() faces, plus an optional modifier, and reports
 * its range: 2 dice of 6 with modifier 1 give 3 to 13, shown as "3-13". InstantiateSequence
 * creates the roll sequence and keeps it in lastRoll, and GetCharge reads from that sequence when
 * it exists. Save and load copy the die and modifier values through DataObjectRoll.
 */
using UnityEngine;

public class Roll : ActionElementQueuedSubsequence, IHasValue, IChargeReference, ISerializable {
    public int throws;
    public ValueObject die;
    public ValueObject modifier;

    public ActionElementSequenceRoll lastRoll;

    public int Die () {
        return die.GetValue ();
    }

    /// <summary>
    /// An unassigned modifier counts as zero in every range and throw.
    /// </summary>
    public int Modifier () {
        if (modifier) {
            return modifier.GetValue ();
        } else {
            return 0;
        }
    }

    /// <summary>
    /// Every die shows at least 1, so the minimum is one per throw plus the modifier.
    /// </summary>
    public int MinResult() {
        return throws + Modifier();
    }

    public virtual int MaxResult () {
        return throws * Die () + Modifier ();
    }

    public ValuePair ValueRange () {
        return new ValuePair (MinResult (), MaxResult ());
    }

    /// <summary>
    /// Projection uses the highest possible result, not an average.
    /// </summary>
    public int ProjectedCharge (AbilityInstruction instruction = null, BasicSequence sequence = null)
    {
        return MaxResult();
    }

    public Charge GetCharge(ChargeReferralMode mode, BasicSequence sequence) {
        // Without an instantiated roll sequence, the charge comes from a fresh Throw and a status
        // line is logged.
        if (!lastRoll) {
            sequence.LogLine ("[Roll] Roll has not been instantiated, returning exception roll value", LogType.status);
            return Charge.Instantiate(sequence, Throw (sequence));
        }

        return lastRoll.GetCharge(mode, sequence);
    }

    public override BasicSequence InstantiateSequence()
    {
        GameObject gameObject = new GameObject ();
        ActionElementSequenceRoll lastSequence = gameObject.AddComponent<ActionElementSequenceRoll> ();
        lastSequence.Source = this;
        lastRoll = lastSequence;
        return lastRoll;
    }

    public int Throw(BasicSequence sequence)
    {
        int val = 0;
        for (int i = 1; i <= throws; i++) {
            // Random.Range with ints excludes the upper bound, so each die lands in 1 to Die()
            // inclusive.
            val += Random.Range (1, Die () + 1);
        }
        val += Modifier ();
        return val;
    }

    public override string ToString()
    {
        if (MinResult() != MaxResult())
        {
            return MinResult() + "-" + MaxResult();
        } else
        {
            return MinResult().ToString();
        }
    }

    #region SaveAndLoad

    public void EstablishFromDataObject (DataObject dataObject) {
        DataObjectRoll dataObjectRoll = dataObject as DataObjectRoll;

        die.EstablishFromDataObject (dataObjectRoll.die);
        if (modifier) {
            modifier.EstablishFromDataObject (dataObjectRoll.modifier);
        }
    }

    /// <summary>
    /// The passed object must be a DataObjectRoll; the same instance is filled and returned.
    /// </summary>
    public DataObject ToDataObject (DataObject dataObject) {
        (dataObject as DataObjectRoll).die = die.ToDataObject (new DataObjectValue ()) as DataObjectValue;
        if (modifier) {
            (dataObject as DataObjectRoll).modifier = modifier.ToDataObject (new DataObjectValue ()) as DataObjectValue;
        }
        return dataObject as DataObjectRoll;
    }

    #endregion
}
