/*
 * Plays a miss effect in which two sprites pulse one after the other with a random miss sound, and
 * the whole object is destroyed when the second pulse ends.
 */
using UnityEngine;
using System;
using Holoville.HOTween;

public class TapAnimation : MonoBehaviour, IMissTapContorller
{
	public dfSprite tap0;
	public dfSprite tap1;
	public AudioClip missSound0;
	public AudioClip missSound1;
	
	public void runMissAnimation()
	{
		// tap0 pulses over phases based on 0.8 s, and tap1 waits 0.3 s before pulsing over phases
		// based on 0.5 s.
		tapAnimation0(tap0,0.8f);
		tapAnimation1(tap1,0.3f, 0.5f);
	}
	void tapAnimation0(dfSprite spr,float duration)
	{
		
		spr.IsVisible = true;	
		Vector2 baseSize = spr.Size;
		Vector2 smallSize = baseSize * 0.8f;
		Vector2 largeSize = baseSize * 1.2f; 
		spr.Size = baseSize;
		spr.Opacity = 0;
		
		// Each pulse fades in while shrinking to 80% with a bounce, grows to 120% at 0.7 opacity,
		// then returns to its base size while fading out; the phases take 0.4, 0.3 and 0.4 of the
		// duration, so tap0 lasts 0.88 s.
		TweenParms tpIn = new TweenParms()
			.Prop("Size", smallSize)
			.Prop("Opacity", 1f)
			.Ease(EaseType.EaseOutBounce);
		
		TweenParms tpMiddle = new TweenParms()
			.Prop("Size", largeSize)
			.Prop("Opacity", 0.7f);
		
		TweenParms tpOut = new TweenParms()
			.Prop("Size", baseSize)
			.Prop("Opacity", 0f)
				;
		
		Sequence anim0 = new Sequence(new SequenceParms());
		// The integer Random.Range returns 0 to 8, so 6, 7 or 8 (three chances in nine) plays
		// missSound0 and every other value plays missSound1.
		anim0.AppendCallback(() => { Singleton<AudioManager>.Instance.play(UnityEngine.Random.Range(0,9)>5?missSound0:missSound1); } );
		anim0.Append(HOTween.To(spr, duration * 0.4f, tpIn));
		anim0.Append(HOTween.To(spr, duration * 0.3f, tpMiddle));
		anim0.Append(HOTween.To(spr, duration * 0.4f, tpOut));
		anim0.Play();
	}
	void tapAnimation1(dfSprite spr, float delay, float duration)
	{
		spr.IsVisible = true;	
		Vector2 baseSize = spr.Size;
		Vector2 smallSize = baseSize * 0.8f;
		Vector2 largeSize = baseSize * 1.2f; 
		spr.Size = baseSize;
		spr.Opacity = 0;
		
		TweenParms tpIn = new TweenParms()
			.Prop("Size", smallSize)
			.Prop("Opacity", 1f)
				.Ease(EaseType.EaseOutBounce);
		
		TweenParms tpMiddle = new TweenParms()
			.Prop("Size", largeSize)
			.Prop("Opacity", 0.7f);
		
		TweenParms tpOut = new TweenParms()
			.Prop("Size", baseSize)
			.Prop("Opacity", 0f)
				;
		
		// Only this sequence has a completion callback; it ends at 0.3 + 0.55 = 0.85 s, after
		// which remove kills any tween still on either sprite and destroys the object.
		Sequence anim1 = new Sequence(new SequenceParms().OnComplete(remove));
		anim1.AppendInterval(delay);
		anim1.Append(HOTween.To(spr, duration * 0.4f, tpIn));
		anim1.Append(HOTween.To(spr, duration * 0.3f, tpMiddle));
		anim1.Append(HOTween.To(spr, duration * 0.4f, tpOut));
		anim1.Play();
	}
	public void stopTapAnimation()
	{
		HOTween.Kill(tap0);
		HOTween.Kill(tap1);
	}
	private void remove()
	{
		stopTapAnimation();
		gameObject.transform.parent = null;
		GameObject.Destroy(gameObject);
	}
}
