using UnityEngine;

public class MainMenuController : MonoBehaviour {
    private static string placement;
    /// <summary>
    /// Static, so the count and the pending placement survive the menu being disabled and
    /// re-enabled.
    /// </summary>
    private static int disableCount = 0;

	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    
    void OnEnable()
    {
        // The placement chosen on the last disable is requested once, after any pending request is
        // cancelled.
        if(placement!=null)
        {
            Debug.Log("OnEnable "+placement);
            PlayHavenManager.Instance.CancelAllPendingRequests();
            PlayHavenManager.Instance.ContentRequest(placement);
            placement = null;
        }
    }
    void OnDisable()
    {
        // The first two disables queue nothing. After that the placements alternate: the third picks
        // "moregames_3rdparty" and the fourth picks "advertgame_3rdparty".
        disableCount++;
        if(disableCount>2)
        {
            string[] placements = {"advertgame_3rdparty", "moregames_3rdparty"};
            placement = placements[disableCount%2];
            Debug.Log("============================OnDisable *****"+placement+"*****");
        }
    }
}
