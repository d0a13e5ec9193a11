/*
 * Screen half that turns its menu on when it is enabled and off when it is disabled.
 */
using UnityEngine;

public class TitleScreenRight : ScreenHalf
{
    [Header("UI")]
    [SerializeField] private TitleScreenRightMenu _titleScreenRightMenu;

    protected override void OnEnable()
    {
        base.OnEnable();
        _titleScreenRightMenu.gameObject.SetActive(true);
    }

    protected override void OnDisable()
    {
        // The null check skips a menu that is already destroyed, for example during teardown.
        if (_titleScreenRightMenu != null)
        {
            _titleScreenRightMenu.gameObject.SetActive(false);
        }

        base.OnDisable();
    }
}
