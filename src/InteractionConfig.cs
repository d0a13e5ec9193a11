/*
 * Base for configs that react to selection and to submit and cancel input on the entity's
 * Selectable. It subscribes three virtual handlers on enable and removes them on disable, and
 * subclasses override only the handlers they need.
 */
using UnityEngine;

/// <summary>
/// Provides a base class for implementing Selectable behavior eagerly
/// </summary>
/// <example>
/// public AttackConfig(): InteractionConfig {}
/// </example>
public abstract class InteractionConfig : BasicConfig
{
    /// <summary>
    /// Resolved through the entity on each access rather than cached.
    /// </summary>
    IRepresentable Representable => Entity as IRepresentable;
    Selectable Selectable => Representable.RepresentationConfig.Selectable;

    /// <summary>
    /// Subscribes on every enable; OnDisable removes the same handlers, so re-enabling does not
    /// register them twice.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        if (Selectable != null)
        {
            Selectable.SelectionChanged += OnSelectionChanged;
            Selectable.InputSubmit += OnInputSubmit;
            Selectable.InputCancel += OnInputCancel;
            // The early return skips the warning, which is logged only when no Selectable is
            // found.
            return;
        }
        Debug.LogWarning("Interaction Config is missing Selectable", this);
    }

    protected override void OnDisable()
    {
        if (Selectable != null)
        {
            Selectable.SelectionChanged -= OnSelectionChanged;
            Selectable.InputSubmit -= OnInputSubmit;
            Selectable.InputCancel -= OnInputCancel;
        }
        base.OnDisable();
    }

    /// <summary>
    /// Empty by default, so subclasses override only the events they care about.
    /// </summary>
    protected virtual void OnSelectionChanged(bool isSelected) { }

    protected virtual void OnInputSubmit(GameInputController inputController) { }

    protected virtual void OnInputCancel(GameInputController inputController) { }
}
