/*
 * Builds a row of progress-bar bits for a character's module unlocks, one bit per unlock
 * requirement. The row shows when the character is unlocked with at least one unlock point, or
 * whenever the scope is AllUnlocked. Start subscribes visibility refreshes to cycle and
 * progression changes and builds the bits once; those events do not rebuild them. Bits come from
 * the base class's prefab and layout group and are tracked in its Bits list.
 */
using UnityEngine;
using UnityEngine.Events;

public class SelectionScreenSelectorUnlockBarModules : UnlockBarModulesAbstract
{
    public SelectionScreenSelector Selector;
    public PlayerCharacterConfiguration Character => Selector.RepresentedCharacter;

    public CharacterModuleUnlockController CharacterModuleUnlockController =>
        Character.ModuleUnlockController;

    public override bool IsVisible()
    {
        // && binds before ||, so AllUnlocked shows the bar whatever the lock state or point count.
        return !Character.IsLocked() && CharacterModuleUnlockController.TotalUnlockPoints > 0 ||
               BasicManager<ScopeManager>.instance.UnlockMode == UnlockMode.AllUnlocked;
    }

    public override void Start()
    {
        base.Start();
        BasicManager<ProgressionManager>.instance.CycleChanged += RefreshVisibility;
        BasicManager<ProgressionManager>.instance.progressionChanged.AddListener(RefreshVisibility);
        RedrawBits();
    }

    public void RedrawBits()
    {
        // Old bits are cleared first so repeated calls do not stack duplicates. On the error path
        // the row is left empty.
        DestroyBits();
        // Short-circuiting means the controller is not read when the character is missing.
        if (!Character || !CharacterModuleUnlockController)
        {
            Debug.LogError("Character or CharacterModuleUnlockController is null");
            return;
        }

        // Example: three requirements give three bits, and none gives an empty row.
        for (var x = 0; x < CharacterModuleUnlockController.ModuleUnlockRequirements.Count; x++) CreateBit();
    }

    protected void CreateBit()
    {
        var newBit = Instantiate(bitPrefab, layoutGroup);
        // The transform is reset after parenting, so the bit sits at layout-relative zero with no
        // rotation and unit scale.
        newBit.transform.localPosition = Vector3.zero;
        newBit.transform.localRotation = Quaternion.Euler(Vector3.zero);
        newBit.transform.localScale = Vector3.one;
        Bits.Add(newBit.GetComponent<UIElement>());
        // Only bits that carry this component are given the bar and character; other bit types
        // stay as instantiated.
        if (newBit.GetComponent<ProgressBarBitUnlockModuleSelectionScreenSelector>() != null)
        {
            var textScript = newBit.GetComponent<ProgressBarBitUnlockModuleSelectionScreenSelector>();
            textScript.UnlockBar = this;
            textScript.Character = Character;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        if (BasicManager<ProgressionManager>.IsInstanceValid)
        {
            BasicManager<ProgressionManager>.instance.CycleChanged -= RefreshVisibility;
            BasicManager<ProgressionManager>.instance.progressionChanged.RemoveListener(RefreshVisibility);
        }
    }
}
