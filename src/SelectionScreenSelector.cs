/*
 * A button that stands for one playable character; the other selector widgets read its character
 * and cycle. Clicking a character already held in either selection slot plays an error sound. Any
 * other click sets the selection manager's preview to that character.
 */
using UnityEngine;

public class SelectionScreenSelector : UIButton
{
    [SerializeField] private PlayerCharacterConfiguration _representedCharacter;
    public GameCycle ConnectedGameCycle;
    public PlayerCharacterConfiguration RepresentedCharacter => _representedCharacter;

    private PlayerCharacterSelectionManager SelectionManager => BasicManager<PlayerCharacterSelectionManager>.instance;

    public bool IsSelected()
    {
        return SelectionManager.SelectedCharacter1 == RepresentedCharacter ||
               SelectionManager.SelectedCharacter2 == RepresentedCharacter;
    }

    public override void Click()
    {
        base.Click();
        if (IsSelected())
        {
            // Play not allowed sound
            SoundConfig?.Play("error");
        }
        else
        {
            SelectionManager.SetPreviewToCharacter(RepresentedCharacter, true);
        }
    }

    /// <summary>
    /// The resource path is built from the configuration's string form. A missing asset, or one
    /// that is not a GameObject, gives null.
    /// </summary>
    public GameObject LoadPlayerCharacterPrefab()
    {
        return Resources.Load($"playercharacters/prefabs/{_representedCharacter}") as GameObject;
    }
}
