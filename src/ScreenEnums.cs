/// <summary>
/// Screen UI enums: message kinds, the modes of the left and right screens, which side and which
/// screen draws a message, and the top, middle or bottom positions of two layout groups.
/// </summary>
public enum MessageType
{
    status, action, prompt, success, error
}

public enum ScreenModeLeft
{
    title,
    prologue,
    characterSelection,
    story,
    modular,
    input,
    feedback
}

public enum ScreenModeRight
{
    title,
    prologue,
    characterSelection,
    difficultySelection,
    levelSelection,
    camp,
    battle,
    loot,
    events,
    unlock,
    settings,
    credits,
    feedback
}

public enum ScreenSide
{
    left, right
}

public enum ScreenToDrawMessage
{
    battleScreen, modularScreen
}

public enum StatusEffectChargmModuleLayoutGroupPosition
{
    top, middle, bottom
}

public enum TooltipStatusLayoutGroupPosition
{
    top, middle, bottom
}
