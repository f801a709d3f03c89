/*
 * Lays out a dfPanel's children as a horizontal carousel and tracks which one is selected. In play
 * mode, Update clamps the selection and updateSlides animates a shared X offset toward the
 * selected item, placing the children side by side from that offset and tilting, scaling and
 * fading each by its distance from the centre; in edit mode they are simply laid out in a row.
 * Pointer handlers drag the offset, snap to an item on release and treat short taps on a child as
 * picking it, and both paths raise GalleryItemSelected. The cached child list is rebuilt whenever
 * the panel's children change.
 */
using UnityEngine;
using System;

public delegate void PropertyChangedEventHandler<T>(T value);
public delegate void GalleryItemAlreadySelectedHandler();

[Serializable]
[RequireComponent(typeof(dfPanel))]
[ExecuteInEditMode]
public class MenuGallery : MonoBehaviour {

	public event PropertyChangedEventHandler<int> SelectedIndexChanged;
	public event GalleryItemAlreadySelectedHandler GalleryItemSelected;
	
	[SerializeField]
	public int itemSize = 200;

	[SerializeField]
	public float time = 0.33f;

	[SerializeField]
	public int spacing = 5;
	
	[SerializeField]
	protected AnimationCurve rotationCurve = AnimationCurve.Linear( 0, 0, 1, 1 );

	[SerializeField]
	protected AnimationCurve opacityCurve = AnimationCurve.Linear( 0, 0, 1, 1 );
	
	[SerializeField]
	public int selectedIndex;

	private dfPanel container;
	/// <summary>
	/// Snapshot of the panel's children in display order; selectedIndex indexes into it, and it is
	/// replaced rather than edited when children change.
	/// </summary>
	private dfList<dfControl> controls = new dfList<dfControl>();

	/// <summary>
	/// Animated X offset of the first item; it stays null until the first updateSlides, which then
	/// starts it from 0.
	/// </summary>
	private dfAnimatedFloat currentX;
	/// <summary>
	/// Where the current gesture began; OnMouseMove waits for 5 units of travel from here, and
	/// OnChildMouseUp treats less than 20 units as a tap.
	/// </summary>
	private Vector2 touchStartPosition;
	/// <summary>
	/// Used only to decide the swipe direction on release.
	/// </summary>
	private Vector2 pressStartPosition;

	private bool isMouseDown;
	/// <summary>
	/// Selection at the moment of the press, or -1 before any press; on release this item is
	/// skipped so that a swipe always leaves it.
	/// </summary>
	private int startIndex = -1;
	/// <summary>
	/// Index the running pan heads for; setting it to -1 makes updateSlides start a new pan on the
	/// next frame.
	/// </summary>
	private int lastSelected = -1;
    
    public string selectedGameName()
    {
        // The 'as' cast yields null when the selected child is not a sprite, and an empty string
        // is then returned.
        dfSprite selectedItem = controls.Items[selectedIndex] as dfSprite;
        
        if(selectedItem==null)
            Debug.Log("selectedItem==null", this.gameObject);
        LogoItem selectedLogo = selectedItem!=null?selectedItem.GetComponent<LogoItem>():null;
        
        if(selectedLogo)
            return selectedLogo.levelSceneName();
        return string.Empty;
    }
    
    public string selectedGameDescription()
    {
        dfSprite selectedItem = controls.Items[selectedIndex] as dfSprite;
        LogoItem selectedLogo = selectedItem!=null?selectedItem.GetComponent<LogoItem>():null;
        
        if(selectedLogo)
            return selectedLogo.description();
        return string.Empty;
    }

