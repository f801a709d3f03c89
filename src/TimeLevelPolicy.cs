using System;
using Holoville.HOTween;

/// <summary>
/// Runs a level for a fixed time, reporting the share of time gone, 0 to 1, as it runs.
/// </summary>
public class TimeLevelPolicy {
	public event PropertyChangedEventHandler<float> levelProgressUpdate;
	public event Action levelCompleted;
	// Nothing stops a level early, so this is never raised.
	public event Action levelStopped;

	private int seconds;
	private float progress = 0;

	public TimeLevelPolicy(int seconds) {
		this.seconds = seconds;
	}

	public void Start() {
		HOTween.To(this, seconds, new TweenParms()
			.Prop("progress", 1f)
			.OnUpdate(delegate {
				if(levelProgressUpdate != null)
					levelProgressUpdate(progress);
			})
			.OnComplete(delegate {
				if(levelCompleted != null)
					levelCompleted();
			}));
	}
}
