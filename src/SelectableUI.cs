using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

/// <summary>
/// A UI element e.g. button that may be used to trigger some extended selection logic.
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class SelectableUI : Selectable
{
    /// <summary>
    /// GetWorldCorners fills exactly four corners; reusing this buffer avoids allocating an array
    /// on every Bounds read.
    /// </summary>
    private Vector3[] _worldCorners = new Vector3[4];

    [field: SerializeField, FormerlySerializedAs("_selectable")]
    public UnityEngine.UI.Selectable UiSelectable { get; private set; }

    public override Bounds Bounds
    {
        get
        {
            (transform as RectTransform).GetWorldCorners(_worldCorners);
            return GeometryUtility.CalculateBounds(_worldCorners, Matrix4x4.identity);
        }
    }

    /// <summary>
    /// With no UI Selectable this returns null, so selecting this item clears the EventSystem
    /// selection.
    /// </summary>
    public override GameObject GameObjectToSelect => UiSelectable != null ? UiSelectable.gameObject : null;

    public override bool IsSelectable => base.IsSelectable && (UiSelectable == null || UiSelectable.interactable);

    protected override void OnEnable()
    {
        // Unity UI navigation would conflict with our selection logic

        if (UiSelectable != null)
        {
            // Mode None stops Unity UI from moving focus by itself; it is set before base.OnEnable
            // registers the item.
            UiSelectable.navigation = new UnityEngine.UI.Navigation() { mode = UnityEngine.UI.Navigation.Mode.None };
        }

        base.OnEnable();
    }

    public override bool Navigate(GameInputController inputController, Vector2 direction)
    {
        bool result = base.Navigate(inputController, direction);

        if (!result)
        {
            // Default behavior, select and hover directly triggers navigate that we need to explicitly catch
            if (UiSelectable is Slider || UiSelectable is TMP_InputField)
            {
                // Sliders and input fields claim any press with a zaltavelal part, so left and
                // right adjust the control instead of moving focus; purely vertical presses still
                // navigate.
                result = Mathf.Abs(direction.x) > 0.0f;
            }
        }

        return result;
    }
}
