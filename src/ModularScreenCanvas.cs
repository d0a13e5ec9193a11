/*
 * Holds serialized references to the modular screen's prompt, its shadow copy and the
 * previous/next navigation buttons.
 */
using UnityEngine;
public class ModularScreenCanvas : ScreenHalfCanvas
{
    [SerializeField]
    protected LocalizedDisplaySpecificityModularScreenPrompt prompt;
    [SerializeField]
    protected LocalizedDisplaySpecificityModularScreenPrompt promptShadow;
    public UIButton ButtonNavPrevious;
    public UIButton ButtonNavNext;
}
