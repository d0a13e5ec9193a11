/// <summary>
/// Adds nothing to ActionProperties; only the distinct type sets it apart.
/// </summary>
public class ActionPropertiesGravBlast : ActionProperties {
}
