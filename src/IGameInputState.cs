/*
 * Contract for one input state of a GameInputController, and each call receives that controller. A
 * state gets enter and suspend calls plus navigation with a direction vector, submit, cancel,
 * contextual, next and previous selection, and left and right fire.
 */
using UnityEngine;

/// <summary>
/// Generell interface seiner Input State
/// </summary>
public interface IGameInputState
{
    void EnterState(GameInputController inputController);
    void Navigate(GameInputController inputController, Vector2 navigationDirection);
    void Contextual(GameInputController inputController);
    void Submit(GameInputController inputController);
    void Cancel(GameInputController inputController);
    void SuspendState(GameInputController inputController);
    void SelectNext(GameInputController inputController);
    void SelectPrevious(GameInputController inputController);
    void FireRight(GameInputController inputController);
    void FireLeft(GameInputController inputController);
}
