/*
 * Holds the scene name and description that MenuGallery reads from the selected item.
 */
using UnityEngine;

[System.Serializable]
public class LogoItem : MonoBehaviour {

	public string levelName;
	public string levelDescription;
	
	public string levelSceneName()
	{
		return levelName;
	}
	
	public string description()
	{
		return levelDescription;
	}
}
