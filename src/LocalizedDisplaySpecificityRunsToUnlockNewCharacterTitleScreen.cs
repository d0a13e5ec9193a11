/// <summary>
/// Adds no members, so it behaves exactly like LocalizedDisplaySpecificity.
/// </summary>
public class LocalizedDisplaySpecificityRunsToUnlockNewCharacterTitleScreen : LocalizedDisplaySpecificity
{
}
