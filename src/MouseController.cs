/*
 * Drives a mouse actor that enters at one point, runs through random points inside the settings
 * frame and leaves again, looping forever through HOTween sequences. The frame corners and the
 * entry and exit points are converted to world coordinates by moving the actor there and reading
 * its transform. The random points are split into one or more paths, each tweened in turn, with
 * short pauses between them. The caught animation fades the sprite in and out and then restarts
 * the run.
 */
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class MouseController : BaseActorController
{
	/// <summary>
	/// Last position handed to updateRotation, used as the origin when computing the heading.
	/// </summary>
	private Vector3 oldPosition;

	protected override void startActorMovingAnimation ()
	{
		// The size is captured once, on the first call, and reused on every loop.
		if (sz.x == 0 && sz.y == 0) {
			sz = actor.Size;
		}
		stopActorMovingAnimation();
		actorSprite.IsVisible = true;
		actorSprite.Opacity = 1;
		actor.IsVisible = true;
		actor.Opacity = 1;
		actor.Size = sz;
		
		int pointCount = Singleton<GameSettings>.Instance.pointsRange.ball8;
		
		Vector3 centerOffset = dfPivotExtensions.TransformToCenter (dfPivotPoint.TopRight, sz);
		
		Vector4 frame = Singleton<GameSettings>.Instance.frame;
		
		// The actor is parked on each corner so its world position can be read back; frame.w and
		// frame.z hold the far corner's x and y.
		actor.RelativePosition = new Vector2 (frame.x, frame.y);
		frame.x = actor.transform.position.x;
		frame.y = actor.transform.position.y;
		
		actor.RelativePosition = new Vector2 (frame.w, frame.z);
		frame.w = actor.transform.position.x;
		frame.z = actor.transform.position.y;
		
		// Ratio of relative width to world width, so segment durations are computed in relative
		// units.
		float scale = (Singleton<GameSettings>.Instance.frame.w - Singleton<GameSettings>.Instance.frame.x) / (frame.w - frame.x);
		
		Vector3 curPoint = outPoint () + centerOffset;		
		actor.RelativePosition = curPoint;
		curPoint = actor.transform.position;
		oldPosition = curPoint;
		Vector3 entryPoint = curPoint;
		
		
		List<MousePath> paths = new List<MousePath> ();
		
		MousePath path = new MousePath ();
		paths.Add (path);		
		
		for (int i=0; i < pointCount; i++) {			
			float x = UnityEngine.Random.Range (frame.x, frame.w);
			float y = UnityEngine.Random.Range (frame.y, frame.z);
			
			Vector3 nextPoint = new Vector3 (x, y);
			
			// The segment's time is added before any split below, so it counts toward the path
			// being closed.
			path.duration += duration (Vector3.Distance (nextPoint, curPoint) * scale);
			
			// A new path is started only when more than four points remain and the current path
			// has more than three.
			if (pointCount - i > 4 && path.points.Count > 3 && ball8 (2)) {
				path = new MousePath ();
				paths.Add (path);
				path.points.Add (nextPoint);
			}
			
			path.points.Add (nextPoint);
			curPoint = nextPoint;
		}
		
		updateRotation (paths [0].points [0]);
		
		// The exit point gets no center offset, unlike the entry point.
		Vector3 lastPoint = outPoint ();		
		actor.RelativePosition = lastPoint;
		lastPoint = actor.transform.position;
		paths [paths.Count - 1].points.Add (lastPoint);
		
		// The actor was moved during the conversions above, so it is put back on the entry point
		// before tweening.
		actor.transform.position = entryPoint;
		
		TweenParms tweenParm = null;
		
		var seq = new Sequence (new SequenceParms ()
		.OnComplete (startActorMovingAnimation)
		);			

		for (int i=0; i<paths.Count; i++) {
			MousePath p = paths [i];			
			tweenParm = p.pathTween ();					
			if (i == 0) {
				tweenParm = tweenParm.OnStart (delegate {
					Singleton<AudioManager>.Instance.play(appearSound);
				});
			}
			if (i == paths.Count - 1) {
				tweenParm = tweenParm.OnComplete (delegate {
					Singleton<AudioManager>.Instance.play(dissapearSound);
				});
			}				
			if (i > 0) {
				// Pause between paths, scaled by the path length; a 2-second path with ball8(1, 6)
				// returning 3 waits 2 * 0.05 * 3 = 0.3 s.
				seq.AppendInterval (p.duration * 0.05f * ball8 (1, 6));
			}
			seq.Append (HOTween.To (actor.transform, p.duration, tweenParm					
			.OnUpdate (delegate {
				updateRotation (actor.transform.position);
			})));			
		}
		
		// After the final wait, the sequence's OnComplete starts a fresh random run.
		seq.AppendInterval (Singleton<GameSettings>.Instance.appearInterval.ball8);
		seq.Play ();
		runAnimation = seq;
		
	}

	protected void updateRotation (Vector3 newPosition)
	{
		// Rotating by the difference from the current z angle leaves the actor at the absolute
		// heading from the old to the new position.
		actor.transform.Rotate (new Vector3 (0, 0, 1), Utils.moveAngle (oldPosition, newPosition) - actor.transform.eulerAngles.z);
		oldPosition = newPosition;
	}

	protected override void stopActorMovingAnimation ()
	{
		if (runAnimation != null) {
			HOTween.Kill (actor);
			HOTween.Kill (runAnimation);			
			runAnimation = null;
		}
	}	

	protected override void actorAnimation (dfSprite spr, float duration)
	{
		spr.IsVisible = true;
		spr.Size = sz;
		spr.Opacity = 0;
		
		TweenParms tp0 = new TweenParms ();
		tp0.Prop ("Opacity", 0.8f);
		tp0.Ease (EaseType.EaseOutBounce);
		
		TweenParms tp1 = new TweenParms ();
		tp1.Prop ("Opacity", 1f);
		
		TweenParms tp2 = new TweenParms ();
		tp2.Prop ("Opacity", 0f);
		
		var seq = new Sequence (new SequenceParms ()
		.OnComplete (startActorMovingAnimation)
		);
		
		// The three steps take 0.4 + 0.3 + 0.4 = 1.1 times the given duration.
		seq.Append (HOTween.To (spr, duration * 0.4f, tp0));
		seq.AppendCallback (delegate {
			Singleton<AudioManager>.Instance.play(catchSound);
		});
		seq.Append (HOTween.To (spr, duration * 0.3f, tp1));
		seq.Append (HOTween.To (spr, duration * 0.4f, tp2));
		seq.AppendInterval (Singleton<GameSettings>.Instance.appearInterval.ball8);
		
		seq.Play ();
		
	}
}
