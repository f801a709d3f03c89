using UnityEngine;

/// <summary>
/// Sits on the game field panel: a press on the field that nothing used is a miss, and plays a copy
/// of the miss pattern centred on it.
/// </summary>
public class LevelController : MonoBehaviour {
	public dfControl missPattern;

	void OnMouseDown (dfControl control, dfMouseEventArgs args) {
		dfControl field = GetComponent<dfControl>();
		Vector2 position;
		field.GetHitPosition(args.Ray, out position);
		dfControl tap = Instantiate(missPattern) as dfControl;
		field.AddControl(tap);
		tap.RelativePosition = position - tap.Size * 0.5f;
		tap.GetComponent<IMissTapContorller>().runMissAnimation();
	}
}
