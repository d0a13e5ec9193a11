/// <summary>
/// Inherits all behaviour from LevelUI unchanged, so its represented object, animator updates and
/// click handling come from that base class.
/// </summary>
public class ReturnToCampButton : LevelUI
{
}
