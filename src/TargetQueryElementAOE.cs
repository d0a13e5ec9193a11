/*
 * Adds limitTargetCount, which the area subclasses copy into each query they instantiate.
 */
using UnityEngine;

public abstract class TargetQueryElementAOE : TargetQueryElement {
	public int limitTargetCount;
}
