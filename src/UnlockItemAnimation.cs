/*
 * Switches one unlock-slider item's sprite between the normal and active arrow, depending on which
 * item index the slider highlights; -1 resets every item to normal.
 */
using UnityEngine;

public class UnlockItemAnimation : MonoBehaviour {

	public static string ArrowNormal = "arrow";
	public static string ArrowActive = "arrow_active";

	public int index;

	private dfSprite _item;

	public static int iterations = 60;

	public void Start () {
		_item = GetComponent<dfSprite>();
		UpdateHighlight(-1);
	}

	public dfControl Control()
	{ 
		// The sprite is fetched on demand because the slider may call this before Start has cached
		// it.
		if(_item == null)
			_item = GetComponent<dfSprite>();
		return _item;
	}

	public void UpdateHighlight(int currentIndex) {

		if(_item == null)
			return;

		if(currentIndex == -1) {
			_item.SpriteName = ArrowNormal;
		}else if(currentIndex == index && _item.SpriteName != ArrowActive) {
			_item.SpriteName = ArrowActive;
		}else if(currentIndex != index && _item.SpriteName != ArrowNormal) {
			_item.SpriteName = ArrowNormal;
		}

							
	}
}
