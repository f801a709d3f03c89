/// <summary>
/// State kept across scenes.
/// </summary>
public class GameState {
	// Index of the last game started from the menu; MenuGallery centres on it.
	public int lastGameIndex;
}
