using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// An actor that runs over the game field's frame, again and again, until a press catches it.
/// A catch scores a point.
/// </summary>
public class BaseActorController : MonoBehaviour {
	public dfControl actor;
	public dfSprite actorSprite;
	public AudioClip appearSound;
	public AudioClip dissapearSound;
	public AudioClip catchSound;
	public ControllLayerController controllLayer;
	// Pixels a second.
	public float speed = 400;
	public float catchDuration = 1;

	protected Vector2 sz;
	// The running move, null while the actor does not run.
	protected Sequence runAnimation;

	void Start () {
		actor.MouseDown += OnActorMouseDown;
		startActorMovingAnimation();
	}

	/// <summary>
	/// Shows the actor at a random point of the frame, hops it through more of them, hides it,
	/// waits and starts again.
	/// </summary>
	protected virtual void startActorMovingAnimation () {
		if (sz.x == 0 && sz.y == 0) {
			sz = actor.Size;
		}
		stopActorMovingAnimation();
		actorSprite.Opacity = 1;
		actor.IsVisible = true;
		actor.RelativePosition = framePoint();
		Singleton<AudioManager>.Instance.play(appearSound);
		
		var seq = new Sequence (new SequenceParms ()
		.OnComplete (startActorMovingAnimation)
		);
		Vector3 curPoint = actor.RelativePosition;
		int pointCount = Singleton<GameSettings>.Instance.pointsRange.ball8;
		for (int i = 0; i < pointCount; i++) {
			Vector3 nextPoint = framePoint();
			seq.Append (HOTween.To (actor, duration (Vector3.Distance (curPoint, nextPoint)), new TweenParms ().Prop ("RelativePosition", nextPoint)));
			curPoint = nextPoint;
		}
		seq.AppendCallback (delegate {
			actor.IsVisible = false;
			Singleton<AudioManager>.Instance.play(dissapearSound);
		});
		seq.AppendInterval (Singleton<GameSettings>.Instance.appearInterval.ball8);
		seq.Play ();
		runAnimation = seq;
	}

	protected virtual void stopActorMovingAnimation () {
		if (runAnimation != null) {
			HOTween.Kill (runAnimation);
			runAnimation = null;
		}
	}

	/// <summary>
	/// The catch: plays the catch sound, fades the sprite out, waits and runs again.
	/// </summary>
	protected virtual void actorAnimation (dfSprite spr, float duration) {
		Singleton<AudioManager>.Instance.play(catchSound);
		var seq = new Sequence (new SequenceParms ()
		.OnComplete (startActorMovingAnimation)
		);
		seq.Append (HOTween.To (spr, duration, new TweenParms ().Prop ("Opacity", 0f)));
		seq.AppendInterval (Singleton<GameSettings>.Instance.appearInterval.ball8);
		seq.Play ();
	}

	private void OnActorMouseDown (dfControl control, dfMouseEventArgs args) {
		if (runAnimation == null)
			return;
		// Used, so the level does not take the press for a miss.
		args.Use ();
		stopActorMovingAnimation ();
		actorAnimation (actorSprite, catchDuration);
		controllLayer.addscore (1);
	}

	protected float duration (float distance) {
		return distance / speed;
	}

	/// <summary>
	/// A random point just outside the frame, relative to the field.
	/// </summary>
	protected Vector3 outPoint () {
		Vector4 frame = Singleton<GameSettings>.Instance.frame;
		Vector3 p = framePoint ();
		switch (Random.Range (0, 4)) {
		case 0: return new Vector3 (frame.x - sz.x, p.y);
		case 1: return new Vector3 (frame.w + sz.x, p.y);
		case 2: return new Vector3 (p.x, frame.y - sz.y);
		default: return new Vector3 (p.x, frame.z + sz.y);
		}
	}

	private Vector3 framePoint () {
		Vector4 frame = Singleton<GameSettings>.Instance.frame;
		return new Vector3 (Random.Range (frame.x, frame.w), Random.Range (frame.y, frame.z));
	}

	// True one time in n.
	protected bool ball8 (int n) {
		return Random.Range (0, n) == 0;
	}

	protected int ball8 (int min, int max) {
		return Random.Range (min, max);
	}
}
