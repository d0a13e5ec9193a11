/*
 * Places three selectables in a row in front of a camera and drives the bound navigation and
 * pointer actions. The first push selects the high-priority left one. The next push skips the
 * non-interactable middle one and reaches the right. Moving the pointer clears the selection.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

public class NavigationTests
{
    [Fact]
    public void DirectionalInput_MovesToNextSelectableThatWay_SkippingANonInteractableOne_PointerLeavesNavigation()
    {
        Designer.NewScene();
        // The camera sits back along z so that selectables at z 0 are in front of it.
        new GameObject("camera").AddComponent<Camera>().transform.position = new Vector3(0f, 0f, -10f);
        SelectableUI left = Designer.SelectableUI(new Vector3(-2f, 0f, 0f)), middle = Designer.SelectableUI(Vector3.zero, false), right = Designer.SelectableUI(new Vector3(2f, 0f, 0f));
        left.Priority = 200; // the default selection; the middle one, not interactable, is passed over
        GameInputController input = InputManager.instance.GameInputController;
        InputAction navigate = Designer.BindStick(input, "_navigateInputAction");
        Designer.Step();

        navigate.Give(new Vector2(1f, 0f));
        Assert.Equal(left, input.Selected);
        // Going back to zero between pushes makes the second push a separate move, which goes from
        // left past the middle to right.
        navigate.Give(Vector2.zero);
        navigate.Give(new Vector2(1f, 0f));
        Assert.Equal(right, input.Selected);
        Assert.True(right.IsSelected);

        // Pointer movement drops directional selection, and the selected item is told it is no
        // longer selected.
        Designer.BindStick(input, "_pointInputAction").Give(new Vector2(300f, 200f));
        Assert.Null(input.Selected);
        Assert.False(right.IsSelected);
    }
}
