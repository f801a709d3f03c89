/*
 * Drives a slide-to-unlock panel. Start collects the arrow items, sizes the highlight sweep and
 * unlock distance, hides the panel and subscribes only mouse-down. Each frame the sweep advances,
 * and a visible, untouched panel fades and then hides. The move handler raises unlockCompleted,
 * while the up handler only logs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Holoville.HOTween;

public delegate void UnlockCompleted();

public class UnlockSlider : MonoBehaviour {

	private bool isMoveStarted;
	private float unlockDistance = 1000;
	private dfPanel unslidePanel;

	private Vector3 startUnslidePosition;
	List<UnlockItemAnimation> items = new List<UnlockItemAnimation>();

	private int counter;
	private int maxCount;
	private int itemCountPause;

	private float autohideTime = 6;
	private float autohideProgress = 0;
	private bool isAutohideOn = false;

	public event UnlockCompleted unlockCompleted;

	void Start()
	{
		unslidePanel = GetComponent<dfPanel>();
		// Names run item1 through item(Count-1); missing sprites and sprites named dot are
		// skipped.
		for(int j = 1; j < unslidePanel.Controls.Count; j ++) {
			dfSprite sprite = unslidePanel.Find<dfSprite>("item" + j);
			if(sprite == null || sprite.SpriteName == "dot")
				continue;
			UnlockItemAnimation anim = sprite.GetComponent<UnlockItemAnimation>();
			if(anim)
				items.Add(anim);
		}
		
		// Each item lights up after a fixed pause, e.g. 4 items give a pause of 60/4 = 15 and
		// maxCount 60 + 15*3 = 105.
		itemCountPause = (int)(UnlockItemAnimation.iterations * (1.0f/items.Count));
		maxCount = UnlockItemAnimation.iterations + itemCountPause * (items.Count - 1);
		int itemIndex = 0;
		foreach(UnlockItemAnimation item in items) {
			item.index = itemIndex ++;
		}
		// The unlock distance is 80% of the first-to-last item span, e.g. items at x 20 and 220
		// give 160.
		unlockDistance = 0.8f * (items[items.Count-1].Control().Position.x - items[0].Control().Position.x);
		Debug.Log("unlockDistance = " + unlockDistance);
		
		unslidePanel.IsVisible = false;
		unslidePanel.IsInteractive = false;
		unslidePanel.MouseDown += OnMouseDown;
	}

	void Update()
	{
		if(unslidePanel == null)
			return;

		slideHighlightAnimation();

		if(!isMoveStarted && unslidePanel.IsVisible) 
			processAutohide(Time.deltaTime);
	}

	private void slideHighlightAnimation() {
		// With a pause of 15, frame 47 highlights index 3, and frame maxCount clears every
		// highlight before the counter wraps to 0.
		int currentIndex = counter == maxCount ? -1 : counter / itemCountPause;
		foreach(UnlockItemAnimation item in items) {
			item.UpdateHighlight(currentIndex);
		}
		counter ++;
		if (counter > maxCount)
			counter = 0;
	}


	public dfPanel Control()
	{ return unslidePanel; }

	public void runAutohide() {
		autohideProgress = 0;
		isAutohideOn = false;
	}

	private void processAutohide(float delta) {
		autohideProgress += delta;
		// After autohideTime seconds without a drag, the panel hides and its opacity is reset to
		// full for the next showing.
		if(autohideProgress >= autohideTime) {
			isAutohideOn = false;
			autohideProgress = 0;
			unslidePanel.IsVisible = false;
			unslidePanel.Opacity = 1;
		}
		// Opacity stays full for the first half, then falls as 0.5/fraction, e.g. 4.5 of 6 seconds
		// gives 0.5/0.75 ≈ 0.67.
		float opacity = autohideProgress / autohideTime;
		if(opacity > 0.5f)
			unslidePanel.Opacity = 0.5f / opacity;
	}

	private void OnMouseDown( dfControl control, dfMouseEventArgs args )
	{
		Vector2 position;
		if(unslidePanel.GetHitPosition(args.Ray, out position)) {
			// A drag starts only if at least unlockDistance of panel width lies right of the
			// press, so a full slide fits.
			if(unslidePanel.Width -position.x > unlockDistance) {
				isMoveStarted = true;
				startUnslidePosition = position;
				autohideProgress = 0;
				unslidePanel.Opacity = 1;
			}						
		}else
			isMoveStarted = false;
	}
	
	private void OnMouseUp( dfControl control, dfMouseEventArgs args )
	{
		Vector2 position;
		if(unslidePanel.GetHitPosition(args.Ray, out position)) {
			// Releasing only logs success or failure; unlocking happens in the move handler.
			if(isMoveStarted && position.x - startUnslidePosition.x >= unlockDistance) {
				Debug.Log("Go to main menu!!!");
			}else {
				Debug.Log("Slide failed!!!");
			}
		}
		
		isMoveStarted = false;
	}

	private void OnMouseMove( dfControl control, dfMouseEventArgs args )
	{
		Vector2 position;
		if(isMoveStarted && unslidePanel.GetHitPosition(args.Ray, out position)) {
			// This fires on every move event past the distance while the drag lasts, so handlers
			// may run more than once.
			if(position.x - startUnslidePosition.x >= unlockDistance) {
				if(unlockCompleted != null)
					unlockCompleted();
			}
		}
		
	}

}
