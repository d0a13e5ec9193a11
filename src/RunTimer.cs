using System;
using UnityEngine;

public class RunTimer : MonoBehaviour
{
    public float timeInSeconds;
    public double TimeInMinutesDecimal()
    {
        // Rounded to two decimals, so 90 seconds give 1.5.
        return Math.Round(timeInSeconds / 60, 2);
    }

    public int TimeInMinutesRounded()
    {
        return Mathf.RoundToInt(timeInSeconds / 60f);
    }

    public void Update()
    {
        // Dividing by timeScale counts real time while the game is slowed; at timeScale zero
        // nothing is added.
        if (Time.timeScale > 0f)
            timeInSeconds += Time.deltaTime / Time.timeScale;
    }

    protected void TickUp()
    {
        timeInSeconds += 1;
    }

    public void OnDestroy()
    {
    }
}
