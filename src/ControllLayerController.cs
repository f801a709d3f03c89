/*
 * Runs a timed level with a score label and a progress bar, and loads the main menu when the level
 * policy completes or stops, or when the unlock slider reports a finished slide. A long press
 * shows the unlock slider and restarts its autohide countdown.
 */
using UnityEngine;
using Holoville.HOTween;

public class ControllLayerController : MonoBehaviour {
	private const int LevelTime = 60;
	public dfLabel scoreLbl;
	public UnlockSlider unlockslider;
	public dfProgressBar levelProgress;

	private TimeLevelPolicy levelPolicy;

	private int gamesScore;

	public float                        longTapDuration = 1;
	public float 						maxOpacity = 0.8f;
	public float 						hideDuration = 0.5f;
	
	private void startLevel() {
		scoreLbl.Text = gamesScore.ToString();
		levelPolicy = new TimeLevelPolicy(LevelTime);
		levelPolicy.levelProgressUpdate += progressLevel;
		levelPolicy.levelCompleted += endLevel;
		levelPolicy.levelStopped += endLevel;
		levelPolicy.Start();
	}
	
	private void progressLevel(float value) {
		// The policy's value is inverted for the bar, so a reported 0.25 fills it to 0.75.
		levelProgress.Value = 1 - value;
	}
	
	private void endLevel() {
		// Every subscription, including the slider's, is removed before the scene load so endLevel
		// cannot fire a second time; running HOTween tweens are completed and then killed.
		levelPolicy.levelProgressUpdate -= progressLevel;
		levelPolicy.levelCompleted -= endLevel;
		levelPolicy.levelStopped -= endLevel;
		unlockslider.unlockCompleted -= endLevel;
		HOTween.Complete();
		HOTween.Kill();
		Application.LoadLevel("mainmenu");
	}

	private void OnDisable() {
		HOTween.DisableOverwriteManager();
	}

	void Start () {
		unlockslider.unlockCompleted += endLevel;
		startLevel();
	}
	
	private void OnLongPress(LongPressGesture gesture) 
	{
		processLongtap();
	}
	
	private void processLongtap()
	{
		// A slider that is already visible is left alone, so repeated long presses do not reset
		// its autohide timer.
		if(unlockslider.Control().IsVisible)
			return;
		unlockslider.Control().IsVisible = true;
		unlockslider.Control().IsInteractive = true;
		unlockslider.runAutohide();
	}
	
	public void addscore(int score)
	{ 
		gamesScore += score;
		scoreLbl.Text = gamesScore.ToString();
	}
}
