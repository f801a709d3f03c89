// Stand-in for the store-rating plug-in: opens the store's page of the app through the engine.
using UnityEngine;

public enum RatePlatform { Auto }

public class RateAppScript {
	public string rateIdentificator;
	public RatePlatform ratePlatform;

	public void rateApplication() {
		Application.OpenURL("https://play.google.com/store/apps/details?id=" + rateIdentificator);
	}
}
