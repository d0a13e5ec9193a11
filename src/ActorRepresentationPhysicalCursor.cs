/*
 * Draws a cursor sprite for a combatant's representation and picks its visibility, tint and shape
 * from the battle state, modular-screen focus, selection and the SequenceQueue's current sequence.
 * Start subscribes RefreshVisibility, RefreshColor and RefreshSprite to selection, battle, turn,
 * focus and query events, then applies color and sprite once. The two prompting properties report
 * whether an ability or target query is waiting for a choice while this combatant is not an enemy.
 * RefreshSprite may start the CursorBlinking coroutine, which swaps the narrow and bold sprites
 * while that wait lasts. OnDestroy stops tweens and coroutines and removes each subscription whose
 * source still exists.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;

public class ActorRepresentationPhysicalCursor : BasicSprite, ISubordinateUI
{
	[FormerlySerializedAs("superordinateRepresentation")]
	[SerializeField] private BasicVisual _superordinateRepresentation;
	[SerializeField] private Color _colorTeal;
	[SerializeField] private Color _colorTealSemitransparent;
	[SerializeField] private Color _colorWhite;
	[SerializeField] private Color _colorWhiteSemiTransparent;
	[SerializeField] private Color _colorWhiteTransparent;
	/// <summary>
	/// Seconds each sprite stays up while blinking, so one narrow-then-bold cycle takes twice this:
	/// 1.6 seconds at the default 0.8.
	/// </summary>
	[SerializeField] private float _blinkingInterval = 0.8f;
	[SerializeField] private Sprite _spriteBold;
	[SerializeField] private Sprite _spriteNarrow;

    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
	private ICombatant Combatant => RepresentedObject as ICombatant;
	private ITargetable Targetable => RepresentedObject as ITargetable;

	/// <summary>
	/// Hidden when there is no current battle or once it is over. Otherwise shown when the
	/// representation is selected, the combatant is focused on the modular screen, it is taking its
	/// turn, or it is a possible target of the running target query.
	/// </summary>
	public override bool IsVisible()
	{
		return BasicManager<BattleManager>.instance.CurrentBattle
			&& !BasicManager<BattleManager>.instance.CurrentBattle.IsOver()
			&& (SuperordinateRepresentation.RepresentationConfig.IsSelected
				|| ModularScreen.instance.focusConfig.Focusing == Combatant
				|| Combatant.TurnSystem.IsOnTheGo
				|| Targetable.IsPossibleTargetOfTargetQuery()
				);
	}

    private bool IsFocusedInModularScreen => ModularScreen.instance.focusConfig.Focusing == Combatant;
	/// <summary>
	/// Being the marked target of the current target query counts as selected, so the color and
	/// sprite branches that test IsSelected also follow target marking.
	/// </summary>
	private bool IsSelected => SuperordinateRepresentation.RepresentationConfig.IsSelected || Targetable.IsMarkedTargetOfCurrentTargetQuery();

	/// <summary>
	/// True only for a non-enemy combatant while the current sequence is a QueryTargetCombatant
	/// with autoTargeting off and nothing chosen yet; auto-targeting queries never count as
	/// prompting.
	/// </summary>
	private bool IsPromptingForTargetQuery
	{
		get
		{
			if (!(Combatant as IHasSquad).IsEnemy())
			{
				if (BasicManager<SequenceQueue>.instance.CurrentSequence)
				{
					var query = BasicManager<SequenceQueue>.instance.CurrentSequence as QueryTargetCombatant;
					if (query != null && !query.autoTargeting)
					{
                        return !query.HasSelected;
                    }
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Same test for a QueryAbilitySequence, with no autoTargeting check.
	/// </summary>
	private bool IsPromptingForAbilityQuery
	{
		get
		{
			if (!(Combatant as IHasSquad).IsEnemy())
			{
				if (BasicManager<SequenceQueue>.instance.CurrentSequence)
				{
					var query = BasicManager<SequenceQueue>.instance.CurrentSequence as QueryAbilitySequence;
					if (query != null)
					{
						return !query.HasSelected;
					}
				}
			}
			return false;
		}
	}

    private bool IsOnTheGo => Combatant.TurnSystem.IsOnTheGo;

    public override void Start()
	{
		base.Start();

		// BattleChanged drives only visibility. Selection, turn, focus and both query events each
		// drive all three refreshes, because any of them can change what RefreshColor and
		// RefreshSprite read.
		SuperordinateRepresentation.RepresentationConfig.SelectionChanged.AddListener(RefreshVisibility);
		SuperordinateRepresentation.RepresentationConfig.SelectionChanged.AddListener(RefreshColor);
		SuperordinateRepresentation.RepresentationConfig.SelectionChanged.AddListener(RefreshSprite);

        BasicManager<BattleManager>.instance.BattleChanged.AddListener(RefreshVisibility);
		BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(RefreshVisibility);

		BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(RefreshColor);
		BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(RefreshSprite);

        ModularScreen.instance.focusConfig.FocusChanged += RefreshVisibility;
		ModularScreen.instance.focusConfig.FocusChanged += RefreshColor;
		ModularScreen.instance.focusConfig.FocusChanged += RefreshSprite;

		BasicManager<SequenceQueue>.instance.TargetQueryChanged.AddListener(RefreshVisibility);
		BasicManager<SequenceQueue>.instance.TargetQueryChanged.AddListener(RefreshColor);
		BasicManager<SequenceQueue>.instance.TargetQueryChanged.AddListener(RefreshSprite);
		
		BasicManager<SequenceQueue>.instance.AbilityQueryChanged.AddListener(RefreshVisibility);
		BasicManager<SequenceQueue>.instance.AbilityQueryChanged.AddListener(RefreshColor);
		BasicManager<SequenceQueue>.instance.AbilityQueryChanged.AddListener(RefreshSprite);

        // Sets color and sprite once so the cursor is right before the first subscribed event
        // fires.
        RefreshColor();
        RefreshSprite();
    }

    /// <summary>
    /// Picks one of five tints by a fixed priority. Each branch kills running tweens before a
    /// zero-duration DOColor, so an older color tween cannot overwrite the new tint. Example: the
    /// combatant is acting and is not a candidate target, an ability query is open, and it is
    /// neither focused nor selected, so it gets semi-transparent teal.
    /// </summary>
    private void RefreshColor()
	{
        // The acting combatant's own cursor, when it is not itself a candidate of the target
        // query.
        if (IsOnTheGo && !Targetable.IsPossibleTargetOfTargetQuery())
        {
            if (IsPromptingForAbilityQuery || IsPromptingForTargetQuery)
            {
                if (IsFocusedInModularScreen)
                {
                    //Color: Teal
                    _spriteRenderer.DOKill();
                    _spriteRenderer.DOColor(_colorTeal, 0);

                }
                else
                {
                    if (IsSelected)
                    {
                        // Color: Teal
                        _spriteRenderer.DOKill();
                        _spriteRenderer.DOColor(_colorTeal, 0);
                    }
                    else
                    {
                        //Color: Teal semi-transparent
                        _spriteRenderer.DOKill();
                        _spriteRenderer.DOColor(_colorTealSemitransparent, 0);
                    }
                }
            }
            else
            {
                //Color: White
                _spriteRenderer.DOKill();
                _spriteRenderer.DOColor(_colorWhite, 0);
            }
        }
        else
        {
            // Candidate targets are teal: full when selected or marked, semi-transparent
            // otherwise.
            if (Targetable.IsPossibleTargetOfTargetQuery() && IsSelected)
            {
                //Color: Teal
                _spriteRenderer.DOKill();
                _spriteRenderer.DOColor(_colorTeal, 0);
            }
            else
            {
                if (Targetable.IsPossibleTargetOfTargetQuery() && !IsSelected)
                {
                    //Color: Teal semi-transparent
                    _spriteRenderer.DOKill();
                    _spriteRenderer.DOColor(_colorTealSemitransparent, 0);
                }
                else
                {
                    if (IsOnTheGo && !IsPromptingForAbilityQuery && !IsPromptingForTargetQuery)
                    {
                        //Color: White
                        _spriteRenderer.DOKill();
                        _spriteRenderer.DOColor(_colorWhite, 0);
                    }
                    else
                    {
                        // Reached only by a combatant that is neither acting nor a candidate
                        // target. Focus keeps a faint white cursor; otherwise the cursor is fully
                        // transparent.
                        if (IsFocusedInModularScreen)
                        {
                            //Color: White semi-transparent
                            _spriteRenderer.DOKill();
                            _spriteRenderer.DOColor(_colorWhiteSemiTransparent, 0);
                        }
                        else
                        {
                            //Color: White transparent
                            _spriteRenderer.DOKill();
                            _spriteRenderer.DOColor(_colorWhiteTransparent, 0);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Every branch stops coroutines first, so a blinking loop started earlier cannot keep swapping
    /// sprites after the state has changed.
    /// </summary>
    private void RefreshSprite()
    {
        // A focused non-enemy combatant gets a steady bold cursor while an ability query waits for
        // a choice, unless it is a candidate target.
        if (IsPromptingForAbilityQuery && IsFocusedInModularScreen && !Targetable.IsPossibleTargetOfTargetQuery())
        {
            StopAllCoroutines();
            _spriteRenderer.sprite = _spriteBold;
        }
        else
        {
            // An unfocused acting combatant that is not a candidate blinks while a query waits. It
            // holds narrow once selected or marked, and is narrow when no query waits.
            if (IsFocusedInModularScreen == false && IsOnTheGo && !Targetable.IsPossibleTargetOfTargetQuery())
            {
                if (IsPromptingForAbilityQuery || IsPromptingForTargetQuery)
                {
                    if (IsSelected)
                    {
                        StopAllCoroutines();
                        _spriteRenderer.sprite = _spriteNarrow;
                    }
                    else
                    {
                        StopAllCoroutines();
                        StartCoroutine(CursorBlinking());
                    }
                }
                else
                {
                    StopAllCoroutines();
                    _spriteRenderer.sprite = _spriteNarrow;
                }
            }
            else
            {
                StopAllCoroutines();
                _spriteRenderer.sprite = _spriteNarrow;
            }
        }
    }

    /// <summary>
    /// Keeps blinking only while the condition that started it in RefreshSprite still holds. That
    /// condition is checked once per full narrow-bold cycle, so the loop can exit on the bold
    /// sprite, which stays until the next RefreshSprite call sets a fixed one.
    /// </summary>
    private IEnumerator CursorBlinking()
    {
        while (IsFocusedInModularScreen == false && IsOnTheGo && !Targetable.IsPossibleTargetOfTargetQuery() && (IsPromptingForAbilityQuery || IsPromptingForTargetQuery))
        {
            _spriteRenderer.sprite = _spriteNarrow;
            yield return new WaitForSeconds(_blinkingInterval);
            _spriteRenderer.sprite = _spriteBold;
            yield return new WaitForSeconds(_blinkingInterval);
        }
    }

    /// <summary>
    /// Kills tweens and stops blinking so nothing writes to the renderer afterwards. It then
    /// unsubscribes from each source only after checking that the source still exists.
    /// </summary>
    public override void OnDestroy()
	{
		base.OnDestroy();
        _spriteRenderer.DOKill();
        StopAllCoroutines();

        if (SuperordinateRepresentation != null)
		{
			SuperordinateRepresentation.RepresentationConfig.SelectionChanged.RemoveListener(RefreshVisibility);
			SuperordinateRepresentation.RepresentationConfig.SelectionChanged.RemoveListener(RefreshColor);
			SuperordinateRepresentation.RepresentationConfig.SelectionChanged.RemoveListener(RefreshSprite);
		}

		if (ModularScreen.instance)
		{
			ModularScreen.instance.focusConfig.FocusChanged -= RefreshVisibility;
			ModularScreen.instance.focusConfig.FocusChanged -= RefreshColor;
            ModularScreen.instance.focusConfig.FocusChanged -= RefreshSprite;

        }

		if (BasicManager<BattleManager>.IsInstanceValid)
		{
			BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(RefreshVisibility);
			BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(RefreshVisibility);

			BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(RefreshColor);
            BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(RefreshSprite);
        }

		if (BasicManager<SequenceQueue>.IsInstanceValid)
		{
			BasicManager<SequenceQueue>.instance.TargetQueryChanged.RemoveListener(RefreshVisibility);
			BasicManager<SequenceQueue>.instance.TargetQueryChanged.RemoveListener(RefreshColor);
			BasicManager<SequenceQueue>.instance.TargetQueryChanged.RemoveListener(RefreshSprite);

			BasicManager<SequenceQueue>.instance.AbilityQueryChanged.RemoveListener(RefreshVisibility);
			BasicManager<SequenceQueue>.instance.AbilityQueryChanged.RemoveListener(RefreshColor);
			BasicManager<SequenceQueue>.instance.AbilityQueryChanged.RemoveListener(RefreshSprite);
		}
	}
}
