/// <summary>
/// Refuses any module with a status code containing status-moduleupgrade, optionally showing an
/// error on the dragged module.
/// </summary>
public class SocketModuleSpecificityModifierUpgrader : SocketModuleSpecificity
{
	public override bool AcceptsModule(Module dragModule, bool throwErrorMessage)
	{
		if (dragModule.StatusEffectBucket.HasStatusEffect("status-moduleupgrade"))
		{
			if (throwErrorMessage)
			{
				dragModule.RepresentationConfig.ThrowError("error-module-cannotbeupgradedfurther");
			}
			return false;
		}
		return true;
	}
}
