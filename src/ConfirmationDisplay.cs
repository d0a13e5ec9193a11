/*
 * Shows a confirmation dialog while the sequence queue's current sequence is a QueryConfirmation
 * whose choice has not been made yet, and fills its title and button labels from that query's
 * ConfirmationQueryElement. RefreshVisibility runs once in Start and again each time the queue
 * raises ConfirmationQueryChanged. That event is subscribed in OnEnable and removed in OnDestroy.
 * Show and Hide switch the root object and both buttons together, so the dialog and its buttons
 * appear and disappear as one unit.
 */
using UnityEngine;

public class ConfirmationDisplay : UIElement
{
    public GameObject ConfirmationDisplayObject;
    public LocalizedDisplay ConfirmationTitleText;
    public LocalizedDisplay ConfirmationTitleShadowText;
    public LocalizedDisplay ConfirmationPositiveText;
    public LocalizedDisplay ConfirmationNegativeText;
    public LocalizedDisplay ConfirmationPositiveShadowText;
    public LocalizedDisplay ConfirmationNegativeShadowText;

    public UIButton ConfirmationPositiveButton;
    public UIButton ConfirmationNegativeButton;
    /// <summary>
    /// Deactivates the root before the base start so the dialog begins hidden until
    /// RefreshVisibility applies the current query state.
    /// </summary>
    public override void Start()
    {
        if (ConfirmationDisplayObject != null)
        {
            ConfirmationDisplayObject.SetActive(false);
        }
        base.Start();
        RefreshVisibility();
    }
    /// <summary>
    /// Reactivates the root on every enable and subscribes RefreshVisibility to the queue's
    /// ConfirmationQueryChanged event; OnDestroy removes the listener.
    /// </summary>
    protected override void OnEnable()
    {
        ConfirmationDisplayObject.SetActive(true);
        base.OnEnable();
        BasicManager<SequenceQueue>.instance.ConfirmationQueryChanged.AddListener(RefreshVisibility);
    }
    public override bool IsVisible()
    {
        return IsConfirmationQueryEnabled();
    }
    /// <summary>
    /// True only when a current sequence exists, it is a QueryConfirmation, and its HasSelected is
    /// false. No sequence, or any other sequence type, gives false, so the dialog counts as visible
    /// just while an unanswered confirmation is pending.
    /// </summary>
    public bool IsConfirmationQueryEnabled()
    {
        if (BasicManager<SequenceQueue>.instance.CurrentSequence)
        {
            if (BasicManager<SequenceQueue>.instance.CurrentSequence is QueryConfirmation confirmation)
            {
                return !confirmation.HasSelected;
            }
        }
        return false;
    }

    /// <summary>
    /// After the base refresh, copies the query element's three localization IDs onto the label
    /// pairs (text plus shadow). A pair is updated only when both of its label references are set
    /// and the ID is neither null nor empty; otherwise it keeps its previous text. For example, a
    /// query with a title ID and an empty rejection ID updates the title and positive labels and
    /// leaves the negative label as it was.
    /// </summary>
    public override void RefreshVisibility()
    {
        base.RefreshVisibility();
        if (BasicManager<SequenceQueue>.instance.CurrentSequence != null)
        {
            if (BasicManager<SequenceQueue>.instance.CurrentSequence is QueryConfirmation confirmation)
            {
                if (confirmation.ActionElement != null)
                {
                    if (confirmation.ActionElement is ConfirmationQueryElement confirmationQueryElement)
                    {
                        if(ConfirmationTitleText != null && ConfirmationTitleShadowText != null && confirmationQueryElement.ConfirmationTitleLocalisation_UI != null && confirmationQueryElement.ConfirmationTitleLocalisation_UI != "")
                        {
                            // Text and shadow receive the same ID and are both refreshed so the
                            // shadow stays identical to the visible text.
                            ConfirmationTitleText.localizedStringID = confirmationQueryElement.ConfirmationTitleLocalisation_UI;
                            ConfirmationTitleShadowText.localizedStringID = confirmationQueryElement.ConfirmationTitleLocalisation_UI;
                            ConfirmationTitleText.RefreshDisplayText();
                            ConfirmationTitleShadowText.RefreshDisplayText();
                        }
                        if (ConfirmationPositiveText != null && ConfirmationPositiveShadowText != null && confirmationQueryElement.ConfirmationConfirmationLocalisation_UI != null && confirmationQueryElement.ConfirmationConfirmationLocalisation_UI != "")
                        {
                            ConfirmationPositiveText.localizedStringID = confirmationQueryElement.ConfirmationConfirmationLocalisation_UI;
                            ConfirmationPositiveShadowText.localizedStringID = confirmationQueryElement.ConfirmationConfirmationLocalisation_UI;
                            ConfirmationPositiveText.RefreshDisplayText();
                            ConfirmationPositiveShadowText.RefreshDisplayText();
                        }
                        if (ConfirmationNegativeText != null && ConfirmationNegativeShadowText != null && confirmationQueryElement.ConfirmationRejectionLocalisation_UI != null && confirmationQueryElement.ConfirmationRejectionLocalisation_UI != "")
                        {
                            ConfirmationNegativeText.localizedStringID = confirmationQueryElement.ConfirmationRejectionLocalisation_UI;
                            ConfirmationNegativeText.RefreshDisplayText();
                            ConfirmationNegativeShadowText.localizedStringID = confirmationQueryElement.ConfirmationRejectionLocalisation_UI;
                            ConfirmationNegativeShadowText.RefreshDisplayText();
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Deactivates the root, runs the base hide, then hides each button; unassigned button
    /// references are skipped.
    /// </summary>
    public override void Hide()
    {
        if (ConfirmationDisplayObject != null)
        {
            ConfirmationDisplayObject.SetActive(false);
        }
        base.Hide();
        if (ConfirmationPositiveButton != null)
        {
            ConfirmationPositiveButton.Hide();
        }
        if (ConfirmationNegativeButton != null)
        {
            ConfirmationNegativeButton.Hide();
        }
    }
    /// <summary>
    /// Mirror of Hide: activates the root, runs the base show, then shows each assigned button.
    /// </summary>
    public override void Show()
    {
        if (ConfirmationDisplayObject != null)
        {
            ConfirmationDisplayObject.SetActive(true);
        }
        base.Show();
        if (ConfirmationPositiveButton != null)
        {
            ConfirmationPositiveButton.Show();
        }
        if (ConfirmationNegativeButton != null)
        {
            ConfirmationNegativeButton.Show();
        }
    }
    /// <summary>
    /// Unsubscribes only while the SequenceQueue instance is still valid, because during teardown
    /// the manager may already be gone.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<SequenceQueue>.IsInstanceValid)
        {
            BasicManager<SequenceQueue>.instance.ConfirmationQueryChanged.RemoveListener(RefreshVisibility);
        }
    }
}
