using UnityEngine;

public class Utils {
	/// <summary>
	/// The heading from one point to another in degrees, as a Z rotation: 0 is right and 90 is
	/// down on screen.
	/// </summary>
	public static float moveAngle(Vector3 from, Vector3 to) {
		return Mathf.Atan2(to.y - from.y, to.x - from.x) * Mathf.Rad2Deg;
	}
}
