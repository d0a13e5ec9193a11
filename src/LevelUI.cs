/*
 * Clickable button for one level. It pushes selection, entry, completion and current-chapter flags
 * to its animator whenever cheats, the level, the sequence, a run, or the level's content or
 * completion change. Start attaches the button to the level's slot, or to its chapter's panel when
 * there is no slot. Pointer enter and exit fire the selection event so the animator re-reads the
 * state. OnDestroy reverses every subscription and removes the button from its representation.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LevelUI : UIButton, IRepresentation, IHasAnimator
{
	[SerializeField]
	protected RepresentationConfig representationConfig;
	public RepresentationConfig RepresentationConfig => representationConfig;
	public IRepresentable RepresentedObject { get => RepresentationConfig.IRepresentable; }

	[SerializeField]
	private Animator animator;
	public Animator Animator => animator;

	public Level Level => RepresentedObject as Level;
	public Chapter Chapter => Level.Chapter;

	/// <summary>
	/// Whether the button reacts to clicks is decided by the level itself.
	/// </summary>
	public override bool IsInteractable => Level.CanBeEntered();

	public override void Start()
	{
		base.Start();

		BasicManager<CheatManager>.instance.ToggledCheatMode += RefreshInteractivity;
		BasicManager<WorldManager>.instance.LevelChanged.AddListener(RefreshInteractivity);
		RepresentationConfig.SelectionChanged.AddListener(ExchangeValuesWithAnimator);
		BasicManager<CheatManager>.instance.ToggledCheatMode += ExchangeValuesWithAnimator;
		BasicManager<WorldManager>.instance.LevelChanged.AddListener(ExchangeValuesWithAnimator);
		BasicManager<SequenceQueue>.instance.LevelSequenceChanged.AddListener(OnLevelSequenceChanged);
		BasicManager<RunManager>.instance.runStarted.AddListener(ExchangeValuesWithAnimator);
		Level.ContentChanged += ExchangeValuesWithAnimator;
		Level.CompletionChanged += RefreshInteractivity;

		// A level with a slot is placed in that slot; otherwise it goes under the chapter panel,
		// whose animator is refreshed after the button is added.
		if(Level.LevelSlot)
		{
			transform.SetParent(Level.LevelSlot.transform);
			transform.localPosition = Vector3.zero;
			transform.localScale = Vector3.one;
		}
		else
		{
			transform.SetParent(Level.Chapter.ChapterUI().transform);
			transform.localPosition = Vector3.zero;
			transform.localScale = Vector3.one;

			Chapter.ChapterUI().ExchangeValuesWithAnimator();
		}

		Animator.keepAnimatorStateOnDisable = true;
		ExchangeValuesWithAnimator();
	}

	public void ExchangeValuesWithAnimator()
	{
		// isMouseOver reads the level's selection state, not the pointer directly, so it is
		// correct only after the selection event has run.
		Animator.SetBool("isMouseOver", Level.RepresentationConfig.IsSelected);
		Animator.SetBool("isViable", Level.CanBeEntered());
		Animator.SetBool("isComplete", Level.IsComplete());
		// isCurrentChapter compares the world's current chapter with the level's chapter by
		// reference.
		Animator.SetBool("isCurrentChapter", BasicManager<WorldManager>.instance.CurrentChapter == Level.Chapter);
	}

	public override void OnPointerEnter(PointerEventData eventData)
	{
		base.OnPointerEnter(eventData);
		// Invoking the config's selection event runs every listener on it, including
		// ExchangeValuesWithAnimator registered in Start.
		RepresentationConfig.SelectionChanged.Invoke();
	}
	public override void OnPointerExit(PointerEventData eventData)
	{
		base.OnPointerExit(eventData);
		RepresentationConfig.SelectionChanged.Invoke();
	}

	public override void Click()
	{
		base.Click();
		// The base button handling runs first, then the click is forwarded to the level.
		Level.Click();
	}

    private void OnLevelSequenceChanged(LevelSequence oldSequence, LevelSequence newSequence)
    {
		ExchangeValuesWithAnimator();
    }

    public override void OnDestroy()
	{
		base.OnDestroy();

		Level.ContentChanged -= ExchangeValuesWithAnimator;
		Level.CompletionChanged -= RefreshInteractivity;
		// The null-conditional skips the removal when no config is assigned; the level events
		// above are removed unconditionally.
		RepresentationConfig?.SelectionChanged.RemoveListener(ExchangeValuesWithAnimator);
		if(BasicManager<CheatManager>.IsInstanceValid)
		{
			BasicManager<CheatManager>.instance.ToggledCheatMode -= RefreshInteractivity;
			BasicManager<CheatManager>.instance.ToggledCheatMode -= ExchangeValuesWithAnimator;			
		}
		if(BasicManager<WorldManager>.IsInstanceValid)
		{
			BasicManager<WorldManager>.instance.LevelChanged.RemoveListener(ExchangeValuesWithAnimator);
			BasicManager<WorldManager>.instance.LevelChanged.RemoveListener(RefreshInteractivity);
		}
		if(BasicManager<SequenceQueue>.IsInstanceValid)
		{
			BasicManager<SequenceQueue>.instance.LevelSequenceChanged.RemoveListener(OnLevelSequenceChanged);			
		}
		if(BasicManager<RunManager>.IsInstanceValid)
		{
			BasicManager<RunManager>.instance.runStarted.RemoveListener(ExchangeValuesWithAnimator);			
		}

		RemoveFromRepresentations();
	}

	public void RemoveFromRepresentations()
	{
		RepresentationConfig.RemoveRepresentation(this);
	}
}
