using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;
using Facebook.Unity;
using GoogleMobileAds.Api;

/// <summary>
/// Runs the game loop: spawning the car and road pieces, menus, score, coins, level speed-ups and
/// ads. Reached through the static Instance, which Awake sets.
/// </summary>
public class GE_GameManager : MonoBehaviour
{
    // Singleton
    public static GE_GameManager Instance;

    //List of all levels
    public int Game_Level; //normal game levels
    public int Challenge_Level; //challenge mode levels

    //Other
    public Material[] EnvironmentMaterials; //materials of the different levels
    public GameObject Prefab_Car; //prefab of the car.
    public float GameSpeedModifier = 1; //used to ajust the speed according to the current game level.
    public GameObject[] Pieces; //the different pieces of the road/course.
    public GameObject[] ChallengeLevels; //the different challenge levels.
    public SD_Camera Cam; //the cameras in the game.
    public SD_Street StartPiece; //the very first piece of the game.
    public SD_FollowCar MenuCar; //used to display the different cars on the selecte/shop UI.
    public GameObject MenuEnvironment; //this is used to hide the main menu car.
    public bool ChallengeMode; //will be true if challnge is started, otherwise normal mode.

    // RectTransform used when spawning the coin particle effect
    public RectTransform UI_CoinPosition;
    public RectTransform UI_ScorePosition;
    public RectTransform UI_CenterPosition;

    [HideInInspector] public List<GameObject> List_RemoveAdsButtons = new List<GameObject>(); // This list is populated by the remove ad buttons on scene start.
    private List<GameObject> SpawnedPieces = new List<GameObject>(); // List with all pieces of the path.

    // UI elements
    [Space(15)]
    public GameObject Cam_MainMenu;
    public GameObject Cam_VehicleSelection;

    public GameObject UI_MainMenu;
    public GameObject UI_ChallengeFinished;
    public GameObject UI_ChallengeFailed;
    public GameObject UI_LevelFailed;
    public GameObject UI_LevelVehicleSelection;
    public GameObject UI_VehiclePurchaseButtons;
    public GameObject UI_Vehicle_Purchase;
    public GameObject UI_Vehicle_Selected;
    public GameObject UI_GameplayOverlay;
    public GameObject UI_RateGame;
    public Text UI_CoinAmount;
    public Text UI_VehiclePrice;
    public Text UI_ScoreDistance;
    public Text UI_FinishScore;
    public Text UI_Highscore;
    public Text UI_RewardVideo_Crashed_Timer;
    public Button RewardVideo_Crashed;
    public Image RewardVideo_Crashed_Fill;
    private int CrashedTimerSeconds = 5;

    // Coins and score
    public int Collectables_Coin = 0;
    public int Score_Distance = 0; //score shown in gameplay overlay.
    public int Distance; //how far have you travelled.

    // Cars and pieces
    private GameObject SpawnedCar; //the car that is currently spawned.
    private SD_Car SpawnedSD_Car; //the SD_Car script on the spawned car.
    private SD_Street LatestPiece; //the latest spawned piece, used to keep track of where to spawn the next piece.
    private bool FirstPieceFinished; //it will be true when the player reaches the end of the start piece and the start piece will be removed.
    private bool InterstitialSwitch; //used to alternate between interstitial ad and rate game popup.
    private int TempSelectedVehicle; // will store the selected vehicle number, but will only overwrite the player prefs at a succesfull purchase or ChangeVehicle.
    private int FramesTimer; //used to create a timer that replies on the frames in the game, as the time gets messed up when timescale is 0. Used for RewardVideos_Crashed.
    private System.Action DelayedCall; //used for the delayed function

    private void Awake()
    {
        Instance = this;
        // Runs before any car prefab is spawned, so the only SD_Car found is the menu car's. The
        // scene must contain one, or the .enabled access throws.
        FindObjectOfType<SD_Car>().enabled = false; //menucar uses SD_Car aswel, but we want to find the scripts in the spawned prefabs.
        FindObjectOfType<SD_FollowCar>().enabled = false; //menucar uses SD_FollowCar aswel, but we want to find the scripts in the spawned prefabs.
        // Awake rather than Start, so main menu state, timeScale 1 and the menu UI are in place
        // before any other Start runs.
        BackToMainMenu(); //setting main menu aswell as disable all menu car scripts
    }
    private void Start()
    {
        Collectables_Coin = PlayerPrefs.GetInt("Collectables_Coin"); //set before AddCoins, so the saved coins don't count again for the coin challenge
        // Adding 0 only refreshes the coin label and re-saves the total. Challenge_Coins gains
        // nothing.
        AddCoins(0);
        UI_Highscore.text = PlayerPrefs.GetInt("Challenge_Score").ToString(); //the saved highscore on the main menu
        TempSelectedVehicle = PlayerPrefs.GetInt("SelectedVehicle");
        ChangeVehicle(0); //using ChangeVehicle to prepare UI elements from the saved vehicle number in playerprefs
    }

