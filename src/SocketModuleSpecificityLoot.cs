/// <summary>
/// Socket specificity that accepts every module and carries a LootSelection reference.
/// </summary>
public class SocketModuleSpecificityLoot : SocketModuleSpecificity
{
	public LootSelection LootSelection;
}
