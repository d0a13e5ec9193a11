/*
 * Shows one player character on a selection screen, either as a black silhouette with a question
 * mark and chains or as a named portrait that fades in with its unlock bar and slider.
 * SetToCharacter assigns the character, raises CharacterChanged and refreshes, and progression
 * cycle changes and screen layout changes also trigger a refresh. Subclasses can extend the locked
 * and unlocked visuals through the virtual methods.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public abstract class CharacterPreview : Basic, IHasFMODSound, IHasAnimator
{
	public PlayerCharacterConfiguration Character;

	[SerializeField]
	private Image _characterSprite;

	[SerializeField]
	private LocalizedDisplay _displayNameShadow;

	[SerializeField]
	private LocalizedDisplay _displayName;

	[SerializeField]
	private Image _questionMark;

	[SerializeField]
	private UnlockBarModulesCharacterPreview _unlockBar;

	[SerializeField]
	private UnlockSliderModulesCharacterPreview _slider;

	[SerializeField]
	private GameObject _lockAndChains;

	[SerializeField]
	private FMODSoundConfig fmodSoundConfig;

	[SerializeField]
	private Animator animator;

	[SerializeField]
	private Animator _characterSpriteAnimator;

	[SerializeField]
	private float _fadeTime = 0.3f;

	public event Action<PlayerCharacterConfiguration> CharacterChanged;

	public FMODSoundConfig SoundConfig => fmodSoundConfig;

	public Animator Animator => animator;

	public override void Start()
	{
		base.Start();
		BasicManager<ProgressionManager>.instance.CycleChanged += RefreshVisuals;
		BasicManager<ScreenManager>.instance.screenLayoutChanged.AddListener(RefreshVisuals);
		RefreshVisuals();
	}

	/// <summary>
	/// A null character is ignored and the previous one stays in place. CharacterChanged is raised
	/// before the sprite, animator and name are updated, so listeners see the new Character while
	/// the old visuals are still shown.
	/// </summary>
	public virtual void SetToCharacter(PlayerCharacterConfiguration character, bool playAnimations = false)
	{
		if (character == null)
		{
			return;
		}
		Character = character;
		this.CharacterChanged?.Invoke(Character);
		_characterSpriteAnimator.runtimeAnimatorController = character.SelectionScreenSpriteAnimator;
		_characterSprite.sprite = Character.SpriteBodyRegular;
		// For a character asset named Scout the key becomes name-Scout-twolines; the shadow and
		// the main label use the same key.
		_displayNameShadow.localizedStringID = "name-" + Character.name + "-twolines";
		_displayNameShadow.RefreshDisplayText();
		_displayName.localizedStringID = "name-" + Character.name + "-twolines";
		_displayName.RefreshDisplayText();
		RefreshVisuals();
		if (playAnimations && character.IsLocked())
		{
			SoundConfig?.Play("locked");
			Rattle();
		}
	}

	private void RefreshVisuals()
	{
		// With no Character assigned, the locked visuals are shown.
		if ((bool)Character && !Character.IsLocked())
		{
			SetToUnlockedVisuals();
		}
		else
		{
			SetToLockedVisuals();
		}
	}

	protected virtual void SetToLockedVisuals()
	{
		_displayNameShadow.display.enabled = false;
		_displayName.display.enabled = false;
		_displayName.DOKill();
		_displayName.display.DOColor(Color.black, 0f);
		_questionMark.enabled = true;
		_lockAndChains.SetActive(value: true);
		_characterSprite.DOKill();
		_characterSprite.DOColor(Color.black, 0f);
		_unlockBar.gameObject.SetActive(value: false);
		_slider.gameObject.SetActive(value: false);
	}

	protected virtual void SetToUnlockedVisuals()
	{
		_displayNameShadow.display.enabled = true;
		_displayName.display.enabled = true;
		// Running tweens are killed and the color snaps to black, then fades to white over
		// _fadeTime (0.3 seconds by default). Every refresh therefore replays the fade and also
		// plays the selected sound.
		_displayName.DOKill();
		_displayName.display.DOColor(Color.black, 0f);
		_displayName.display.DOColor(Color.white, _fadeTime);
		_questionMark.enabled = false;
		_lockAndChains.SetActive(value: false);
		_characterSprite.DOKill();
		_characterSprite.DOColor(Color.black, 0f);
		_characterSprite.DOColor(Color.white, _fadeTime);
		_unlockBar.gameObject.SetActive(value: true);
		_unlockBar.RedrawBits();
		_slider.gameObject.SetActive(value: true);
		_slider.RefreshSliderValue();
		SoundConfig?.Play("selected");
	}

	public void ExchangeValuesWithAnimator()
	{
	}

	public void Rattle()
	{
		Animator.SetTrigger("Rattle");
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		_displayName.DOKill();
		_characterSprite.DOKill();
		if (BasicManager<ProgressionManager>.IsInstanceValid)
		{
			BasicManager<ProgressionManager>.instance.CycleChanged -= RefreshVisuals;
		}
		if (BasicManager<ScreenManager>.IsInstanceValid)
		{
			BasicManager<ScreenManager>.instance.screenLayoutChanged.RemoveListener(RefreshVisuals);
		}
	}
}
