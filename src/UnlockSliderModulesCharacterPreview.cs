using UnityEngine;

/// <summary>
/// Module unlock slider for the character shown in a preview.
/// </summary>
public class UnlockSliderModulesCharacterPreview : UnlockSliderModulesAbstract
{
	[SerializeField]
	private CharacterPreview _preview;

	public PlayerCharacterConfiguration Character
	{
		get
		{
			if ((bool)_preview)
			{
				return _preview.Character;
			}
			return null;
		}
	}

	/// <summary>
	/// A missing preview makes Character null, and this property then returns null.
	/// </summary>
	public override BasicModuleUnlockController ModuleUnlockController => Character != null ? Character.ModuleUnlockController : null;
}
