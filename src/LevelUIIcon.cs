/*
 * Picks a level icon's sprite from the level's content type and controls its visibility.
 * Subscriptions are made in OnEnable and undone in OnDisable, so the icon reacts only while
 * enabled. Cheat toggles, level changes and sequence changes re-check visibility, and content
 * changes re-pick the sprite.
 */
using UnityEngine;

public class LevelUIIcon : IconSpecificity
{
	[SerializeField]
	private LevelUI _levelUI;
	public Level Level => _levelUI.Level;

	[SerializeField]
	private Sprite _spriteCampVisit;
	[SerializeField]
	private Sprite _spriteBattle;
	[SerializeField]
	private Sprite _spriteBoss;
	[SerializeField]
	private Sprite _spriteStore;
	[SerializeField]
	private Sprite _spriteQuestionMark;
	[SerializeField]
	private Sprite _spriteCrown;
	[SerializeField]
	private Sprite _spriteExplosion;

    /// <summary>
    /// Visible under cheat mode, inside the current chapter, or when the level can be entered; any
    /// one condition is enough.
    /// </summary>
    public override bool IsVisible { get { 
		return BasicManager<CheatManager>.instance.CheatMode
		|| BasicManager<WorldManager>.instance.CurrentChapter == Level.Chapter
		|| Level.CanBeEntered(); } }

    protected void OnEnable()
    {
		BasicManager<CheatManager>.instance.ToggledCheatMode += _icon.RefreshVisibility;
        BasicManager<WorldManager>.instance.LevelChanged.AddListener(_icon.RefreshVisibility);
        BasicManager<SequenceQueue>.instance.LevelSequenceChanged.AddListener(OnLevelSequenceChanged);
		Level.ContentChanged += RefreshIcon;
		RefreshIcon();
    }

    private void OnLevelSequenceChanged(LevelSequence oldSequence, LevelSequence newSequence)
    {
		_icon.RefreshVisibility();
    }

    private void RefreshIcon()
	{
		// Checks run in order, so a level that is its chapter's comingFromCamp level shows the
		// camp sprite whatever its content is.
		if(Level.Content is LevelContentCampVisit || (Level.Chapter && Level == Level.Chapter.layoutController.comingFromCamp))
		{
			_icon.image.sprite = _spriteCampVisit;
		}
		else if(Level.Content is LevelContentBattle levelContentBattle)
		{
			// Battles split on the boss flag: boss battles get the boss sprite and all others the
			// battle sprite.
			if(levelContentBattle.isBossBattle)
			{
				_icon.image.sprite = _spriteBoss;
			}
			else
			{
				_icon.image.sprite = _spriteBattle;
			}
		}
		else if (Level.Content is LevelContentStoreModular)
		{
			_icon.image.sprite = _spriteStore;
		}
		else if (Level.Content is LevelContentHappening endHappening && (endHappening.code == "happening-endofrun" || endHappening.code == "happening-endofgame"))
		{
			_icon.image.sprite = _spriteCrown;
		}
		else if (Level.Content is LevelContentHappening epilogueHappening && epilogueHappening.code == "happening-epilogue")
		{
			// The epilogue happening gets the explosion sprite; any content not matched above
			// falls back to the question mark.
			_icon.image.sprite = _spriteExplosion;
		}
		else
		{
			_icon.image.sprite = _spriteQuestionMark;
		}
	}

    protected void OnDisable()
    {
		BasicManager<CheatManager>.instance.ToggledCheatMode -= _icon.RefreshVisibility;
        BasicManager<WorldManager>.instance.LevelChanged.RemoveListener(_icon.RefreshVisibility);
        BasicManager<SequenceQueue>.instance.LevelSequenceChanged.RemoveListener(OnLevelSequenceChanged);
		Level.ContentChanged -= RefreshIcon;
    }
}
