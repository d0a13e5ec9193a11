/// <summary>
/// Common base of the one-target queries; it adds no members of its own.
/// </summary>
public abstract class TargetQueryElementSingle : TargetQueryElement {

}
