/*
 * Drives the stage-select screen, where stage panels sit side by side in levelsHolder, 292 units
 * apart, and the holder is shifted left by that step times the zero-based panel index.
 * moveMultiplier (zero-based) and localCurrentLevel (the saved, one-higher stage number) always
 * change together: the descriptions and save arrays are read at the stage number, and child panels
 * at the panel index. Swipes move one stage at a time by a slide and two size tweens, and
 * UpdateTexts then shows that stage's texts and either its unlock price or an enabled panel.
 * Buying an unlock spends money, saves, and may send analytics events and an achievement.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using SA.Common.Pattern;

public class LevelSelectController : GenericInterfaceController
{


    #region VARIABLES
    public GameObject   levelsHolder;
    public Text         highScoreXPText;
    public Text         highScoreDistanceText;
    public Text         levelDescriptionText;
    public Text         totalXP;
    public GameObject   unlockLevelHolder;

    private TweenController tweenControler;
    private SaveController saveController;
    private int moveMultiplier;
    private RectTransform levelToIncrease;
    private RectTransform levelToDecrease;
    /// <summary>
    /// Seconds for the slide and both size tweens, so all three end together.
    /// </summary>
    private float timeForTween              = 0.5f;
    /// <summary>
    /// True from the start of a move until SwipeDone runs, which blocks overlapping moves.
    /// </summary>
    private bool inSwipe;
    private int localCurrentLevel;
    /// <summary>
    /// Indexed by stage number, so entry 1 belongs to stage 1.
    /// </summary>
    private string[] levelDescription =
    {
        string.Empty,
        "STAGE 1 : Navigate the halted traffic of the disaster striken, Sun city",
        "STAGE 2 : Take to the city rooftops and enjoy the ride",
        "STAGE 3 : Damn platforms are so damned small"
    };
    #endregion


    public override void Start()
    {
        base.Start();
        inSwipe             = false;
        tweenControler      = GameController.current.GetTweenController();
        saveController      = GameController.current.GetSaveController();
        // Zero-based panel index, so saved stage 3 gives 2.
        moveMultiplier      = saveController.currentLevel - 1;
        localCurrentLevel   = saveController.currentLevel;

        // Every panel button starts disabled, and UpdateTexts enables only the centred one, and
        // only if its stage is unlocked.
        for ( int i = 0; i < levelsHolder.transform.childCount; i++ )
        {
            levelsHolder.transform.GetChild( i ).GetComponent<Button>().interactable = false;
        }
        
        // Places the current stage in view without a tween, so stage 3 shifts the holder to x =
        // -584.
        levelsHolder.transform.localPosition = new Vector3( - moveMultiplier * 292, levelsHolder.transform.localPosition.y, levelsHolder.transform.localPosition.z);
        UpdateTexts();
        UpdateTotalXP();
        GameController.current.GetButtonsController().onSwipeLeft  += ShowNextLevel;
        GameController.current.GetButtonsController().onSwipeRight += ShowPreviousLevel;

        // Until the tutorial flag is 1, two child buttons of this screen stay disabled.
        if ( PlayerPrefs.GetInt( "tutorial" ) != 1 )
        {
            transform.GetChild( 4 ).GetComponent<Button>().interactable = false;
            transform.GetChild( 5 ).GetComponent<Button>().interactable = false;
        }
    }

    private void UpdateTexts()
    {
        levelDescriptionText.text   = levelDescription[localCurrentLevel];

        highScoreXPText.text        = saveController.highScoreXP[localCurrentLevel].ToString();
        highScoreDistanceText.text  = saveController.highScoreDistance[localCurrentLevel].ToString();

        // A nonzero price means the stage is still locked, so the unlock offer appears with that
        // price and the centred panel stays disabled. A zero price hides the offer and enables the
        // panel.
        if ( saveController.levelsUnlockPrice[localCurrentLevel] != 0)
        {
            Text levelUnlockText        = unlockLevelHolder.transform.Find("UnlockLevButton").Find("PriceText").GetComponent<Text>();
            unlockLevelHolder.SetActive( true );
            levelUnlockText.text        = saveController.levelsUnlockPrice[localCurrentLevel].ToString();
            levelsHolder.transform.GetChild( moveMultiplier ).GetComponent<Button>().interactable = false;
        } else 
        {
            unlockLevelHolder.SetActive( false );
            levelsHolder.transform.GetChild( moveMultiplier ).GetComponent<Button>().interactable = true;
        }
    }

    private void UpdateTotalXP()
    {
        totalXP.text = saveController.money.ToString();
    }

    private void ShowNextLevel()
    {
        MoveToLevel( 1 );
    }

    private void ShowPreviousLevel()
    {
        MoveToLevel( -1 );
    }

    /// <summary>
    /// Slides the holder one panel over, grows the panel coming in and shrinks the one going out;
    /// no move starts while one runs, nor past the first or last stage.
    /// </summary>
    private void MoveToLevel( int direction )
    {
        // With three panels and index 2, a left swipe (+1) gives 3, which is not below 3, so
        // nothing moves.
        if ( inSwipe || moveMultiplier + direction < 0 || moveMultiplier + direction >= levelsHolder.transform.childCount )
            return;
        inSwipe             = true;
        levelToDecrease     = levelsHolder.transform.GetChild( moveMultiplier ) as RectTransform;
        // The outgoing panel is disabled at once, and UpdateTexts below enables the incoming one
        // only if it is unlocked.
        levelToDecrease.GetComponent<Button>().interactable = false;
        moveMultiplier      += direction;
        localCurrentLevel   += direction;
        levelToIncrease     = levelsHolder.transform.GetChild( moveMultiplier ) as RectTransform;

        Vector3 position    = levelsHolder.transform.localPosition;
        // Passes "SwipeDone" with this object; SwipeDone is the only place outside Start that
        // clears inSwipe.
        tweenControler.MakeTween( MoveTween.MoveTo, levelsHolder, - moveMultiplier * 292, position.y, position.z, timeForTween, iTween.EaseType.easeOutCubic, true, "SwipeDone", gameObject );
        // These two value tweens swap the two panel sizes, applied through IncreaseSize and
        // DecreaseSize.
        tweenControler.ValueTo( levelToIncrease.sizeDelta, levelToDecrease.sizeDelta, timeForTween, "IncreaseSize", gameObject );
        tweenControler.ValueTo( levelToDecrease.sizeDelta, levelToIncrease.sizeDelta, timeForTween, "DecreaseSize", gameObject );
        // Texts change as the move starts, not when the tween ends.
        UpdateTexts();
    }

    private void SwipeDone()
    {
        inSwipe = false;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Removes the swipe handlers added in Start.
        GameController.current.GetButtonsController().onSwipeLeft  -= ShowNextLevel;
        GameController.current.GetButtonsController().onSwipeRight -= ShowPreviousLevel;
    }

    private void IncreaseSize( Vector2 value )
    {
        levelToIncrease.sizeDelta = value;
    }    
    private void DecreaseSize( Vector2 value )
    {
        levelToDecrease.sizeDelta = value;
    }
    private void BuyUnlockLevel( )
    {
        // A price equal to the money is allowed and leaves 0. If the money is short, nothing
        // happens.
        if ( saveController.levelsUnlockPrice[localCurrentLevel] <= saveController.money)
        {
            saveController.money -= saveController.levelsUnlockPrice[localCurrentLevel];
            // A zero price is what UpdateTexts treats as unlocked.
            saveController.levelsUnlockPrice[localCurrentLevel] = 0;
            // levelsUnlock starts with stage 1 at index 0; the newWorlds count below reads it.
            saveController.levelsUnlock[localCurrentLevel - 1] = 0;
            UpdateTotalXP();
            UpdateTexts();
            saveController.SaveData();
            if (localCurrentLevel == 2)
                Analytics.CustomEvent( "level2unlocked" );
            if (localCurrentLevel == 3)
                Analytics.CustomEvent( "level3unlocked" );

            // Counts every zero entry in levelsUnlock, so three zeros are enough for the
            // achievement.
            int nrOfNewWorlds = 0;
            for( int i = 0; i < saveController.levelsUnlock.Length; i++ )
            {
                if ( saveController.levelsUnlock[i] == 0)
                    nrOfNewWorlds++;
            }

            if ( nrOfNewWorlds > 2 )
                Singleton<UM_GameServiceManager>.Instance.UnlockAchievement( "newWorlds" );
        }
    }

    public override void PerformClickActions( GameObject button )
    {
        base.PerformClickActions( button );
        if ( button.name.Contains( "Level" ) )
        {
            // Reads the last two characters of the name as the stage number, so a name ending in
            // "03" gives 3.
            saveController.currentLevel = int.Parse( button.name.Substring( button.name.Length - 2 ) );
            saveController.SaveData();
            LoadNewScene( SceneNames.Game, true );
        }
        if ( button.name == "UnlockLevButton")
        {
            BuyUnlockLevel( );
        }
        if ( button.name == "BackButton_Select" )
        {
            LoadNewScene( SceneNames.Upgrade, true );
        }
    }
}