	public void OnEnable()
	{
		container = GetComponent<dfPanel>();
		container.Pivot = dfPivotPoint.MiddleCenter;

		controls = new dfList<dfControl>( container.Controls );
		container.ControlAdded += container_ControlCollectionChanged;
		container.ControlRemoved += container_ControlCollectionChanged;
        
        if(rotationCurve.keys.Length==0)        
        {
            rotationCurve.AddKey(0,0);
            rotationCurve.AddKey(1,1);
        }
        if(Application.isPlaying)
        {
            // Restores the item that PlayMenuButton saved when a level was last launched from the
            // gallery.
            selectedIndex = Singleton<GameState>.Instance.lastGameIndex;
        }
        else
        {
            selectedIndex = 0;
        }
        for(int i=0;i<controls.Count;i++)
        {
            // Each child's mouse-up goes to OnChildMouseUp so taps can select it; OnDisable
            // removes the same handlers.
            controls[i].MouseUp += OnChildMouseUp;
        }
	}

	public void OnDisable()
	{
		if( container != null )
		{
			container.ControlAdded -= container_ControlCollectionChanged;
			container.ControlRemoved -= container_ControlCollectionChanged;
		}
        
        for(int i=0;i<controls.Count;i++)
        {
            controls[i].MouseUp -= OnChildMouseUp;
        }
	} 

	public void Update()
	{
		if (controls == null || controls.Count == 0)
		{
			selectedIndex = 0;
			return;
		}
        
        if (isMouseDown)
        {
            // While the pointer is held, the selection follows the item nearest the centre;
            // setting lastSelected as well keeps updateSlides from starting a pan that would fight
            // the drag.
            var closest = findClosestItemToCenter(false);
            if (closest != null)
            {
                lastSelected = selectedIndex = controls.IndexOf(closest);
            }
        }

		// Clamps into 0..Count-1; with 3 items, an index of 5 becomes 2 and an index of -1 becomes
		// 0.
		selectedIndex = Mathf.Max(0, selectedIndex);
		selectedIndex = Mathf.Min(controls.Count - 1, selectedIndex);

		// Lay out the controls in edit mode for easier visual editing
		if (!Application.isPlaying)
		{
			layoutSlidesForEditor();
			return;
		}

		updateSlides();
	}
    
	private void OnMouseEnter( dfControl control, dfMouseEventArgs args )
	{
		touchStartPosition = args.Position;
	}

	private void OnMouseDown( dfControl control, dfMouseEventArgs args )
	{
		touchStartPosition = args.Position;
		pressStartPosition = args.Position;
        startIndex = selectedIndex;
        isMouseDown = true;
	}
    
	private void OnDragStart( dfControl control, dfDragEventArgs args )
	{
		// If another handler already consumed the drag, this gesture stops being tracked.
		if (args.Used) {
			isMouseDown = false;
		}
	}
    
	private void OnMouseUp( dfControl control, dfMouseEventArgs args )
	{
		if(isMouseDown)
        { 
            isMouseDown = false;
            
            
			// Positive when the pointer was released left of the press point, which counts as a
			// swipe toward later items.
			float swipeDir = pressStartPosition.x - args.Position.x;
            
			bool swipedLeft = swipeDir > 0;

			// A swipe outward from either end cannot go further, so the selection stays on the end
			// item.
			if (!swipedLeft && startIndex == 0 || swipedLeft && startIndex == controls.Count-1) {
				lastSelected = -1;
				if (swipedLeft && startIndex == controls.Count - 1)
				selectedIndex = controls.Count - 1;
				else if (!swipedLeft && startIndex == 0)
				selectedIndex = 0;
			} else {
				lastSelected =-1;
				// Any other swipe picks the item nearest the centre other than the one pressed,
				// and lastSelected of -1 makes updateSlides animate to it.
				var closest = findClosestItemToCenter(true);
				if (closest != null) 
				{
					selectedIndex = controls.IndexOf(closest);
				}
			}
			
			if(GalleryItemSelected!=null)
            {
                GalleryItemSelected();
            }
		}
	}

