/*
 * Builds three logo sprites from logoPattern at start, naming each background prefix + "logoback"
 * and its "caption" child prefix + "logocaption" (so "cw" gives "cwlogoback"), then adds them to
 * the gallery panel in that order.
 */
using System.Collections.Generic;
using UnityEngine;

public class LogoGallery : MonoBehaviour, IGalleryContorller {
	
	private const string logobackStr = "logoback";
	private const string logocaptionStr = "logocaption";
	
	public dfPanel gallery;
	
	public dfSprite logoPattern;
	
	List<dfSprite> logoStorage = new List<dfSprite>();
	
	// Use this for initialization
	void Start () {
		
		List<string> extrasNames = new List<string>(new string[]{"cw", "sd", "gm"});
		
		foreach(string logoPref in extrasNames)
		{
			dfSprite logo = Instantiate(logoPattern) as dfSprite;
			// Each clone must have a child named "caption" that carries a dfSprite.
			dfSprite logoCaption = logo.Find("caption").GetComponent<dfSprite>();
			
			logo.SpriteName = logoPref+logobackStr;
			logoCaption.SpriteName = logoPref+logocaptionStr;
			
			logoStorage.Add(logo);
		}
		
		fillGallery();
	}
	
	public void updateWithSize (Vector2 size)
	{
		
	}
	
	void fillGallery()
	{
		foreach(dfSprite logo in logoStorage)
			gallery.AddControl(logo);
	}
}
