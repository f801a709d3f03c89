/*
 * Turns a dfButton into the gallery's launch button: it relabels the button whenever the gallery
 * reports a selection and acts on the selected item when clicked.
 */
using UnityEngine;

public class PlayMenuButton : MonoBehaviour {
    public string disableGameItem;
    
    public MenuGallery galleryController;
    
	// Use this for initialization
	void Start () 
    {
        gameObject.GetComponent<dfButton>().Click += OnMouseClick;
	}
    
    public void OnEnable()
    {
        galleryController.GalleryItemSelected += gameSelected;
    }
    public void OnDisable()
    {
        galleryController.GalleryItemSelected -= gameSelected;
    }
    
    protected void gameSelected()
    {
        string selectedGame = galleryController.selectedGameName();
        
        dfButton playBtn = gameObject.GetComponent<dfButton>();
        // A playable item needs a scene name that differs from disableGameItem; anything else
        // shows the rating label.
        if(!string.IsNullOrEmpty(selectedGame) && disableGameItem!=selectedGame)
        {
            playBtn.Text = playBtn.getLocalizedValue("Play");
        }
        else
        {
            playBtn.Text = playBtn.getLocalizedValue("Rate us!");
        }
    }
    
    public void OnMouseClick(dfControl control, dfMouseEventArgs mouseEvent)
    {
        if(galleryController==null)
            return;
        
        var levelName = galleryController.selectedGameName();
        if(!string.IsNullOrEmpty(levelName) && levelName!=disableGameItem)
        {
            Debug.Log(levelName);
            // Saving the index lets MenuGallery.OnEnable reopen on this item when the menu is
            // shown again.
            Singleton<GameState>.Instance.lastGameIndex = galleryController.selectedIndex;
            Application.LoadLevel(levelName);
        }
        else
        {
            // Items that cannot be played start the app-rating flow with a fixed store identifier.
            Singleton<RateAppScript>.Instance.rateIdentificator = "com.valrotia.game.taptapcat";
            Singleton<RateAppScript>.Instance.ratePlatform = RatePlatform.Auto;
            Singleton<RateAppScript>.Instance.rateApplication();
        }
    }
}
