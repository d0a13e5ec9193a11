/// <summary>
/// Marks what an action can stem from (an ability or a status effect), so a sequence can tell
/// where its action came from.
/// </summary>
public interface IActionSource
{
}
