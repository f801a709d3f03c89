/*
 * Sets the attached sprite's opacity every frame from an assigned scrollbar's position.
 */
using UnityEngine;

public class ArrowAnimation : MonoBehaviour {

	private dfSprite _arrow;
	public dfScrollbar scrollBar;
	public float startOpacity ;
	public float endOpacity = 0.5f;

	protected float externalMax = -1;
	
	public void Start () {
		_arrow = GetComponent<dfSprite>();
	}
	
	// Update is called once per frame
	public void Update  () {
		// Opacity is Value divided by MaxValue, so 30 of 60 gives 0.5.
		if(scrollBar)
			_arrow.Opacity = scrollBar.Value/scrollBar.MaxValue;
	}
}
