/*
 * Starts the base sequence, then switches the game phase to gameplay.
 */
using UnityEngine;


public class RunSequence : BasicSequence
{
    public Run run;

    public override void Start()
    {
        base.Start();

        BasicManager<Game>.instance.GamePhase = GamePhase.gamePlay;
    }
}
