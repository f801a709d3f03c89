/*
 * Shows exactly one of two buttons according to AudioManager.On and flips the sound setting when
 * either button is released.
 */
using UnityEngine;

public class SoundButtonController : MonoBehaviour {
	public dfButton onBtn;
	public dfButton offBtn;
	// Use this for initialization
	void Start () 
	{
		updateButtons();
		onBtn.MouseUp += OnMouseUp;
		offBtn.MouseUp += OnMouseUp;
	}
	
	void updateButtons()
	{
		onBtn.IsVisible = Singleton<AudioManager>.Instance.On;
        onBtn.IsInteractive = Singleton<AudioManager>.Instance.On;
        onBtn.IsEnabled = Singleton<AudioManager>.Instance.On;
        
		offBtn.IsVisible = !Singleton<AudioManager>.Instance.On;
        offBtn.IsInteractive = !Singleton<AudioManager>.Instance.On;
        offBtn.IsEnabled = !Singleton<AudioManager>.Instance.On;
	}
	
	void OnMouseUp(dfControl control, dfMouseEventArgs args)
	{
		// Releasing offBtn, which is shown while sound is off, turns sound on; releasing onBtn
		// turns it off.
		Singleton<AudioManager>.Instance.On = control==offBtn;
		updateButtons();
	}
}
