/*
 * Provides a coroutine wait that first holds every frame while any tutorial window is open, then
 * waits the given seconds, shortened by the tutorial speed factor whenever a tutorial manager
 * exists.
 */
using System.Collections;
using UnityEngine;

public class TimingManager : BasicManager<TimingManager>
{
    public IEnumerator WaitForSeconds(float baseDuration)
    {
        while (TutorialManager.IsInstanceValid && TutorialManager.instance.openWindows.Count > 0)
        {
            yield return null;
        }

        if (TutorialManager.IsInstanceValid)
        {
            // With a factor of 2, a 2-second wait becomes 1 second; the scaling applies whether or
            // not a window was open.
            baseDuration /= TutorialManager.SPEED_FACTOR;
        }
        yield return new WaitForSeconds(baseDuration);
    }
}
