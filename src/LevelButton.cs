/*
 * OnClick loads the scene named by LevelName, skipping the load when the name is null or empty.
 */
using UnityEngine;

[System.Serializable]
public class LevelButton : MonoBehaviour {

    public string LevelName;

    void OnClick()
    {
        
        if (string.IsNullOrEmpty(LevelName) == false)
        {
            Application.LoadLevel(LevelName);
        }
    }
	
}
