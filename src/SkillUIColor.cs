/*
 * Tints a skill icon with a highlighted or regular colour depending on whether its parent
 * representation is selected. It refreshes on every SelectionChanged of the represented object and
 * once at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillUIColor : IconSpecificity, ISubordinateUI
{
    [SerializeField]
    private BasicVisual _superordinateRepresentation;

    [SerializeField]
    private Color _colorRegular;
    [SerializeField]
    private Color _colorHighlighted;

    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;

    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;

    public Skill Skill => RepresentedObject as Skill;

    public override void Start()
    {
        base.Start();
        RepresentedObject.RepresentationConfig.SelectionChanged.AddListener(RefreshColor);
        RefreshColor();
    }

    private void RefreshColor()
    {
        // Selection is read from the parent representation's config, while the listener is
        // registered on the represented object's config.
        if (SuperordinateRepresentation.RepresentationConfig.IsSelected)
        {
            _icon.image.color = _colorHighlighted;
        }
        else
        {
            _icon.image.color = _colorRegular;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Null-conditional access allows for a missing config at teardown.
        RepresentedObject.RepresentationConfig?.SelectionChanged.RemoveListener(RefreshColor);
    }
}
