/*
 * Places a chapter's panel under the level screen's chapter layout group and keeps its animator
 * parameters in step with game state. Start moves the panel, subscribes to cheat toggles, level
 * changes, level sequence changes and run starts, then pushes the values once. Each of those
 * events re-runs ExchangeValuesWithAnimator, and most also re-run RefreshVisibility. OnDestroy
 * unsubscribes from each manager that is still valid and removes the panel from its representation
 * config.
 */
using System.Linq;

using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class ChapterUILevelScreen : UIElement, IRepresentation, IHasAnimator
{
	[SerializeField]
	protected RepresentationConfig representationConfig;
	public RepresentationConfig RepresentationConfig => representationConfig;
	/// <summary>
	/// Chapter and Act depend on the represented object being a Chapter: any other type makes
	/// Chapter null, and Act then throws.
	/// </summary>
	public IRepresentable RepresentedObject { get => RepresentationConfig.IRepresentable; }

	public Chapter Chapter => RepresentedObject as Chapter;
	public Act Act => Chapter.Act;

	public LayoutGroup layoutGroupTopBranch;
	public LayoutGroup layoutGroupMainTrack;
	public LayoutGroup layoutGroupBottomBranch;
	public LevelUI comingFromCampUI;

	[SerializeField]
	private Animator animator;
	public Animator Animator => animator;

	/// <summary>
	/// True when the current level sits in this chapter, or when any non-null next level does; e.g.
	/// current level in chapter A with a next level in chapter B brightens both A and B.
	/// </summary>
	public bool ShouldBeHighlighted() 
		=> BasicManager<WorldManager>.instance && BasicManager<WorldManager>.instance.CurrentLevel 
		&& (BasicManager<WorldManager>.instance.CurrentLevel.Chapter == Chapter || BasicManager<WorldManager>.instance.CurrentLevel.NextLevels.Any(x => x != null && x.Chapter == Chapter));

	public override bool IsVisible()
	{
		// Visibility follows the owning act, so every chapter panel of an inactive act is hidden
		// together.
		return Act.IsActive();
	}

	public override void Start()
	{
		base.Start();

		// The chapter code goes into the object name so each panel can be told apart in the
		// hierarchy.
		name = "Chapter " + Chapter.Code + " Level Screen UI";
		SetToLevelScreen();

		BasicManager<CheatManager>.instance.ToggledCheatMode += ExchangeValuesWithAnimator;
		BasicManager<WorldManager>.instance.LevelChanged.AddListener(ExchangeValuesWithAnimator);
		BasicManager<WorldManager>.instance.LevelChanged.AddListener(RefreshVisibility);
		BasicManager<SequenceQueue>.instance.LevelSequenceChanged.AddListener(OnLevelSequenceChanged);
		BasicManager<RunManager>.instance.runStarted.AddListener(ExchangeValuesWithAnimator);
		BasicManager<RunManager>.instance.runStarted.AddListener(RefreshVisibility);

		// Keeps animator state while the panel is disabled, so values pushed while hidden survive
		// until it is shown again.
		Animator.keepAnimatorStateOnDisable = true;
		ExchangeValuesWithAnimator();
	}

    private void OnLevelSequenceChanged(LevelSequence oldSequence, LevelSequence newSequence)
    {
		RefreshVisibility();
		ExchangeValuesWithAnimator();
    }

    private void SetToLevelScreen()
	{
		// SetParent keeps the world transform by default, so local position and scale are reset
		// afterwards to snap the panel into the layout group.
		transform.SetParent(BasicManager<ScreenManager>.instance.levelScreen.chapterLayoutGroup.transform);
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
	}

	public void ExchangeValuesWithAnimator()
	{
		Animator.SetBool("isBright", ShouldBeHighlighted());
		// Unlike isBright, the border ignores the current level's own chapter and lights only when
		// a next level lies in this chapter.
		Animator.SetBool("borderActive",
			BasicManager<WorldManager>.instance.CurrentLevel 
			&& Chapter
			&& BasicManager<WorldManager>.instance.CurrentLevel.NextLevels.Any(x => x != null && x.Chapter == Chapter));
		Animator.SetInteger("chapterID", Chapter.ID);
		Animator.SetInteger("chaptersPerAct", Act.Chapters.Count);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		// Each removal is guarded by IsInstanceValid, so teardown skips managers that are no
		// longer valid.
		if(BasicManager<CheatManager>.IsInstanceValid)
		{
			BasicManager<CheatManager>.instance.ToggledCheatMode -= ExchangeValuesWithAnimator;			
		}
		if(BasicManager<WorldManager>.IsInstanceValid)
		{
			BasicManager<WorldManager>.instance.LevelChanged.RemoveListener(ExchangeValuesWithAnimator);
			BasicManager<WorldManager>.instance.LevelChanged.RemoveListener(RefreshVisibility);
		}
		if(BasicManager<SequenceQueue>.IsInstanceValid)
		{
			BasicManager<SequenceQueue>.instance.LevelSequenceChanged.RemoveListener(OnLevelSequenceChanged);			
		}
		if(BasicManager<RunManager>.IsInstanceValid)
		{
			BasicManager<RunManager>.instance.runStarted.RemoveListener(ExchangeValuesWithAnimator);
			BasicManager<RunManager>.instance.runStarted.RemoveListener(RefreshVisibility);
		}

		RemoveFromRepresentations();
	}

	public void RemoveFromRepresentations()
	{
		RepresentationConfig.RemoveRepresentation(this);
	}
}
