/*
 * Keeps one static set of selected ISelectable objects and holds each object's IsSelected flag in
 * step with set membership. The IRepresentable overloads pass on its RepresentationConfig, so a
 * null object or a null config changes nothing. An exclusive select clears the whole set first,
 * even when the object passed in is null.
 */
using System.Collections.Generic;

public static class SelectionManager
{
    public static void SelectObject(ISelectable selectedObject, bool isExclusive = false)
    {
        if (isExclusive)
        {
            ClearSelection();
        }

        if (selectedObject != null)
        {
            // The HashSet ignores duplicates, so selecting an object twice only sets its flag
            // again.
            s_selectedObjects.Add(selectedObject);
            selectedObject.IsSelected = true;
        }
    }

    public static void SelectObject(IRepresentable selectedObject, bool isExclusive = false)
    {
        // With a null object, nothing is added, but isExclusive still clears the current
        // selection.
        SelectObject(selectedObject?.RepresentationConfig, isExclusive);
    }

    public static void DeselectObject(ISelectable deselectedObject)
    {
        if (deselectedObject != null)
        {
            s_selectedObjects.Remove(deselectedObject);
            deselectedObject.IsSelected = false;
        }
    }

    public static void DeselectObject(IRepresentable deselectedObject)
    {
        DeselectObject(deselectedObject?.RepresentationConfig);
    }

    public static void ClearSelection()
    {
        // Flags are reset before the set is emptied, so no object is left marked as selected.
        foreach (ISelectable selectedObject in s_selectedObjects)
        {
            if (selectedObject != null)
            {
                selectedObject.IsSelected = false;
            }
        }

        s_selectedObjects.Clear();
    }

    private static readonly HashSet<ISelectable> s_selectedObjects = new HashSet<ISelectable>();
}
