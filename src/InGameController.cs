/*
 * Keeps the in-game HUD in step with the player. Awake subscribes four handlers to static
 * PlayerController events and fills the coin text once, and OnDestroy removes the same four
 * handlers. Each distance change refreshes both the distance text and the coin multiplier text,
 * and special-power updates rescale a bar. The pause button pauses the level and then opens the
 * pause popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameController : GenericInterfaceController
{

    #region VARIABLES
    [HideInInspector]
    public Text         distanceRunText;
    [HideInInspector]
    public Text         coinsText;
    [HideInInspector]
    public Text         coinsMultiplicatorText;
    [HideInInspector]
    public RectTransform specialPowerBar;
    [HideInInspector]
    public Button       specialButton;
    #endregion


    public override void Start()
    {
        base.Start();
        // Starts the bar full, since passing the total time gives a ratio of 1.
        UpdateSpecialPowerBar( PlayerController.totalTimeForSpecialPower );
    }
    private void Awake()
    {
        PlayerController.onDistanceChanged      += HandleonDistanceChanged;
        PlayerController.onCoinCollect          += HandleonCoinCollect;
        PlayerController.onUseSpecialPower      += UpdateSpecialPowerBar;
        PlayerController.onSpecialButtonActive  += UpdateSpecialButtonActive;
        // Called once directly so the coin count shows before any coin event fires.
        HandleonCoinCollect();
    }
    private void HandleonCoinCollect()
    {
        // Floors the level's coin count, so 12.7 shows as " :12".
        coinsText.text = " :" + Mathf.Floor( LevelController.coinsPerLevel ).ToString();
    }

    private void HandleonDistanceChanged( float currentDistance )
    {
        coinsMultiplicatorText.text    = PlayerController.coinsMultiplicator.ToString();
        distanceRunText.text           = "DIST:" + Mathf.Round( currentDistance ).ToString();
    }

    private void UpdateSpecialPowerBar(  float value  )
    {
        // Scales the bar along x by the share of special power left, so 3 of 6 gives 0.5. A
        // negative share is then set to 0.
        specialPowerBar.localScale = new Vector3( value / PlayerController.totalTimeForSpecialPower, 1, 1 );
        if ( (value / PlayerController.totalTimeForSpecialPower) < 0 )
            specialPowerBar.localScale = new Vector3(0, 1, 1 );
    }

    private void UpdateSpecialButtonActive( bool value )
    {
        specialButton.interactable = value;
    }
    

    public override void PerformClickActions( GameObject button)
    {
        base.PerformClickActions( button );
        if ( button.name == "PauseButton_InGame" )
        {
            LevelController.instance.PauseGame();
            LoadPopup( PopupNames.PausePopup );
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        PlayerController.onDistanceChanged     -= HandleonDistanceChanged;
        PlayerController.onCoinCollect         -= HandleonCoinCollect;
        PlayerController.onUseSpecialPower     -= UpdateSpecialPowerBar;
        PlayerController.onSpecialButtonActive -= UpdateSpecialButtonActive;
    }

}