	private void OnMouseMove( dfControl control, dfMouseEventArgs args )
	{
		if ( args is dfTouchEventArgs || isMouseDown )
		{
			if (!args.Used)
			{
                // Moves under 5 units are ignored so that a tap does not nudge the carousel.
                if((args.Position -  touchStartPosition).magnitude>5)
                {
                    currentX += args.MoveDelta.x;
                    args.Use();
                }
			}
		}
	}
    
	private void OnResolutionChanged(dfControl control, Vector2 previousResolution, Vector2 currentResolution)
	{
		lastSelected = -1;
	}

	private void container_ControlCollectionChanged(dfControl container, dfControl child)
	{
		// Handlers are detached from the old list before it is replaced and attached to the new
		// one, so each child keeps one subscription.
		for (int i =0;controls!=null && i<controls.Count;i++)
        {
            controls[i].MouseUp -= OnChildMouseUp;
        }
		controls = new dfList<dfControl>( container.Controls );
		for (int i =0;controls!=null && i<controls.Count;i++)
        {
            controls[i].MouseUp += OnChildMouseUp;
        }
	}
    
	private void OnChildMouseUp( dfControl sender, dfMouseEventArgs args )
	{
        // Releases more than 20 units from the gesture start are left to the swipe logic.
        float swipeDistance = Vector2.Distance(args.Position, touchStartPosition);
		if(swipeDistance > 20) return;

		OnChildClick( args.Source );
	}

	private void OnChildClick( dfControl child )
	{
		// The source may be a nested control, so the parent chain is climbed to a direct gallery
		// item; if there is none, the click is ignored.
		while( child != null && !controls.Contains( child ) )
		{
			child = child.Parent;
		}

		if( child != null )
		{
			lastSelected = -1;
			selectedIndex = controls.IndexOf( child );
			isMouseDown = false;
			
			if(GalleryItemSelected!=null){
                GalleryItemSelected();
            }
		}
	}
	private dfControl findClosestItemToCenter(bool isMouseUpped)
	{
		var start = startIndex!=-1 ? controls.Items[startIndex] as dfSprite : null;

		var min = float.MaxValue;
		dfControl resultControl = null;       
       
		for (int i = 0; i < controls.Count; i++)
		{
			var control = controls[i];
			if (isMouseUpped && control == start) 
			{
				continue;
			}
			// Compares squared world-space distances to the panel centre; because of '<=', a tie
			// goes to the later item.
			var delta = (control.transform.position - container.transform.position).sqrMagnitude;
			if (delta <= min)
			{
				min = delta;
				resultControl = control;
			}
		}
        
        return resultControl;
	}

	private void layoutSlidesForEditor()
	{
		var controls = container.Controls;
		var slidePosition = 0;

		// Position controls sequentially for easier visual inspection in the editor
		var verticalPos = (container.Height - itemSize) * 0.5f;
		// Items are placed in a row from x = 0 and centred vertically; with itemSize 200 and
		// spacing 5 they land at 0, 205 and 410.
		for (int i = 0; i < controls.Count; i++)
		{
			controls[i].RelativePosition = new Vector3(slidePosition, verticalPos);
			slidePosition += itemSize + Mathf.Max(0, this.spacing);
		}
	}

