using UnityEngine;

/// <summary>
/// Settings of the 1024 x 768 game field.
/// </summary>
public class GameSettings {
	// Where the actors run: x left, y top, z bottom, w right, in the game field's coordinates.
	public Vector4 frame = new Vector4(80, 120, 640, 944);
	// How many points one run of an actor goes through.
	public IntRange pointsRange = new IntRange(4, 10);
	// Seconds an actor waits before it runs again.
	public FloatRange appearInterval = new FloatRange(1, 3);
}

public class IntRange {
	public int min;
	public int max;

	public IntRange(int min, int max) {
		this.min = min;
		this.max = max;
	}

	// A random value from min to max, both included.
	public int ball8 { get { return Random.Range(min, max + 1); } }
}

public class FloatRange {
	public float min;
	public float max;

	public FloatRange(float min, float max) {
		this.min = min;
		this.max = max;
	}

	public float ball8 { get { return Random.Range(min, max); } }
}
