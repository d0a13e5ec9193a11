/*
 * Ends the run at the end of the demo: Enter sets the layout, deletes the save game, sends a
 * runFinished analytics event with the run duration and handicap, moves the game to the afterRun
 * phase and clears any salvaged module. A click then unloads every scene, loads the title
 * landscape and destroys the current run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HappeningSpecificityEndOfDemo : HappeningSpecificity
{
    public override void Enter()
    {
        base.Enter();
        
        BasicManager<ScreenManager>.instance.SetToLayout(ScreenModeLeft.modular, ScreenModeRight.events);
        // With the save removed, the finished demo run cannot be resumed.
        BasicManager<SavegameManager>.instance.RemoveSaveGame();
        AnalyticsManager.instance.SendAnalyticsEvent("runFinished", new Dictionary<string, object>
        {
            {"duration", BasicManager<RunManager>.instance.currentRun.timer.TimeInMinutesRounded()},
            {"handicap", BasicManager<RunManager>.instance.currentRun.RunHandicap.BattleRatingHandicap}
        });
        BasicManager<Game>.instance.GamePhase = GamePhase.afterRun;
        BasicManager<ModuleSalvageManager>.instance.RemoveSalvagedModule();
    }

    public override void Click()
    {
        base.Click();
        // The coroutine is owned by the Game instance rather than this component, so its lifetime
        // does not depend on this object, which the scene unload may destroy.
        BasicManager<Game>.instance.StartCoroutine(ReturnToTitleScreenFromEndOfDemo());
    }

    private IEnumerator ReturnToTitleScreenFromEndOfDemo()
    {
        // Each step is yielded, so the title landscape loads only after all scenes have been
        // unloaded.
        yield return BasicManager<Game>.instance.StartCoroutine(BasicManager<SceneManager>.instance.UnloadAllScenes());
        yield return BasicManager<ScreenManager>.instance.StartCoroutine(BasicManager<ScreenManager>.instance.LoadTitleLandscape());
        BasicManager<Game>.instance.GamePhase = GamePhase.title;
        BasicManager<ScreenManager>.instance.SetToLayout(ScreenModeLeft.title, ScreenModeRight.title);
        // The run is destroyed last, after the phase and layout have switched to the title.
        BasicManager<RunManager>.instance.DestroyCurrentRun();
    }
}
