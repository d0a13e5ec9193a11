using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Asset that turns an input-system callback into a Performed event carrying the asset itself, and
/// holds a serialized icon for display.
/// </summary>
[CreateAssetMenu(fileName = "InputActionButton", menuName = "BrataVia/Input/Actions/Button")]
public class InputActionButton : ScriptableObject
{
	public delegate void InputActionButtonEventHandler(InputActionButton inputAction);

	[field: SerializeField]
	public Sprite Icon { get; private set; }

	public event InputActionButtonEventHandler Performed;

	/// <summary>
	/// The callback context is ignored, so every call raises Performed with no filtering by phase.
	/// </summary>
	public void Perform(InputAction.CallbackContext context)
	{
		this.Performed?.Invoke(this);
	}
}