    /// <summary>
    /// Update runs even at timeScale 0, so this countdown keeps going while the game is paused
    /// after a crash.
    /// </summary>
    private void Update()
    {
        //this is a timer that is started when the player dies, but uses the frames instead of time. So it can count down during a pause too.
        if (UI_LevelFailed.activeSelf && RewardVideo_Crashed.interactable)
        {
            FramesTimer++;
            // One second is counted after more than 30 frames. Five steps take the timer from 5 to
            // 0.
            if (FramesTimer > 30) //30frames = 1 second
            {
                CrashedTimerSeconds--;
                FramesTimer = 0;
                // This text only fits single digits: 5 shows "00:05" and 0 shows "00:00".
                UI_RewardVideo_Crashed_Timer.text = "00:0" + CrashedTimerSeconds.ToString();
                // For example, 4 seconds left gives 0.8 and 0 seconds gives an empty bar.
                RewardVideo_Crashed_Fill.fillAmount = (float)CrashedTimerSeconds / 5; //fills the progress bar showing the time remaining, where 5 seconds = 1
                if (CrashedTimerSeconds == 0)
                {
                    RewardVideo_Crashed.interactable = false; //a bit of a backup, but only way to make the button uninteractable instead of all the way to ShopRewardAd as this wont be interactable again until you die
                }
            }
        }
    }
    void Disable_UI()
    {
        UI_ChallengeFailed.SetActive(false);
        UI_ChallengeFinished.SetActive(false);
        UI_LevelFailed.SetActive(false);
        UI_MainMenu.SetActive(false);
        UI_GameplayOverlay.SetActive(false);
        UI_RateGame.SetActive(false);
        UI_LevelVehicleSelection.SetActive(false);
    }
    public void StartChallenge(int LVL)
    {
        Challenge_Level = LVL;
        ChallengeMode = true;
        StartGame();
    }
    /// <summary>
    /// Starts a fresh run. Score, distance, speed modifier and Game_Level all go back to their
    /// starting values.
    /// </summary>
    public void StartGame()
    {
        SetUpGame();
        Disable_UI();
        UI_GameplayOverlay.SetActive(true);
        Score_Distance = 0;
        Distance = 0;
        GameSpeedModifier = 1;
        Game_Level = 0;
        AddScoreDistance(0); //adds an empty score to show a 0 on the score board.
        // LevelFailed and ChallengeFinished leave timeScale at 0, so it must be set back to 1
        // here.
        Time.timeScale = 1;
        if(PlayerPrefs.GetInt("iapnoads") == 0) //iap for no ads back in MainMenu covers bought, this covers logged in before as that is seen through the restore purchase.
        {
            AdManager.Instance.ShowBanner();
        }
        FB.LogAppEvent("game start");
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "game");
    }
    /// <summary>
    /// Used after a rewarded video. Unlike StartGame, it keeps Score_Distance, Distance and
    /// Game_Level.
    /// </summary>
    public void ContinueGame()
    {
        SetUpGame();
        Disable_UI();
        UI_GameplayOverlay.SetActive(true);
        AddScoreDistance(0); //adds an empty score to show a 0 on the score board.
        Time.timeScale = 1;
        // Must come after SetUpGame, because it applies the kept Game_Level's speeds to the car
        // SetUpGame just spawned.
        SetLevelUpVariables(); //continue game at Game_level = 0 and this will cause bugs, as this is called before distance is reset.
        if (PlayerPrefs.GetInt("iapnoads") == 0) //iap for no ads back in MainMenu covers bought, this covers logged in before as that is seen through the restore purchase.
        {
            AdManager.Instance.ShowBanner();
        }
        FB.LogAppEvent("reward video continue game");
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "reward video continue game");
    }
    /// <summary>
    /// Replaces the car and rebuilds the road from StartPiece. It does not touch score or level.
    /// </summary>
    public void SetUpGame()
    {
        if (SpawnedCar != null)
        {
            Destroy(SpawnedCar); //deletes the car if we are restarting the game
        }

        //Deleting old path pieces
        for (int i = 0; i < SpawnedPieces.Count; i++)
        {
            if (SpawnedPieces[i] != null)
            {
                // Pieces are only deactivated, because pool pieces and challenge levels are reused
                // objects. Null entries are skipped.
                SpawnedPieces[i].SetActive(false);
            }
        }

        SpawnedPieces.Clear(); //and clear the list

        SpawnedCar = Instantiate(Prefab_Car, Vector3.zero, Quaternion.identity); //spawns a new car at 0,0,0
        SpawnedSD_Car = SpawnedCar.GetComponentInChildren<SD_Car>(); //we get the sd_car script.
        Cam.Target = SpawnedCar.transform.GetChild(0); //the camera is set to the car, as we actually spawn 2 karts on top of each other, that is why get child is needed.
        Cam.transform.position = Vector3.zero; //camera is set to default position when game starts.
        Cam.FollowMode(); //camera might have changed to deathmode, so this needs to be set again.
        GE_SoundManager.Instance.EngineSound(true); //we activate the game sounds.
        GE_SoundManager.Instance.EngineIdleSound(false); //we make sure the menu sounds are off.
        StartPiece.gameObject.SetActive(true); //start piece is set to disabled when game ended, so we activate it here.
        MenuEnvironment.SetActive(false);
        LatestPiece = StartPiece; //the start piece will be the last spawned piece

        // With the flag false and RemovePrevious false, one piece is attached after the start
        // piece and nothing is removed.
        FirstPieceFinished = false; //make sure the start piece isnt being removed
        for (int i = 0; i < 1; i++)
        {
            SpawnNextPiece(false); //spawn a number of new pieces without removing the previous ones. start piece is removed after first spawn.
        }

        GE_SoundManager.Instance.PlayRandomSong();
    }
    public void LevelFailed()
    {        
        AdManager.Instance.HideBanner();
        // The crash count is kept in PlayerPrefs, so it adds up across sessions for the crash
        // challenge.
        PlayerPrefs.SetInt("Challenge_Crashed", PlayerPrefs.GetInt("Challenge_Crashed") + 1);
        SD_Challenges.Instance.CheckChallenges(SD_Challenges.ChallengeValues.Crashed);

        UI_RewardVideo_Crashed_Timer.text = "00:05";
        CrashedTimerSeconds = 5;
        RewardVideo_Crashed.interactable = true; //Fail reward video button is only used once per game
        RewardVideo_Crashed_Fill.fillAmount = 1; //resets the progress bar to full

        // This pauses gameplay. The retry countdown in Update counts frames so it can still run.
        Time.timeScale = 0;
        GE_SoundManager.Instance.PlaySound(GE_SoundManager.Instance.Sound_LevelFailed);
        if (ChallengeMode) //if a challenge level, don't show restart/continue UIs
        {
            UI_ChallengeFailed.SetActive(true);
        }
        else
        {
            UI_LevelFailed.SetActive(true);
        }
        // Failing and finishing a challenge share one rate-game counter.
        ShowRateGame(); //counts game ends and shows the rate game popup every 3rd time
        FB.LogAppEvent("game over");
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "game", " " + Score_Distance);
    }
    public void ChallengeFinished()
    {

        AdManager.Instance.HideBanner();
        Time.timeScale = 0;
        UI_ChallengeFinished.SetActive(true);
        ShowRateGame(); //counts game ends and shows the rate game popup every 3rd time
        FB.LogAppEvent("challenge finished " + Challenge_Level);
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "challenge finished", " " + Challenge_Level);
    }
    public void RetryLevel()
    {
        ShowAdvertisement();
        StartGame();
    }
    /// <summary>
    /// The counter lives in PlayerPrefs, so it carries across sessions. Calls 1 and 2 do nothing,
    /// and call 3 resets it to 0. It still counts after no-ads is bought; only the interstitial is
    /// skipped.
    /// </summary>
    public void ShowAdvertisement() //show advertisement every 3rd times this is called
    {
        PlayerPrefs.SetInt("ShowAdvertisement", PlayerPrefs.GetInt("ShowAdvertisement") + 1);
        if (PlayerPrefs.GetInt("ShowAdvertisement") == 3)
        {
            PlayerPrefs.SetInt("ShowAdvertisement", 0);
            if (PlayerPrefs.GetInt("iapnoads") == 0)
            {
                AdManager.Instance.ShowInterstitial(null);
            }
        }
    }
    /// <summary>
    /// Also called from Awake. Resets the mode and timeScale, removes the game car and restores the
    /// menu scene.
    /// </summary>
    public void BackToMainMenu()
    {
        Time.timeScale = 1;
        Game_Level = 0;
        ChallengeMode = false;

        //Destroy on collect script checks for null pointer, so this is not a problem.
        if (SpawnedCar != null)
        {
            Destroy(SpawnedCar);
        }

        // Stops the menu turntable and squares it up, for example after vehicle selection.
        MenuCar.transform.parent.parent.GetComponent<SD_RotateObject>().enabled = false;
        MenuCar.transform.parent.parent.eulerAngles = Vector3.zero;

        Cam_MainMenu.SetActive(true);
        Cam_VehicleSelection.SetActive(false);

        if (!MenuCar.VehicleModel.IsUnlocked()) //if player doesnt have the selected vehicle, the default is set.
        {
            TempSelectedVehicle = 0;
            ChangeVehicle(0);
        }

        GE_SoundManager.Instance.EngineIdleSound(true);
        StartPiece.gameObject.SetActive(true); //since the start piece is set to inactive when using back to main menu, we turn it back on.
        MenuEnvironment.SetActive(true);
        Disable_UI();
        UI_MainMenu.SetActive(true);
    }
    /// <summary>
    /// RemovePrevious only removes once FirstPieceFinished is already true. So the first call with
    /// true only sets the flag, and a later call removes the oldest piece.
    /// </summary>
    public void SpawnNextPiece(bool RemovePrevious = true)
    {
        if (ChallengeMode)
        {
            //If challenge mode we spawn the challenge level, which is a scene in the game instead of the prefab.
            ChallengeLevels[Challenge_Level].SetActive(true);
            ChallengeLevels[Challenge_Level].transform.position = LatestPiece.Spawnpoint.position;
            ChallengeLevels[Challenge_Level].transform.eulerAngles = LatestPiece.Spawnpoint.eulerAngles;
            SpawnedPieces.Add(ChallengeLevels[Challenge_Level]);
        }
        else
        {
            //Normal mode will spawn from pool.
            SpawnedPieces.Add(SD_PoolManager.Instance.SpawnPiece(Random.Range(1,8), LatestPiece.Spawnpoint.position, LatestPiece.Spawnpoint.eulerAngles));
        }

        // The piece just added is last in the list, and its Spawnpoint anchors the next one.
        LatestPiece = SpawnedPieces[SpawnedPieces.Count - 1].GetComponent<SD_Street>(); //the spawned piece will be the new last spawned piece
        LatestPiece.gameObject.SetActive(true); //this is needed in case the level not spawning is from pool.
        LatestPiece.ChangeLevel();

        if (RemovePrevious && FirstPieceFinished) //Remove the start piece once the car has reached the end of the start piece.
        {
            StartPiece.gameObject.SetActive(false);
            SpawnedPieces[0].SetActive(false); //This is actually the start piece, as the first spawned level is always 0
            SpawnedPieces.RemoveAt(0);
        }

        if (RemovePrevious)
        {
            FirstPieceFinished = true; //needs to be set below the above if, as it will always instantly delete pieces.
        }
    }
    /// <summary>
    /// Amount may be negative, as when a vehicle is bought. The total is saved straight away.
    /// </summary>
    public void AddCoins(int Amount)
    {
        Collectables_Coin += Amount;
        UI_CoinAmount.text = Collectables_Coin.ToString();
        PlayerPrefs.SetInt("Collectables_Coin", Collectables_Coin);
        PlayerPrefs.SetInt("Challenge_Coins", PlayerPrefs.GetInt("Challenge_Coins") + Amount); //used for challenges, but saved when quitting game. collecting negative coin, as when buying vehicles, will remove coins too. this amount is the one sent.
        SD_Challenges.Instance.CheckChallenges(SD_Challenges.ChallengeValues.Coins);
    }
    /// <summary>
    /// Only Distance decides level-ups; Score_Distance is the shown and saved score, and it never
    /// goes below 0.
    /// </summary>
    public void AddScoreDistance(int Amount)
    {
        Score_Distance += Amount;

        //in case of negative falues
        if(Score_Distance < 0)
        {
            Score_Distance = 0;
        }

        //changes label on UI
        UI_ScoreDistance.text = Score_Distance.ToString(); 
        UI_FinishScore.text = Score_Distance.ToString();

        //save score in playerprefs if it is higher than currently saved or not saved at all.
        if (Score_Distance > PlayerPrefs.GetInt("Challenge_Score"))
        {
            PlayerPrefs.SetInt("Challenge_Score", Score_Distance);     
        }
        SD_Challenges.Instance.CheckChallenges(SD_Challenges.ChallengeValues.Score);
        UI_Highscore.text = PlayerPrefs.GetInt("Challenge_Score").ToString();

        // A level is gained every 40 Distance, at most one per call. For example, Distance 85 at
        // level 0 gives level 1 now and level 2 on the next call. No branch exists past level 12.
        if (Distance >= 40 && Game_Level == 0)
        {
            LevelUp();
        }
        else if (Distance >= 80 && Game_Level == 1)
        {
            LevelUp();
        }
        else if (Distance >= 120 && Game_Level == 2)
        {
            LevelUp();
        }
        else if (Distance >= 160 && Game_Level == 3)
        {
            LevelUp();
        }
        else if (Distance >= 200 && Game_Level == 4)
        {
            LevelUp();
        }
        else if (Distance >= 240 && Game_Level == 5)
        {
            LevelUp();
        }
        else if (Distance >= 280 && Game_Level == 6)
        {
            LevelUp();
        }
        else if (Distance >= 320 && Game_Level == 7)
        {
            LevelUp();
        }
        else if (Distance >= 360 && Game_Level == 8)
        {
            LevelUp();
        }
        else if (Distance >= 400 && Game_Level == 9)
        {
            LevelUp();
        }
        else if (Distance >= 440 && Game_Level == 10)
        {
            LevelUp();
        }
        else if (Distance >= 480 && Game_Level == 11)
        {
            LevelUp();
        }
    }

    /// <summary>
    /// New pieces call ChangeLevel when they spawn. This updates the ones already placed.
    /// </summary>
    void LevelUp()
    {
        Debug.Log("LevelUp");
        Game_Level++;

        SetLevelUpVariables();

        //Change environment material on all level pieces.
        SD_Street[] LevelPieces = FindObjectsOfType<SD_Street>();
        foreach(SD_Street p in LevelPieces)
        {
            p.ChangeLevel();
        }
    }
    /// <summary>
    /// Does nothing at level 0, so the car keeps the speeds its own Start gives it.
    /// </summary>
    public void SetLevelUpVariables()
    {
        if (Game_Level > 0) //high speed modifier on level 0 will be seen during countdown, where it is set to 1 still.
        {
            // For example, level 5 gives 1.4 and level 12 gives 1.96.
            GameSpeedModifier = 1 + 0.08f * Game_Level; //modifier to modify speeds according to game level.

            // The scaled speeds are written after these Start calls, so they are the values left
            // in place.
            SpawnedSD_Car.Start(); //start to set speed etc..
            SpawnedSD_Car.Car.Start(); //start to set particle emnitters               

            SpawnedSD_Car.Speed = SpawnedSD_Car.BaseSpeed * GameSpeedModifier; //Need to reset speed, and check that speed does not get super high on higher level
            SpawnedSD_Car.RotationSpeed = SpawnedSD_Car.BaseRotationSpeed * GameSpeedModifier; //Need to reset rotation speed, and check that it does not get super high on higher level
            SpawnedSD_Car.Car.RotationSpeed = SpawnedSD_Car.Car.BaseRotationSpeed * GameSpeedModifier; //Need to reset rotation speed, and check that it does not get super high on higher level
        }
    }

    /// <summary>
    /// Num is a step, usually -1, 0 or +1, and wraps at both ends. For example, -1 from vehicle 0
    /// selects the last model.
    /// </summary>
    public void ChangeVehicle(int Num)
    {
        TempSelectedVehicle += Num;

        //out of range
        if(TempSelectedVehicle < 0)
        {
            TempSelectedVehicle = MenuCar.VehicleModels.Length-1;
        }
        else if(TempSelectedVehicle >= MenuCar.VehicleModels.Length)
        {
            TempSelectedVehicle = 0;
        }

        //Enables new selected vehicle and disable other.
        MenuCar.SetSelectedVehicle(TempSelectedVehicle);

        // Only unlocked vehicles are saved as selected. Browsing locked ones leaves the saved
        // choice alone.
        if (MenuCar.VehicleModel.IsUnlocked())
        {
            PlayerPrefs.SetInt("SelectedVehicle", TempSelectedVehicle);
            UI_VehiclePurchaseButtons.SetActive(false);
            UI_Vehicle_Purchase.SetActive(false);
            UI_Vehicle_Selected.SetActive(false);
        }
        else
        {
            UI_VehiclePrice.text = MenuCar.VehicleModel.Price.ToString();
            UI_VehiclePurchaseButtons.SetActive(true);
            UI_Vehicle_Purchase.SetActive(true);
            UI_Vehicle_Selected.SetActive(false);
        }
    }
    public void TryPurchaseVehicle()
    {
        // Equal coins and price is enough to buy.
        if (Collectables_Coin >= MenuCar.VehicleModel.Price)
        {
            // Coins go first. The negative amount also lowers Challenge_Coins.
            AddCoins(-MenuCar.VehicleModel.Price);
            MenuCar.VehicleModel.UnlockVehicle();
            // Run again with 0 so the newly unlocked vehicle is saved and the purchase buttons
            // hide.
            ChangeVehicle(0);
            GE_SoundManager.Instance.PlaySound(GE_SoundManager.Instance.Sound_Purchase);
        }
        else
        {
            //Play failed sound to tell player they dont have enough coins.
            GE_SoundManager.Instance.PlaySound(GE_SoundManager.Instance.Sound_LevelFailed);
            Debug.Log("Not enough coins.");
        }
    }

    /// <summary>
    /// This will delay a function call by a time.
    /// </summary>
    /// <param name="action">The function to call after a delay</param>
    /// <param name="tim">The time to wat before calling it.</param>
    public void DelayedFunction(System.Action action, float tim)
    {
        DelayedCall = action;
        StartCoroutine(DelayedFunction_IE(tim));
    }
    IEnumerator DelayedFunction_IE(float tim)
    {
        // StartCoroutine runs this up to the first yield at once, so each call keeps its own
        // action. A later DelayedFunction call does not replace it.
        System.Action action = DelayedCall; //each call keeps its own function
        yield return new WaitForSeconds(tim);
        if(action != null)
        {
            action(); //call the function.
        }
        // Clearing the shared field does not affect coroutines still waiting, since each holds its
        // own copy.
        DelayedCall = null;
    }

    public void MoreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
    }
    /// <summary>
    /// Same PlayerPrefs pattern as ShowAdvertisement: the popup shows on every third call and the
    /// counter resets.
    /// </summary>
    public void ShowRateGame() //shows the rate game popup every 3rd game end
    {
        PlayerPrefs.SetInt("showrategame", PlayerPrefs.GetInt("showrategame") + 1);
        if (PlayerPrefs.GetInt("showrategame") == 3)
        {
            PlayerPrefs.SetInt("showrategame", 0);
            UI_RateGame.SetActive(true);
        }
    }
    public void RateGame()
    {
        Application.OpenURL("market://details?q=pname:com.example.racinggame/");
    }
    public void RewardVideo_FreeCoins()
    {
        AdManager.Instance.ShowRewardedVideo(OnRewardedVideoSuccess_FreeCoins, OnRewardedVideoFailed);
    }
    public void RewardVideo_ContinueGame()
    {
        AdManager.Instance.ShowRewardedVideo(OnRewardedVideoSuccess_ContinueGame, OnRewardedVideoFailed);
    }
    void OnRewardedVideoSuccess_FreeCoins(Reward e)
    {
        // 100 coins are awarded, shown with 10 coin particles flying from the centre to the coin
        // label.
        AddCoins(100);
        GE_SoundManager.Instance.PlaySound(GE_SoundManager.Instance.Sound_WOF_Reward);
        SD_ParticleManager.Instance.SpawnCoinEffect(10, Instance.UI_CenterPosition, Instance.UI_CoinPosition); //pass the particle effect to particle manager. Look to where a function exists If you need to change the number of coins and the ui positions.
        FB.LogAppEvent("reward video free coins");
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "reward video free coins");
    }
    void OnRewardedVideoSuccess_ContinueGame(Reward e)
    {
        // ContinueGame calls SetUpGame, so the run resumes on a new road with score and level
        // kept.
        ContinueGame();
        GE_SoundManager.Instance.PlaySound(GE_SoundManager.Instance.Sound_WOF_Reward);
    }
    void OnRewardedVideoFailed()
    {
        //Fail
    }
}
