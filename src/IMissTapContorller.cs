/// <summary>
/// The animation a missed tap plays; LevelController runs it on a copy of its miss pattern.
/// </summary>
public interface IMissTapContorller {
	void runMissAnimation();
	void stopTapAnimation();
}