	private void updateSlides()
	{
		// Pan to the currently selected item (even if it was manually resized)
		if (currentX == null || (selectedIndex != lastSelected))
		{
			// The new pan starts from the current offset, so a changed selection slides over
			// 'time' seconds instead of jumping.
			var fromValue = currentX != null ? currentX.Value : 0f;
			currentX = new dfAnimatedFloat(fromValue, calculateTargetPosition(), this.time) { EasingType = dfEasingType.SineEaseOut };
			lastSelected = selectedIndex;
		}

		// Calculate the relative positions and rotations for the controls that
		// create the "spinning coin" effect.

		var verticalPos = (container.Height - itemSize) * 0.5f;
		// Every item steps right by itemSize + spacing from the animated offset, so moving the
		// offset moves the whole row.
		var pos = new Vector3(currentX, verticalPos);

		var controls = this.controls.Items;
		var controlCount = this.controls.Count;
		for( int i = 0; i < controlCount; i++ )
		{
			var child = controls[ i ];

			// Position the control to match the calculated X position of the item
			child.Size = new Vector2( itemSize, itemSize );
			child.RelativePosition = pos;
			child.Pivot = dfPivotPoint.MiddleCenter;

			if( Application.isPlaying )
			{
				var quat = Quaternion.Euler( 0, calcHorzRotation( pos.x ), 0 );
				child.transform.localRotation = quat;

				var scale = calcScale( pos.x );
				child.transform.localScale = Vector3.one * scale;

				child.Opacity = calcItemOpacity( pos.x );
			}
			else
			{
				// Just in case we come back from Play mode...
				child.transform.localScale = Vector3.one;
				child.transform.localRotation = Quaternion.identity;
			}

			pos.x += itemSize + this.spacing;
		}

		if( Application.isPlaying )
		{
			var zOrder = 0;
            // Items left of the selection get ascending z order, then items from the right end
            // back to the selection, so the selected item is on top; with 4 items and selection 1,
            // items 0 to 3 get 0, 3, 2, 1.
            for( int i = 0; i < selectedIndex; i++ )
			{
				controls[ i ].ZOrder = zOrder++;
			}
            for( int i = controlCount - 1; i >= selectedIndex; i-- )
			{
				controls[ i ].ZOrder = zOrder++;
			}
		}
	}

	private float calcScale( float offset )
	{
		// Scale falls linearly with distance from the centred offset but never goes below 0.85;
		// with a total size of 1025, a distance of 102.5 gives 0.9 and a distance of 205 is
		// clamped from 0.8 to 0.85.
		var controlCenter = (container.Width - itemSize) * 0.5f;
		var delta = Mathf.Abs(controlCenter - offset);
		var totalSize = getTotalSize();
		return Mathf.Max( 1 - ( delta / totalSize), 0.85f );
	}

	private float calcItemOpacity( float offset )
	{
		var controlCenter = (container.Width - itemSize) * 0.5f;
		var delta = Mathf.Abs(controlCenter - offset);
		var totalWidth = getTotalSize();
		var t = delta / totalWidth;

		// The distance is normalised by the row width and passed through opacityCurve; with the
		// default linear curve, a centred item is fully opaque.
		return 1 - opacityCurve.Evaluate( t );
	}
    
	private float calcHorzRotation( float offset )
	{
		var controlCenter = (container.Width - itemSize) * 0.5f;
		var delta = Mathf.Abs(controlCenter - offset);
		// The sign is +1 left of centre and -1 right of it, so the two sides turn opposite ways,
		// up to 90 degrees when the curve reaches 1.
		var sign = Mathf.Sign(controlCenter - offset);
		var totalSize = getTotalSize();
		var t = delta / totalSize;

		t = rotationCurve.Evaluate( t );

		return t * 90 * -sign;
	}

	private int getTotalSize()
	{
		int controlCount = controls.Count;
		// Five items of 200 with spacing 5 give 1025.
		int totalSize = controlCount * itemSize + (Mathf.Max(controlCount, 0) * spacing);
		return totalSize;
	}
	/**
	 * Calculates the target X position for the gallery container control
	 * in order to center the currently-selected item in the gallery.
     *
     * @return  A relative x-position value that will place the selected item
     *          into the center of the control's visible area.
	 */
	private float calculateTargetPosition()
	{
		var controlCenter = (container.Width - itemSize) * 0.5f;
		// With a panel 600 wide, itemSize 200 and spacing 5, index 2 gives 200 - 400 - 10 = -210.
		var targetX = controlCenter - (selectedIndex * itemSize);
		if (selectedIndex > 0)
		{
			targetX -= selectedIndex * this.spacing;
		} 

		return targetX;
	}

}
