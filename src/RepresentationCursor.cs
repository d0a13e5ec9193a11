/*
 * Sprite cursor shown while the object behind its superordinate visual is selected. Start hooks
 * the representation's SelectionChanged and the screen's focus changes to RefreshVisibility, and
 * OnDestroy unhooks both behind the same null guards. The animator and colour hooks are empty
 * virtual methods that subclasses can override.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

public class RepresentationCursor : BasicSprite, ISubordinateUI, IHasAnimator
{
    #region Properties

    public IRepresentation SuperordinateRepresentation
    {
        get { return this._superordinateRepresentation as IRepresentation; }
    }

    /// <summary>
    /// Null when there is no superordinate visual or it has no representation config, which lets
    /// IsVisible return false instead of dereferencing a missing config.
    /// </summary>
    public IRepresentable RepresentedObject
    {
        get
        {
            if (this.SuperordinateRepresentation == null || this.SuperordinateRepresentation.RepresentationConfig == null)
            {
                return null;
            }
            return this.SuperordinateRepresentation.RepresentedObject;
        }
    }
    public Animator Animator
    {
        get { return animator; }
    }

    #endregion

    #region Fields

    [SerializeField]
    [FormerlySerializedAs("superordinateRepresentation")]
    private BasicVisual _superordinateRepresentation;
    
    [SerializeField]
    private Animator animator;
    #endregion

    #region Behaviours

    public override bool IsVisible()
    {
        return RepresentedObject != null && RepresentedObject.RepresentationConfig.IsSelected;
    }

    #endregion

    #region Lifecycle

    public override void Start()
    {
        base.Start();
        if (this.SuperordinateRepresentation != null && this.SuperordinateRepresentation.RepresentationConfig != null)
        {
            this.SuperordinateRepresentation.RepresentationConfig.SelectionChanged.AddListener(this.RefreshVisibility);
        }
        // Focus changes also trigger a refresh, even though IsVisible reads only the selection
        // state.
        ModularScreen.instance.focusConfig.FocusChanged += RefreshVisibility;
        if (Animator)
            Animator.keepAnimatorStateOnDisable = true;
        ExchangeValuesWithAnimator();
    }

    #endregion

    protected virtual void RefreshColor() { }

    /// <summary>
    /// Empty here. Start calls it once, after telling the animator to keep its state, so an
    /// override runs on start.
    /// </summary>
    public virtual void ExchangeValuesWithAnimator() { }

    #region Tear Down
    public override void OnDestroy()
    {
        base.OnDestroy();
        SuperordinateRepresentation?.RepresentationConfig?.SelectionChanged.RemoveListener(this.RefreshVisibility);
        if (ModularScreen.instance)
        {
            ModularScreen.instance.focusConfig.FocusChanged -= RefreshVisibility;
        }
    }
    #endregion
}
