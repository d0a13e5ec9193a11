/*
 * A character preview on the selection screen that cycles through the available characters on
 * cycle button clicks or horizontal navigation, skipping the one shown in the other preview;
 * clicking it selects its selectable. Setting a character points the flavor, description and quote
 * displays at that character's strings, and locked visuals hide all three.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public class SelectionScreenCharacterPreview : CharacterPreview, IPointerClickHandler, IEventSystemHandler
{
	[SerializeField]
	private LocalizedDisplay _displayFlavor;

	[SerializeField]
	private LocalizedDisplay _displayDescription;

	[SerializeField]
	private LocalizedDisplay _displayQuote;

	[field: SerializeField]
	public SelectableUI Selectable { get; private set; }

	public override void Start()
	{
		base.Start();
		Selectable.InputNavigation += OnInputNavigation;
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		SelectionManager.SelectObject(Selectable, true);
	}

	public void CycleCharacters(int direction)
	{
		// Leaves out the other preview's current character, so cycling cannot land on the
		// character the other preview holds.
		List<PlayerCharacterConfiguration> list = (from x in BasicManager<PlayerCharacterSelectionManager>.instance.PlayerCharacters
			where x != BasicManager<PlayerCharacterSelectionManager>.instance.GetOtherPreview(this).Character
			select x).ToList();
		// If the current character is not in the list, IndexOf gives -1, so a step of 1 lands on
		// index 0 and a step of -1 wraps to the last entry.
		int num = list.IndexOf(base.Character);
		num += direction;
		// With four candidates, index 0 and direction -1 wraps to 3, and index 3 and direction 1
		// wraps to 0.
		if (num < 0)
		{
			num = list.Count - 1;
		}
		else if (num >= list.Count)
		{
			num = 0;
		}
		PlayerCharacterConfiguration characterConfig = list[num];
		BasicManager<PlayerCharacterSelectionManager>.instance.SetPreviewToCharacter(characterConfig, this, true);
	}

	/// <summary>
	/// Only zaltavelal input is handled and consumed; vertical input passes on to normal
	/// navigation.
	/// </summary>
	private void OnInputNavigation(GameInputController inputController, Vector2 direction, ref bool isConsumed)
	{
		if (Mathf.Abs(direction.x) > 0f)
		{
			// Any non-zero horizontal component counts, whatever its size, and becomes a single
			// step of -1 or 1.
			int cycleDirection = ((direction.x < 0f) ? (-1) : 1);
			CycleCharacters(cycleDirection);
			isConsumed = true;
		}
	}

	public override void SetToCharacter(PlayerCharacterConfiguration characterConfig, bool playAnimations = false)
	{
		base.SetToCharacter(characterConfig, playAnimations);
		// A null configuration leaves the three display IDs unchanged.
		if (!(characterConfig == null))
		{
			_displayFlavor.localizedStringID = "flavor-" + characterConfig.name;
			_displayFlavor.RefreshDisplayText();
			_displayDescription.localizedStringID = "description-" + characterConfig.name;
			_displayDescription.RefreshDisplayText();
			_displayQuote.localizedStringID = "quote-" + characterConfig.name;
			_displayQuote.RefreshDisplayText();
		}
	}

	protected override void SetToLockedVisuals()
	{
		base.SetToLockedVisuals();
		_displayFlavor.display.enabled = false;
		_displayDescription.display.enabled = false;
		_displayQuote.display.enabled = false;
	}

	protected override void SetToUnlockedVisuals()
	{
		base.SetToUnlockedVisuals();
		_displayFlavor.display.enabled = true;
		_displayDescription.display.enabled = true;
		_displayQuote.display.enabled = true;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		Selectable.InputNavigation -= OnInputNavigation;
	}
}
