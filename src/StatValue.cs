/*
 * Wraps increments of one statistic. Increment passes the amount to the supplied action, then
 * calls the fixed callback, then raises ValueIncremented for subscribers such as achievement
 * trackers. While a TutorialManager instance is valid, nothing is recorded and neither callback
 * nor event runs.
 */
using System;

public class StatValue
{
    private bool IsRecordingStats => !BasicManager<TutorialManager>.IsInstanceValid;

    private readonly Action<int> _incrementAction;
    private readonly System.Action _valueIncrementedCallback;

    public event System.Action ValueIncremented;

    public StatValue(Action<int> setAction, System.Action valueIncrementedCallback)
    {
        _incrementAction = setAction;
        _valueIncrementedCallback = valueIncrementedCallback;
    }

    public void Increment(int value = 1)
    {
        //No stats during Tutorial
        if (IsRecordingStats == false)
            return;

        _incrementAction?.Invoke(value);
        _valueIncrementedCallback?.Invoke();
        ValueIncremented?.Invoke();
    }
}
