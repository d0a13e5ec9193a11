/*
 * Draws a two-point line between the UI elements of two levels and colours it by their progress.
 * SetLevels links the levels and listens to their selection changes. Start adds listeners for
 * level changes and cheat toggles, then positions and colours the line once. Update keeps the
 * endpoints on the level UIs every frame, and Show and Hide only toggle the renderer.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class LevelConnectionLine : BasicVisual
{
    [SerializeField]
    [FormerlySerializedAs("level1")]
    private Level _level1;
	[SerializeField]
    [FormerlySerializedAs("level2")]
    private Level _level2;

	[SerializeField]
    [FormerlySerializedAs("lineRenderer")]
    private LineRenderer _lineRenderer;

	[SerializeField]
    [FormerlySerializedAs("matComplete")]
    private Material _matComplete;
	[SerializeField]
    [FormerlySerializedAs("matNext")]
    private Material _matNext;
	[SerializeField]
    [FormerlySerializedAs("matFuture")]
    private Material _matFuture;
	[SerializeField]
    [FormerlySerializedAs("matDistant")]
    private Material _matDistant;

	/// <summary>
	/// The act is read from the second level's chapter; it is null when that level or its chapter
	/// is missing.
	/// </summary>
	private Act Act => (_level2 && _level2.Chapter)? _level2.Chapter.Act : null;

	public override bool IsVisible()
	{
		// The line appears only when that act is both unlocked and active.
		return Act != null && Act.lockConfig.UnlockStatus == UnlockStatus.unlocked && Act.IsActive();
	}

	/// <summary>
	/// Both levels must be assigned before Start runs, because RefreshPosition and RefreshMaterial
	/// read them without null checks.
	/// </summary>
	public void SetLevels(Level level1, Level level2)
	{
		_level1 = level1;
		_level2 = level2;

		if(_level1) { _level1.RepresentationConfig.SelectionChanged.AddListener(RefreshMaterial); }
		if(_level2) { _level2.RepresentationConfig.SelectionChanged.AddListener(RefreshMaterial); }
    }

	public override void Show()
	{
		_lineRenderer.enabled = true;
	}
	public override void Hide()
	{
		_lineRenderer.enabled = false;
	}

    public override void Start()
    {
        base.Start();

        BasicManager<WorldManager>.instance.LevelChanged.AddListener(RefreshPosition);
        BasicManager<WorldManager>.instance.LevelChanged.AddListener(RefreshMaterial);
        BasicManager<WorldManager>.instance.LevelChanged.AddListener(RefreshVisibility);
		BasicManager<CheatManager>.instance.ToggledCheatMode += RefreshMaterial;

        RefreshPosition();
		RefreshMaterial();
    }

    /// <summary>
    /// Runs every frame, so the line follows level UIs that move through layout or animation.
    /// </summary>
    public void Update()
    {
        RefreshPosition();
    }

    protected void RefreshPosition()
	{
		// The line's own transform sits at the midpoint of the two endpoints; the renderer still
		// uses the endpoints' world positions.
		transform.position = Vector3.Lerp(
			_level1.LevelUI.transform.position,
			_level2.LevelUI.transform.position,
			0.5f);

		_lineRenderer.positionCount = 2;
		_lineRenderer.SetPosition(0, _level1.LevelUI.transform.position);
		_lineRenderer.SetPosition(1, _level2.LevelUI.transform.position);
	}

	/// <summary>
	/// The first matching case wins. Both levels complete gives complete. A completed first level
	/// with an incomplete second gives next, but only when the current level is one of the two
	/// ends. Otherwise a first level in the current chapter gives future, and everything else gives
	/// distant.
	/// </summary>
	protected void RefreshMaterial()
	{
		if(_level1.IsComplete() && _level2.IsComplete())
		{
			_lineRenderer.material = _matComplete;
		}
		else if(_level1.IsComplete() && !_level2.IsComplete() 
			&& (BasicManager<WorldManager>.instance.CurrentLevel == _level1|| BasicManager<WorldManager>.instance.CurrentLevel == _level2))
		{
			_lineRenderer.material = _matNext;
		}
		else if(_level1.Chapter == BasicManager<WorldManager>.instance.CurrentChapter)
		{
			_lineRenderer.material = _matFuture;
		}
		else
		{
			_lineRenderer.material = _matDistant;
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		if(_level1) { _level1.RepresentationConfig.SelectionChanged.RemoveListener(RefreshMaterial); }
		if(_level2) { _level2.RepresentationConfig.SelectionChanged.RemoveListener(RefreshMaterial); }

        if(BasicManager<WorldManager>.IsInstanceValid)
        {
            BasicManager<WorldManager>.instance.LevelChanged.RemoveListener(RefreshPosition);
            BasicManager<WorldManager>.instance.LevelChanged.RemoveListener(RefreshMaterial);
            BasicManager<WorldManager>.instance.LevelChanged.RemoveListener(RefreshVisibility);
        }
        if(BasicManager<CheatManager>.IsInstanceValid)
        {
            BasicManager<CheatManager>.instance.ToggledCheatMode -= RefreshMaterial;
        }
    }
}
