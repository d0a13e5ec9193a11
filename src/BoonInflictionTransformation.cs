/*
 * Changes an incoming infliction from one kind to another. MatchesType tells whether an infliction
 * is of the from kind, splitting graviton inflictions by the sign of their charge.
 * TransformationSequence then shows a world message, plays the transform sound, rewrites the
 * infliction through Transform and waits waitDuringTransformation seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoonInflictionTransformation : Boon
{
    public InflictionTransformation inflictionTransformationFrom;
    public InflictionTransformation inflictionTransformationTo;
    /// <summary>
    /// Seconds the sequence waits after transforming, timed through the timing manager.
    /// </summary>
    public float waitDuringTransformation = 0.3f;

    public virtual bool MatchesType(InflictionCharge incomingInfliction)
    {
        if (incomingInfliction.Type == InflictionChargeType.damage && inflictionTransformationFrom == InflictionTransformation.damage)
        {
            return true;
        }

        if (incomingInfliction.Type == InflictionChargeType.healing && inflictionTransformationFrom == InflictionTransformation.healing)
        {
            return true;
        }

        // A graviton infliction counts as positive if its charge value or its projected charge is
        // above zero; one with both at zero matches neither gravpos nor gravneg.
        if (incomingInfliction.Type == InflictionChargeType.gravitonInfliction)
        {
            if ((incomingInfliction.Charge && incomingInfliction.Charge.GetValue() > 0) || incomingInfliction.ProjectedCharge > 0)
            {
                if (inflictionTransformationFrom == InflictionTransformation.gravpos)
                {
                    return true;
                }
            }
        }

        if (incomingInfliction.Type == InflictionChargeType.gravitonInfliction)
        {
            if ((incomingInfliction.Charge && incomingInfliction.Charge.GetValue() < 0) || incomingInfliction.ProjectedCharge < 0)
            {
                if (inflictionTransformationFrom == InflictionTransformation.gravneg)
                {
                    return true;
                }
            }
        }

        if (incomingInfliction.Type == InflictionChargeType.power && inflictionTransformationFrom == InflictionTransformation.power)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Requires the infliction's target to be IRepresentable; the message key is built from the
    /// carrier's code, and the wait starts only after Transform has run.
    /// </summary>
    public IEnumerator TransformationSequence(InflictionSequenceCharge inflictionSequence, InflictionCharge infliction)
    {
        (infliction.Target as IRepresentable).RepresentationConfig.CreateWorldMessage("name-" + Carrier().Code, MessageType.action);
        SoundConfig?.Play("transform");
        Transform(infliction);

        yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(waitDuringTransformation));
    }

    public void Transform(InflictionCharge infliction)
    {
        // Abs is called on the charge value and the projected charge is made non-negative before
        // the switch, so each case starts from the same sign; for example, a projected charge of
        // -4 becomes 4 here.
        infliction.Charge?.value.Abs();
        infliction.ProjectedCharge = Mathf.Abs(infliction.ProjectedCharge);

        switch (inflictionTransformationTo)
        {
            case InflictionTransformation.damage:
                infliction.Type = InflictionChargeType.damage;
                infliction.LogLine("Transformed to damage by " + Carrier().Code, LogType.status);
                break;
            case InflictionTransformation.healing:
                infliction.Type = InflictionChargeType.healing;
                infliction.LogLine("Transformed to healing by " + Carrier().Code, LogType.status);
                break;
            case InflictionTransformation.gravpos:
                infliction.Type = InflictionChargeType.gravitonInfliction;
                infliction.LogLine("Transformed to gravpos by " + Carrier().Code, LogType.status);
                break;
            // Only gravneg flips the sign back, so that projected charge of 4 ends as -4.
            case InflictionTransformation.gravneg:
                infliction.Charge?.value.Invert();
                infliction.ProjectedCharge *= -1;
                infliction.Type = InflictionChargeType.gravitonInfliction;
                infliction.LogLine("Transformed to gravneg by " + Carrier().Code, LogType.status);
                break;
            case InflictionTransformation.power:
                infliction.Type = InflictionChargeType.power;
                infliction.LogLine("Transformed to power by " + Carrier().Code, LogType.status);
                break;
            // Other values keep the infliction's type, though the projected charge above has
            // already been made non-negative.
            default:
                break;
        }
    }
}
