/*
 * Builds the game's whole scene in code: managers, pooled and fixed road pieces, two challenge
 * levels, the menu car, an inactive car prefab, cameras and a UI canvas, filling the fields the
 * game scripts read. The helpers create and parent objects, and Btn puts the static Sound
 * manager's click sound ahead of every handler, so Sound has to be set before the first button.
 * Build ends by storing the top-level panels in Panels with only the main menu left active; Player
 * reads Panels in Show and reaches buttons by name through Find.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game's scene as the Unity scene file would hold it, built in code: every script of src/
/// on its object with its fields wired, blank placeholders for art and sound. Objects that an
/// Awake reads come before their readers.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Null until Build runs; it then holds the eight panels listed near the end of Build, which
    /// Player.Show filters to the active ones.
    /// </summary>
    public static GameObject[] Panels;
    /// <summary>
    /// Btn makes a delegate from PlaySound_ButtonClick on this instance, so this has to be assigned
    /// before the first button is built.
    /// </summary>
    static GE_SoundManager Sound;
    /// <summary>
    /// A single instance shared by every road renderer, so Player.Show's list of distinct material
    /// names gives one Road for all pieces as built.
    /// </summary>
    static readonly Material RoadMaterial = new Material { name = "Road" };

    /// <summary>
    /// The order of steps matters: Sound is set before any Btn call, and the loop that leaves only
    /// the main menu active comes after every panel exists.
    /// </summary>
    public static void Build()
    {
        new GameObject("SdkManager").AddComponent<SD_SdkManager>();
        AdManager ads = new GameObject("AdManager").AddComponent<AdManager>();
        ads.androidAdMobID = "app-id";
        ads.androidBanner = "banner-id";
        ads.androidInterstitial = "interstitial-id";
        ads.androidRewardedVideo = "rewarded-id";
        IAP_Manager iap = new GameObject("IAP_Manager").AddComponent<IAP_Manager>();

        //sound manager with placeholder clips
        Sound = new GameObject("Sound").AddComponent<GE_SoundManager>();
        Sound.gameObject.AddComponent<AudioSource>();
        Sound.Sound_ButtonClick = Clip("Click");
        Sound.Sound_Collectable = Clip("Coin");
        Sound.Sound_Explotion = Clip("Explosion");
        Sound.Sound_Crate = Clip("Crate");
        Sound.Sound_LevelFailed = Clip("Failed");
        Sound.Sound_Purchase = Clip("Purchase");
        Sound.Sound_WOF_Reward = Clip("Reward");
        Sound.Sound_WOF_Tick = Clip("Tick");
        Sound.Sound_Music = new[] { Clip("Song1"), Clip("Song2"), Clip("Song3") };
        Sound.MusicSource = Make("Music", Sound.transform).AddComponent<AudioSource>();
        Sound.EngineSource = Make("Engine", Sound.transform).AddComponent<AudioSource>();
        Sound.EngineIdleSource = Make("EngineIdle", Sound.transform).AddComponent<AudioSource>();
        Sound.SkidSource = Make("Skid", Sound.transform).AddComponent<AudioSource>();

        // Each list holds separate ParticleSystems on same-named children: three coin bursts,
        // three crate bursts and two explosion bursts.
        SD_ParticleManager particles = new GameObject("ParticleManager").AddComponent<SD_ParticleManager>();
        particles.PS_Coins = Bursts("PS_Coin", particles.transform, 3);
        particles.PS_Crates = Bursts("PS_Crate", particles.transform, 3);
        particles.PS_Explosion = Bursts("PS_Explosion", particles.transform, 2);

        //road pieces: 3 straight kinds, 2 curving right, 2 curving left, 3 of each
        SD_PoolManager pool = new GameObject("PoolManager").AddComponent<SD_PoolManager>();
        // kinds[k] holds three copies of pool piece k+1: for k 0 to 2 straight 20-long pieces, for
        // k 3 and 4 right curves (dir 1), for k 5 and 6 left curves (dir -1), each with a
        // SpawnNextPiece trigger.
        GameObject[][] kinds = new GameObject[7][];
        for (int k = 0; k < 7; k++)
        {
            kinds[k] = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                kinds[k][i] = k < 3 ? Straight("Piece_" + (k + 1), pool.transform, 20, true) : Curve("Piece_" + (k + 1), pool.transform, k < 5 ? 1 : -1, true);
                // All 21 pooled copies start inactive, so Find skips them until one is activated.
                kinds[k][i].SetActive(false);
            }
        }
        pool.Piece_1 = kinds[0];
        pool.Piece_2 = kinds[1];
        pool.Piece_3 = kinds[2];
        pool.Piece_4 = kinds[3];
        pool.Piece_5 = kinds[4];
        pool.Piece_6 = kinds[5];
        pool.Piece_7 = kinds[6];

        // The first piece: its spawn point at z 20 but no coins, crate, score triggers or
        // SpawnNextPiece trigger; it stays active, and gm.StartPiece gets its SD_Street.
        GameObject startPiece = Piece("StartPiece", null, new Vector3(0, 0, 20), 0, false);

        //challenge levels: a straight run and a curve, each ending in a Finish trigger
        GameObject challenge1 = Straight("ChallengeLevel1", null, 40, false);
        // With length 40, Straight placed score triggers at z 5, 15, 25 and 35, eight coins and a
        // crate at z 22; this Finish spans the full 20 width at z 38, just before the end.
        Box("Finish", "Finish", challenge1.transform, new Vector3(0, 0, 38), new Vector3(20, 4, 1));
        GameObject challenge2 = Curve("ChallengeLevel2", null, 1, false);
        // The right curve exits toward +x with its end at x 10, z 10; this Finish box, 1 wide and
        // 16 deep at x 9, covers z 2 to 18 across that exit.
        Box("Finish", "Finish", challenge2.transform, new Vector3(9, 0, 10), new Vector3(1, 4, 16));
        // Both levels start hidden; gm.ChallengeLevels below holds them by the index
        // StartChallenge receives.
        challenge1.SetActive(false);
        challenge2.SetActive(false);

        //menu car on its turntable
        GameObject menuEnvironment = new GameObject("MenuEnvironment");
        SD_RotateObject turntable = Make("Turntable", menuEnvironment.transform).AddComponent<SD_RotateObject>();
        turntable.Rotation = new Vector3(0, 30, 0);
        // Turntable, Platform and MenuCar are nested so the car turns with the turntable. With a
        // null driver, Vehicle puts SD_Car on the body itself and adds no collider or Rigidbody.
        SD_FollowCar menuCar = Vehicle(Make("MenuCar", Make("Platform", turntable.transform).transform), null);

        //the car prefab, kept out of the scene
        GameObject prefabs = new GameObject("Prefabs");
        // Inactive, so the Car prefab below is inactive in the hierarchy and Find never returns
        // anything inside it.
        prefabs.SetActive(false);
        GameObject car = Make("Car", prefabs.transform);
        GameObject driver = Make("Driver", car.transform);
        // Driver gets the SD_Car and Body gets SD_FollowCar with the vehicle models, following the
        // driver; both get a collider and a Rigidbody.
        SD_FollowCar body = Vehicle(Make("Body", car.transform), driver.transform);
        SD_Hook hook = Make("Hook", driver.transform).AddComponent<SD_Hook>();
        hook.Line = hook.gameObject.AddComponent<LineRenderer>();
        hook.Hook = Make("HookHead", hook.transform).transform;
        // The hook hangs under the driver, and the driver's SD_Car reaches it through this field.
        body.Car.Hook = hook;

        SD_Camera cam = new GameObject("GameCamera").AddComponent<SD_Camera>();
        Make("Camera", cam.transform, new Vector3(0, 10, -8));
        GameObject camMainMenu = new GameObject("Cam_MainMenu");
        GameObject camVehicleSelection = new GameObject("Cam_VehicleSelection");

        //UI
        Transform canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
        canvas.position = new Vector3(540, 960, 0); //an overlay canvas sits at the screen's centre
        GE_GameManager gm = new GameObject("GameManager").AddComponent<GE_GameManager>();
        gm.EnvironmentMaterials = new Material[13];
        for (int i = 0; i < 13; i++)
            gm.EnvironmentMaterials[i] = new Material { name = "Environment " + i };
        gm.Prefab_Car = car;
        // Indexes 0 and 1 here match StartChallenge(0) and StartChallenge(1) on the Challenge1 and
        // Challenge2 buttons.
        gm.ChallengeLevels = new[] { challenge1, challenge2 };
        gm.Cam = cam;
        gm.StartPiece = startPiece.GetComponent<SD_Street>();
        gm.MenuCar = menuCar;
        gm.MenuEnvironment = menuEnvironment;
        gm.Cam_MainMenu = camMainMenu;
        gm.Cam_VehicleSelection = camVehicleSelection;
        gm.UI_CoinAmount = Label("Coins", canvas);
        gm.UI_Highscore = Label("Highscore", canvas);
        gm.UI_CoinPosition = Rect("CoinPosition", canvas);
        gm.UI_CoinPosition.anchoredPosition = new Vector2(-400, 900);
        gm.UI_ScorePosition = Rect("ScorePosition", canvas);
        gm.UI_CenterPosition = Rect("CenterPosition", canvas);

        gm.UI_MainMenu = Ui("MainMenu", canvas);
        Transform t = gm.UI_MainMenu.transform;
        Btn("Play", t, gm.StartGame);
        // Not a game-manager field: only the Challenges and Back lambdas below open and close it,
        // and Panels lists it.
        GameObject challengeMenu = Ui("ChallengeMenu", canvas);
        gm.UI_LevelVehicleSelection = Ui("VehicleSelection", canvas);
        Btn("Vehicles", t, () =>
        {
            // Handled here rather than by the game manager: main menu off, vehicle selection on,
            // the menu camera marker swapped for the selection one, and the turntable enabled.
            gm.UI_MainMenu.SetActive(false);
            gm.UI_LevelVehicleSelection.SetActive(true);
            camMainMenu.SetActive(false);
            camVehicleSelection.SetActive(true);
            turntable.enabled = true;
        });
        Btn("FreeCoins", t, gm.RewardVideo_FreeCoins);
        Btn("Restore", t, iap.RestorePurchases);
        Btn("MoreGames", t, gm.MoreGames);
        Btn("Challenge1", t, () => gm.StartChallenge(0));
        Btn("Challenge2", t, () => gm.StartChallenge(1));
        // The level-failed panel gets a second button named RemoveAds; Find counts only active
        // ones, so n picks between them when both are active.
        RemoveAdsButton(t);

        gm.UI_GameplayOverlay = Ui("GameplayOverlay", canvas);
        gm.UI_ScoreDistance = Label("Score", gm.UI_GameplayOverlay.transform);

        gm.UI_LevelFailed = Ui("LevelFailed", canvas);
        t = gm.UI_LevelFailed.transform;
        gm.UI_FinishScore = Label("FinishScore", t);
        gm.RewardVideo_Crashed = Btn("Continue", t, gm.RewardVideo_ContinueGame);
        // The timer label and fill image are children of the Continue button, so they are inactive
        // in the hierarchy whenever it is.
        gm.UI_RewardVideo_Crashed_Timer = Label("Timer", gm.RewardVideo_Crashed.transform);
        gm.RewardVideo_Crashed_Fill = Ui("Fill", gm.RewardVideo_Crashed.transform).AddComponent<Image>();
        Btn("Retry", t, gm.RetryLevel);
        Btn("Menu", t, gm.BackToMainMenu);
        RemoveAdsButton(t);

        gm.UI_ChallengeFailed = Ui("ChallengeFailed", canvas);
        // Retry and Menu repeat the level-failed panel's names and handlers; Find tells them apart
        // only by which panel is active, or by n.
        Btn("Retry", gm.UI_ChallengeFailed.transform, gm.RetryLevel);
        Btn("Menu", gm.UI_ChallengeFailed.transform, gm.BackToMainMenu);
        gm.UI_ChallengeFinished = Ui("ChallengeFinished", canvas);
        Btn("Menu", gm.UI_ChallengeFinished.transform, gm.BackToMainMenu);

        t = gm.UI_LevelVehicleSelection.transform;
        Btn("Next", t, () => gm.ChangeVehicle(1));
        Btn("Previous", t, () => gm.ChangeVehicle(-1));
        Btn("Back", t, gm.BackToMainMenu);
        gm.UI_VehiclePurchaseButtons = Ui("PurchaseButtons", t);
        // Purchase, with its price label and Buy button, sits inside PurchaseButtons, while
        // Selected is a sibling of PurchaseButtons under the panel.
        gm.UI_Vehicle_Purchase = Ui("Purchase", gm.UI_VehiclePurchaseButtons.transform);
        gm.UI_VehiclePrice = Label("Price", gm.UI_Vehicle_Purchase.transform);
        Btn("Buy", gm.UI_Vehicle_Purchase.transform, gm.TryPurchaseVehicle);
        gm.UI_Vehicle_Selected = Ui("Selected", t);

        gm.UI_RateGame = Ui("RateGame", canvas);
        Btn("Rate", gm.UI_RateGame.transform, gm.RateGame);
        Btn("Later", gm.UI_RateGame.transform, () => gm.UI_RateGame.SetActive(false));

        //challenges: the list with its row template, and the completion popup
        SD_Challenges challenges = Ui("ChallengeManager", canvas).AddComponent<SD_Challenges>();
        // One challenge for each kind used here: score, crates, coins and crashes, needing 5, 1,
        // 10 and 1 and rewarding 10, 10, 20 and 5.
        challenges.Challenges = new[]
        {
            new Challenge { Name = "High Five", Description = "Score 5", ChallengeValue = SD_Challenges.ChallengeValues.Score, RequiredValue = 5, RewardValue = 10 },
            new Challenge { Name = "Crate Crusher", Description = "Hit a crate", ChallengeValue = SD_Challenges.ChallengeValues.Crates, RequiredValue = 1, RewardValue = 10 },
            new Challenge { Name = "Coin Collector", Description = "Collect 10 coins", ChallengeValue = SD_Challenges.ChallengeValues.Coins, RequiredValue = 10, RewardValue = 20 },
            new Challenge { Name = "Crash Test", Description = "Crash once", ChallengeValue = SD_Challenges.ChallengeValues.Crashed, RequiredValue = 1, RewardValue = 5 },
        };
        Btn("Challenges", gm.UI_MainMenu.transform, () =>
        {
            gm.UI_MainMenu.SetActive(false);
            challengeMenu.SetActive(true);
            challenges.OpenChallengeMenu();
        });
        Btn("Back", challengeMenu.transform, () =>
        {
            challengeMenu.SetActive(false);
            gm.BackToMainMenu();
        });
        // A single row template under ChallengeMenu/Content; it is hidden below and handed to
        // SD_Challenges as ChallengeItemUI.
        SD_ChallengeItemUI row = Ui("Row", Ui("Content", challengeMenu.transform).transform).AddComponent<SD_ChallengeItemUI>();
        row.Name = Label("Name", row.transform);
        row.Description = Label("Description", row.transform);
        row.Counter = Label("Counter", row.transform);
        row.CurrentAndTotal = Label("Progress", row.transform);
        row.Reward = Label("Reward", row.transform);
        row.Finished = Label("Finished", row.transform, "Finished").gameObject;
        row.NotFinished = Label("NotFinished", row.transform, "Not finished").gameObject;
        row.Claimed = Label("Claimed", row.transform, "Claimed").gameObject;
        Btn("Claim", row.transform, row.ClaimReward);
        row.gameObject.SetActive(false);
        challenges.ChallengeItemUI = row;
        challenges.UI_Pop = Rect("Popup", canvas);
        challenges.ChallangeName = Label("ChallengeName", challenges.UI_Pop);

        particles.UI_Coins = new SD_UiCoin[10];
        particles.UI_Score = new SD_UiCoin[5];
        // Fifteen icons in one pass: i 0 to 9 fill UI_Coins[0..9], and i 10 to 14 fill UI_Score at
        // i - 10, so i = 12 goes to UI_Score[2].
        for (int i = 0; i < 15; i++)
        {
            GameObject icon = Ui(i < 10 ? "UiCoin" : "UiScore", canvas);
            icon.AddComponent<Image>();
            icon.SetActive(false);
            if (i < 10)
                particles.UI_Coins[i] = icon.AddComponent<SD_UiCoin>();
            else
                particles.UI_Score[i - 10] = icon.AddComponent<SD_UiCoin>();
        }

        // Eight panels; the loop leaves the main menu active and turns the other seven off.
        Panels = new[] { gm.UI_MainMenu, gm.UI_GameplayOverlay, gm.UI_LevelFailed, gm.UI_ChallengeFailed, gm.UI_ChallengeFinished, gm.UI_LevelVehicleSelection, gm.UI_RateGame, challengeMenu };
        foreach (GameObject p in Panels)
            p.SetActive(p == gm.UI_MainMenu);
        gm.transform.SetParent(null); //the game manager goes last, after everything its Awake reads

    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    static GameObject Make(string name, Transform parent, Vector3 pos = default(Vector3), float yaw = 0)
    {
        GameObject g = new GameObject(name);
        // false keeps pos and yaw as local values under the parent; a null parent gives a root
        // object.
        g.transform.SetParent(parent, false);
        g.transform.localPosition = pos;
        g.transform.localEulerAngles = new Vector3(0, yaw, 0);
        return g;
    }

    static BoxCollider Box(string name, string tag, Transform parent, Vector3 pos, Vector3 size, bool trigger = true)
    {
        BoxCollider box = Make(name, parent, pos).AddComponent<BoxCollider>();
        box.gameObject.tag = tag;
        box.size = size;
        // Triggers by default; the curve's Death wall passes false to make a solid collider.
        box.isTrigger = trigger;
        return box;
    }

    static ParticleSystem[] Bursts(string name, Transform parent, int count)
    {
        ParticleSystem[] list = new ParticleSystem[count];
        for (int i = 0; i < count; i++)
            list[i] = Make(name, parent).AddComponent<ParticleSystem>();
        return list;
    }

    static void Collectable(string tag, Transform parent, Vector3 pos, Vector3 offset)
    {
        // The tag, Coin or Crate, is also the object's name; the 1.5 by 2 by 1.5 trigger carries
        // SD_Collectables with MaxOffSet and a random starting rotation.
        SD_Collectables c = Box(tag, tag, parent, pos, new Vector3(1.5f, 2, 1.5f)).gameObject.AddComponent<SD_Collectables>();
        c.MaxOffSet = offset;
        c.RandomStartingRotation = true;
    }

    //a road piece: its road, SD_Street with the spawn point at its end, and its SpawnNextPiece trigger
    static GameObject Piece(string name, Transform parent, Vector3 end, float yaw, bool spawnTrigger)
    {
        GameObject piece = Make(name, parent);
        Make("Road", piece.transform).AddComponent<MeshRenderer>().material = RoadMaterial;
        // The spawn point marks the piece's end in its local space with its yaw: z 20 or z 40 for
        // straights, (±10, 0, 10) turned ±90 for curves.
        piece.AddComponent<SD_Street>().Spawnpoint = Make("Spawnpoint", piece.transform, end, yaw).transform;
        if (spawnTrigger)
            Box("SpawnNextPiece", "SpawnNextPiece", piece.transform, new Vector3(0, 0, 1), new Vector3(20, 4, 2));
        return piece;
    }

    //a straight piece: coins, a crate and AddScore triggers, the spawn point at its end
    static GameObject Straight(string name, Transform parent, float length, bool spawnTrigger)
    {
        GameObject piece = Piece(name, parent, new Vector3(0, 0, length), 0, spawnTrigger);
        // One row every 10 units from z 5: for length 20, score triggers at z 5 and 15 with coins
        // at 6.5, 8.5, 16.5 and 18.5.
        for (float z = 5; z < length; z += 10)
        {
            Box("AddScore", "AddScore", piece.transform, new Vector3(0, 0, z), new Vector3(20, 4, 1));
            Collectable("Coin", piece.transform, new Vector3(0, 0, z + 1.5f), new Vector3(1, 0, 1));
            Collectable("Coin", piece.transform, new Vector3(0, 0, z + 3.5f), new Vector3(1, 0, 1));
        }
        // The crate sits at length / 2 + 2, z 12 on a 20-long piece, with a sideways MaxOffSet of
        // 3.
        Collectable("Crate", piece.transform, new Vector3(0, 0, length / 2 + 2), new Vector3(3, 0, 0));
        return piece;
    }

    //a curve of 90 degrees (dir 1 right, -1 left): the sling post 8 along and 4 to the side, its
    //range a SlingTarget trigger; a Death wall where the road would go on straight
    static GameObject Curve(string name, Transform parent, int dir, bool spawnTrigger)
    {
        // dir 1 ends at (10, 0, 10) facing yaw 90; dir -1 mirrors it to (-10, 0, 10) and yaw -90.
        GameObject piece = Piece(name, parent, new Vector3(10 * dir, 0, 10), 90 * dir, spawnTrigger);
        Box("SetTargetRotation", "SetTargetRotation", piece.transform, new Vector3(0, 0, 3), new Vector3(20, 4, 1)).gameObject.AddComponent<SD_SetTargetRotation>().TargetY = 90 * dir;
        Box("AddScore", "AddScore", piece.transform, new Vector3(0, 0, 4), new Vector3(20, 4, 1));
        // For dir 1 the box is centred at local x 4 - 3 = 1 and spans x -5 to 7 and z 4 to 12 of
        // the piece.
        BoxCollider sling = Box("Sling", "SlingTarget", piece.transform, new Vector3(4 * dir, 0, 8), new Vector3(12, 4, 8));
        sling.center = new Vector3(-3 * dir, 0, 0); //the range ends before the next piece, which removes this one
        sling.gameObject.AddComponent<SD_Sling>();
        // A solid wall tagged Death at z 18.5, straight ahead of the entry where there is no road.
        Box("Wall", "Death", piece.transform, new Vector3(0, 0, 18.5f), new Vector3(8, 4, 1), false);
        // A long score trigger at x 7 * dir spanning z 4 to 16, beside the curve's exit.
        Box("AddScore", "AddScore", piece.transform, new Vector3(7 * dir, 0, 10), new Vector3(1, 4, 12));
        return piece;
    }

    //a car: SD_FollowCar with every vehicle model, and its SD_Car driver
    static SD_FollowCar Vehicle(GameObject body, Transform driver)
    {
        SD_FollowCar follow = body.AddComponent<SD_FollowCar>();
        follow.Target = driver;
        // The SD_Car goes on the driver when there is one, otherwise on the body; the next line
        // points it back at this SD_FollowCar.
        follow.Car = (driver == null ? body : driver.gameObject).AddComponent<SD_Car>();
        follow.Car.Car = follow;
        string[] names = { "Classic", "Sport", "Truck" };
        // As built, Classic costs 0 and is the only unlocked and active model; Sport costs 10 and
        // Truck 25.
        int[] prices = { 0, 10, 25 };
        follow.VehicleModels = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            SD_VehicleModel model = Make(names[i], body.transform).AddComponent<SD_VehicleModel>();
            model.Price = prices[i];
            model.Unlocked = i == 0;
            model.FrontWheels = new[] { Make("WheelLeft", model.transform).transform, Make("WheelRight", model.transform).transform };
            model.SkidMarks = new ParticleSystem[2];
            for (int j = 0; j < 2; j++)
            {
                model.SkidMarks[j] = Make("SkidMarks", model.transform).AddComponent<ParticleSystem>();
                Make("Sparks", model.SkidMarks[j].transform).AddComponent<ParticleSystem>();
            }
            model.gameObject.SetActive(i == 0);
            follow.VehicleModels[i] = model.gameObject;
        }
        follow.VehicleModel = follow.VehicleModels[0].GetComponent<SD_VehicleModel>();
        // Only a driven car gets physics: a 1 by 1 by 2 box collider and a Rigidbody on both body
        // and driver.
        if (driver != null)
        {
            foreach (GameObject g in new[] { body, driver.gameObject })
            {
                g.AddComponent<BoxCollider>().size = new Vector3(1, 1, 2);
                g.AddComponent<Rigidbody>();
            }
        }
        return follow;
    }

    static GameObject Ui(string name, Transform parent)
    {
        GameObject g = new GameObject(name, typeof(RectTransform));
        g.transform.SetParent(parent, false);
        return g;
    }

    static RectTransform Rect(string name, Transform parent)
    {
        // The cast holds because Ui created the object with a RectTransform.
        return (RectTransform)Ui(name, parent).transform;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Ui(name, parent).AddComponent<Text>();
        // Empty by default, so Player.Show skips the label until something sets its text.
        label.text = text;
        return label;
    }

    //every button also plays the click sound
    static Button Btn(string name, Transform parent, UnityAction call)
    {
        return Btn(Ui(name, parent), call);
    }

    static Button Btn(GameObject g, UnityAction call)
    {
        Button button = g.AddComponent<Button>();
        // The click sound is added first, so it plays before the handler on each press.
        button.onClick.AddListener(Sound.PlaySound_ButtonClick);
        button.onClick.AddListener(call);
        return button;
    }

    static void RemoveAdsButton(Transform parent)
    {
        GameObject g = Ui("RemoveAds", parent);
        // The RemoveAds component sits on the button's own object, and its PurchaseRemoveAds is
        // the handler.
        Btn(g, g.AddComponent<RemoveAds>().PurchaseRemoveAds);
    }

    /// <summary>
    /// The active object of that name, or null.
    /// </summary>
    public static GameObject Find(string name, int n = 1)
    {
        int seen = 0;
        // Walks Engine.Objects in order and returns the nth active exact-name match, counting from
        // 1: with two active Retry buttons, n = 2 gives the second; n of 0 or less never matches
        // and gives null.
        foreach (GameObject g in Engine.Objects())
            if (g.activeInHierarchy && g.name == name && ++seen == n)
                return g;
        return null;
    }
}
