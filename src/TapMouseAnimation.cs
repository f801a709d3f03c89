/*
 * Plays a miss feedback on tap0: after 0.3 s it shrinks to 80%, swells to 120% and returns to base
 * size while fading out, 0.85 s in all. Then it destroys its own game object.
 */
using System;
using Holoville.HOTween;
using UnityEngine;


public class TapMouseAnimation : MonoBehaviour, IMissTapContorller
{
	public dfSprite tap0;	
	public AudioClip missSound0;
	public AudioClip missSound1;	

	public void runMissAnimation ()
	{
		tapAnimation (tap0, 0.3f, 0.5f);
	}
	
	private void tapAnimation (dfSprite spr, float delay, float duration)
	{
		spr.IsVisible = true;
		
		// The current size is taken as the base, so each step is relative to it.
		Vector2 baseSize = spr.Size;
		Vector2 smallSize = baseSize * 0.8f;
		Vector2 largeSize = baseSize * 1.2f;
		spr.Size = baseSize;
		spr.Opacity = 0.5f;
		
		TweenParms tp0 = new TweenParms ();
		tp0.Prop ("Size", smallSize);
		tp0.Prop ("Opacity", 1f);
		tp0.Ease (EaseType.EaseOutBounce);
		
		TweenParms tp1 = new TweenParms ();
		tp1.Prop ("Size", largeSize);
		tp1.Prop ("Opacity", 0.7f);
		
		TweenParms tp2 = new TweenParms ();
		tp2.Prop ("Size", baseSize);
		tp2.Prop ("Opacity", 0.0f);
		
		var seq = new Sequence (new SequenceParms ()
		.OnComplete (remove)
		);
		
		seq.AppendInterval (delay);
		seq.Append (HOTween.To (spr, duration * 0.4f, tp0));
		seq.Append (HOTween.To (spr, duration * 0.3f, tp1));
		seq.Append (HOTween.To (spr, duration * 0.4f, tp2.OnStart(delegate {
			// Range(0, 9) yields 0 to 8, so missSound0 plays for 6, 7 or 8, three times in nine.
			Singleton<AudioManager>.Instance.play(UnityEngine.Random.Range(0,9) > 5 ? missSound0 : missSound1);
		})));

		seq.Play ();
	}

	public void stopTapAnimation ()
	{	
		HOTween.Kill(tap0);
	}

	void remove(){
		stopTapAnimation();
		// Detached from its parent before being destroyed.
		gameObject.transform.parent = null;
		Destroy(gameObject);
	}
		
}
