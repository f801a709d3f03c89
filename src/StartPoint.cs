/*
 * Enables HOTween's overwrite manager while the object is active and loads the "mainmenu" scene
 * when the start button is released.
 */
using UnityEngine;

public class StartPoint : MonoBehaviour
{

	public dfLabel titleLabel;
	public dfButton startBtn;		

	void Start ()
	{
		startBtn.MouseUp+=runGame;
	}
	
	private void OnEnable(){
		Holoville.HOTween.HOTween.EnableOverwriteManager(true);
	}
	
	private void OnDisable(){
		Holoville.HOTween.HOTween.DisableOverwriteManager();
	}
	
	
	void Update ()
	{
	
	}

	void runGame(dfControl control, dfMouseEventArgs args){
		Application.LoadLevel("mainmenu");
	}

}
