/*
 * Integer range with a minimum and a maximum; the one-value constructor sets both ends.
 */
using UnityEngine;

public class ValuePair {
    public int minValue;
    public int maxValue;

    public ValuePair (int value) {
        minValue = value;
        maxValue = value;
    }

    public ValuePair (int minValue, int maxValue) {
        this.minValue = minValue;
        this.maxValue = maxValue;
    }

    /// <summary>
    /// Adds end to end, so 1-3 plus 2-5 gives 3-8; adding an int shifts both ends.
    /// </summary>
    public static ValuePair operator + (ValuePair firstPair, ValuePair secondPair) {
        return new ValuePair (firstPair.minValue + secondPair.minValue, firstPair.maxValue + secondPair.maxValue);
    }

    public static ValuePair operator + (ValuePair pair, int addendum) {
        return new ValuePair (pair.minValue + addendum, pair.maxValue + addendum);
    }

    /// <summary>
    /// Clamps each end at zero before printing, so -2 to 4 reads "0-4" and -3 to -3 reads "0".
    /// </summary>
    public string ToStringCappedAtZero()
    {
        if (minValue != maxValue) {
            return Mathf.Max(0, minValue) + "-" + Mathf.Max (0, maxValue);
        } else {
            return Mathf.Max (0, minValue).ToString ();
        }
    }

    /// <summary>
    /// Equal ends print as a single number.
    /// </summary>
    public override string ToString()
    {
        if (minValue != maxValue)
        {
            return minValue + "-" + maxValue;
        }
        else
        {
            return minValue.ToString();
        }
    }
}
