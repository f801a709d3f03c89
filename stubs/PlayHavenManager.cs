// Stand-in for the ad service: nothing is shown; the placement asked for is printed.
using System;

public class PlayHavenManager {
	public static PlayHavenManager Instance { get { return Singleton<PlayHavenManager>.Instance; } }

	public void CancelAllPendingRequests() {
	}

	public void ContentRequest(string placement) {
		Console.WriteLine("ad: " + placement);
	}
}
