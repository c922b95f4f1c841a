/*
 * Returns the normal unchanged for Outward and negated for any other direction.
 */
using UnityEngine;

public static class NormalDirectionExtension {
	
	public static Vector3 Apply(this NormalDirection normalDirection, Vector3 normal) {
		return (normalDirection == NormalDirection.Outward ? normal : -normal);
	}
}
