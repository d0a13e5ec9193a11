/*
 * Base socket acceptance hook that accepts every module; subclasses override AcceptsModule to
 * refuse some.
 */
using UnityEngine;

public class SocketModuleSpecificity : MonoBehaviour
{
	public SocketModule socket;

	public virtual bool AcceptsModule(Module dragModule, bool throwErrorMessage)
	{
		return true;
	}
}
