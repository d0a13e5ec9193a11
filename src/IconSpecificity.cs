/*
 * Base hook for icon variants: visible by default, with overridable empty lifecycle methods.
 */
using UnityEngine;

public class IconSpecificity : MonoBehaviour
{
	[SerializeField]
	protected BasicIcon _icon;

	public virtual bool IsVisible => true;

	public virtual void Start()
	{
	}

	public virtual void OnDestroy()
	{
	}
}
