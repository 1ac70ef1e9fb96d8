/*
 * Handles the title screen's buttons by comparing the clicked object's name. Settings and exit
 * open popups, play loads the upgrade scene, and the rate, like and remove-ads buttons start
 * outside actions. Clicking rate or like disables that button and stores a PlayerPrefs flag. Awake
 * reads those two flags and an ads-removed flag, so used buttons start disabled in later sessions.
 */
using SA.Common.Pattern;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class TitleScreenController : GenericInterfaceController
{
    private SaveController saveController;

    void Awake()
    {
        if ( PlayerPrefs.GetInt("like") == 1 )
           GameObject.Find( "likeButton_TitleScreen").GetComponent<Button>().interactable = false;

        if ( PlayerPrefs.GetInt("rate") == 1 )
           GameObject.Find( "rateButton_TitleScreen").GetComponent<Button>().interactable = false;

        if ( PlayerPrefs.GetInt("adsRemoved") == 1 )
           GameObject.Find( "removeAds_TitleScreen").GetComponent<Button>().interactable = false;
    }

    public override void Start()
    {
        // Fetched before base.Start runs.
        saveController  = GameController.current.GetSaveController();
        base.Start();
    }

    public override void PerformClickActions( GameObject button)
    {
        base.PerformClickActions( button );

        if ( button.name == "SettingsButton_TitleScreen" )
        {
            LoadPopup( PopupNames.SettingsPopup );
        }
        
        if ( button.name == "PlayButton_TitleScreen" )
        {
            LoadNewScene( SceneNames.Upgrade, true );
        }

        if ( button.name == "BackButton_TitleScreen" )
        {
            LoadPopup( PopupNames.ExitPopup );
        }
        if (button.name == "rateButton_TitleScreen" )
        {
            Application.OpenURL( "https://play.google.com/store/apps/details?id=ro.Elvatra.ironsuit" );
            Analytics.CustomEvent( "rateButton" );
            button.GetComponent<Button>().interactable = false;
            PlayerPrefs.SetInt( "rate", 1);

        }
        if (button.name == "likeButton_TitleScreen")
        {
            Application.OpenURL( "fb://page/100000000000000" );
            // Writes 0 to skinOwned entry 2 and saves at once, before the flag is stored.
            saveController.skinOwned[2] = 0;
            saveController.SaveData();
            button.GetComponent<Button>().interactable = false;
            PlayerPrefs.SetInt( "like", 1);
        }
        if ( button.name == "removeAds_TitleScreen" )
        {
            // Sets no flag here. Awake disables this button only once "adsRemoved" is 1.
            GameObject.Find("iAP").GetComponent<CompleteProject.Purchaser>().BuyNonConsumable();
        }
    }
}
