/*
 * Live state of one progression cycle: the score earned toward it and the runs started, checked
 * against the points its cycle data requires.
 */
using UnityEngine;

public class GameCycle : MonoBehaviour
{
    public int ID;
    [SerializeField]
    [UnityEngine.Serialization.FormerlySerializedAsAttribute("_gameCycle")]
    public GameCycleData CycleData;
    [SerializeField]
    private int _currentScore;
    public int CurrentScore
    {
        get { return _currentScore; }
        set { _currentScore = value; }
    }
    public int ScoreToComplete { get { return CycleData.GetPointsToUnlock(ProgressionManager.SuccessfulRunPointEquivalent); } }
    public bool IsComplete { get { return CurrentScore >= ScoreToComplete; } }
    public int RunsStarted;
    /// <summary>
    /// Compares by reference against ProgressionManager's current cycle, not by ID.
    /// </summary>
    public bool IsCurrentCycle { get { return BasicManager<ProgressionManager>.instance.CurrentCycle == this; } }
}
