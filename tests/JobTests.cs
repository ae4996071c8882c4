/*
 * Drives the game through its player flows. Each test starts from the fresh launch the Game base
 * class performs, clicks named UI objects, and steps time with Drive, Wait, Hold and Release. It
 * then checks scene objects, PlayerPrefs values and the captured log. Pieces gathers the seven
 * pool arrays so tests can find the active road pieces, and Taken builds on it to spot
 * collectables switched off inside pieces still in play. Tests that need a particular road reseed
 * Random before clicking Play, overriding the seed of 1 that Launch sets.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each job in JOBS.md, played as example/ plays it.
/// </summary>
public class JobTests : Game
{
    /// <summary>
    /// Rebuilt on every access, in pool order from Piece_1 to Piece_7, so indexes are not stable
    /// between calls once pieces activate.
    /// </summary>
    static GameObject[] Pieces => SD_PoolManager.Instance.Piece_1.Concat(SD_PoolManager.Instance.Piece_2).Concat(SD_PoolManager.Instance.Piece_3)
        .Concat(SD_PoolManager.Instance.Piece_4).Concat(SD_PoolManager.Instance.Piece_5).Concat(SD_PoolManager.Instance.Piece_6).Concat(SD_PoolManager.Instance.Piece_7).ToArray();
    /// <summary>
    /// The true argument makes GetComponentsInChildren include inactive children. A taken
    /// collectable is inactive, so without it the check could never succeed. Only collectables in
    /// active pieces count.
    /// </summary>
    static bool Taken(string tag) => Pieces.Where(p => p.activeSelf).Any(p => p.GetComponentsInChildren<SD_Collectables>(true).Any(c => c.CompareTag(tag) && !c.gameObject.activeSelf));

    [Fact]
    public void Launch_ShowsTheMenuWithSavedProgress()
    {
        // Prefs are written before the relaunch so the menu reads them at start. SelectedVehicle 1
        // is saved together with Sport_Unlocked, and the menu car is expected to be Sport.
        Relaunch(("Collectables_Coin", 12), ("Challenge_Score", 7), ("Sport_Unlocked", 1), ("SelectedVehicle", 1));
        Assert.Equal(30, Application.targetFrameRate);
        // The activation message must be the very next log line after the init message. If neither
        // appears, IndexOf gives -1 + 1 = 0 against -1, so the check still fails.
        Assert.Equal(Log.IndexOf("FB initialised") + 1, Log.IndexOf("FB app activated"));
        Assert.Contains("GameAnalytics initialised", Log);
        Assert.Contains("MobileAds initialised", Log);
        Assert.Contains("Store initialised with iapnoads", Log);
        Assert.True(Shown("MainMenu"));
        Assert.Equal("12", Text("Coins"));
        Assert.Equal("7", Text("Highscore"));
        Assert.Equal("Sport", Player.Model(GM.MenuCar));
        // Launching with 12 saved coins leaves this challenge key at 0, so the coin balance is not
        // copied into it.
        Assert.Equal(0, PlayerPrefs.GetInt("Challenge_Coins"));
        Assert.Contains(Log, l => l.StartsWith("Music plays Song"));
    }

    [Fact]
    public void Play_SpawnsTheCarAndTheRoad()
    {
        Click("Play");
        Assert.Equal(0, Car.transform.position.x);
        Assert.True(Car.transform.position.z < 0.2f);
        // Single also proves that exactly one pooled piece is active right after Play.
        GameObject next = Pieces.Single(p => p.activeSelf);
        Assert.Equal(new Vector3(0, 0, 20), next.transform.position);
        Assert.True(Shown("GameplayOverlay"));
        Assert.Equal("0", Text("Score"));
        Assert.Contains("Banner shown", Log);
        Assert.Contains("GameAnalytics Start game", Log);
    }

    [Fact]
    public void Driving_SpawnsPiecesAheadAndRemovesThoseBehind()
    {
        Click("Play");
        Drive(10);
        // After 10 seconds of steered driving, the distance is expected to land between 18 and 20.
        Assert.InRange(GM.Distance, 18, 20);
        Assert.False(GM.StartPiece.gameObject.activeSelf);
        GameObject[] active = Pieces.Where(p => p.activeSelf).ToArray();
        Assert.Equal(2, active.Length);
        // One active piece must sit within 0.01 of the other's Spawnpoint, so new pieces chain
        // onto the end of the road.
        Assert.Contains(active, p => (p.transform.position - active.First(q => q != p).GetComponent<SD_Street>().Spawnpoint.position).magnitude < 0.01f);
    }

    [Fact]
    public void Holding_AtASling_DriftsRoundTheCurve()
    {
        Random.InitState(11); //the first piece is a curve to the right
        Click("Play");
        // In this Assert.Equal overload, the third argument is the number of decimal places
        // compared, not a tolerance; the same holds at 166, 174 and 176.
        Assert.Equal(90, Pieces.Single(p => p.activeSelf).GetComponent<SD_Street>().Spawnpoint.eulerAngles.y, 1);
        // Steering is off here, so the hold below is timed by position rather than by Drive's own
        // sling rule.
        Drive(10, () => Car.transform.position.z > 27.3f, false);
        Player.Hold();
        Player.Wait(0.3f);
        SD_Car car = Car;
        Assert.True(car.Drifting);
        // After 0.3 s of holding, the car has turned only part of the way, between 20 and 45
        // degrees. The hook point lies to its right, with a larger x.
        Assert.InRange(car.transform.eulerAngles.y, 20, 45);
        Assert.True(car.Hook.Hooked);
        Assert.True(car.Hook.Hook.position.x > car.transform.position.x);
        Assert.Equal(60, car.Car.VehicleModel.FrontWheels[0].localEulerAngles.y, 1);
        Assert.True(car.Car.VehicleModel.SkidMarks[0].emission.enabled);
        Assert.True(GE_SoundManager.Instance.SkidSource.enabled);
        Assert.True(GM.Cam.transform.eulerAngles.z > 1);
        Player.Wait(0.5f);
        Player.Release();
        // Two seconds after letting go, the heading has settled at 90 and the model within 88 to
        // 92. An x past 10 shows the car went round to the right.
        Player.Wait(2);
        Assert.False(car.Hook.Hooked);
        Assert.Equal(0, car.Car.VehicleModel.FrontWheels[0].localEulerAngles.y, 1);
        Assert.False(GE_SoundManager.Instance.SkidSource.enabled);
        Assert.Equal(90, car.transform.eulerAngles.y, 1);
        Assert.InRange(car.Car.transform.eulerAngles.y, 88, 92);
        Assert.False(car.Destroyed);
        Assert.True(car.transform.position.x > 10);
    }

    [Fact]
    public void DrivingThroughACoin_CollectsIt()
    {
        Click("Play");
        // Steering stays on, and the drive stops on the first frame that a coin is counted.
        Drive(30, () => GM.Collectables_Coin > 0);
        Assert.Equal("1", Text("Coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("Collectables_Coin"));
        Assert.Contains(SD_ParticleManager.Instance.PS_Coins, p => p.isEmitting);
        Assert.Contains(SD_ParticleManager.Instance.UI_Coins, c => c.gameObject.activeSelf);
        Assert.Contains("Sound plays Coin", Log);
        Assert.True(Taken("Coin"));
        //the flying coin heads for the coin counter
        Transform icon = SD_ParticleManager.Instance.UI_Coins.First(c => c.gameObject.activeSelf).transform;
        Player.Wait(0.6f);
        Vector3 from = icon.position;
        Player.Wait(0.3f);
        // A dot product above 0.999 between the unit vectors means the icon's path between 0.6 s
        // and 0.9 s points within about 2.6 degrees of the counter.
        Assert.True(Vector3.Dot((icon.position - from).normalized, (GM.UI_CoinPosition.position - from).normalized) > 0.999f);
    }

    [Fact]
    public void PassingAddScore_RaisesScoreAndHighscore()
    {
        Click("Play");
        // Stopping as soon as the score passes 1 gives the expected 2, with the saved highscore
        // and its label following it.
        Drive(30, () => GM.Score_Distance > 1);
        Assert.Equal("2", Text("Score"));
        Assert.Equal(2, PlayerPrefs.GetInt("Challenge_Score"));
        Assert.Equal("2", Text("Highscore"));
    }

    [Fact]
    public void HittingACrate_CostsTwoPoints()
    {
        Click("Play");
        int score = 0;
        // The lambda stores the score on every frame before a crate is recorded, so score keeps
        // the last value before the hit.
        Drive(60, () =>
        {
            if (PlayerPrefs.GetInt("Challenge_Crates") > 0)
                return true;
            score = GM.Score_Distance;
            return false;
        });
        Player.Wait(0.05f);
        Assert.Equal(1, PlayerPrefs.GetInt("Challenge_Crates"));
        // The penalty is clamped at zero: a score of 5 becomes 3, while a score of 1 becomes 0.
        Assert.Equal(System.Math.Max(0, score - 2), GM.Score_Distance);
        Assert.Contains(SD_ParticleManager.Instance.PS_Crates, p => p.isEmitting);
        Assert.Contains("Sound plays Crate", Log);
        Assert.True(Taken("Crate"));
    }

    [Fact]
    public void Distance40_LevelsUp()
    {
        Click("Play");
        Drive(30, () => GM.Game_Level > 0);
        Assert.Equal(1, GM.Game_Level);
        // Each base value is multiplied by 1.08 at level 1: 5 becomes 5.4 and 100 becomes 108,
        // compared to three decimal places.
        Assert.Equal(5 * 1.08f, Car.Speed, 3);
        Assert.Equal(100 * 1.08f, Car.RotationSpeed, 3);
        Assert.Equal(5 * 1.08f, Car.Car.RotationSpeed, 3);
        // Every active piece, not only newly spawned ones, is expected to carry the level-1
        // material.
        foreach (GameObject p in Pieces.Where(p => p.activeSelf))
            Assert.Equal("Environment 1", p.GetComponentInChildren<MeshRenderer>().material.name);
    }

    [Fact]
    public void HittingAWall_FailsTheLevel()
    {
        Click("Play");
        // With steering off the car never holds, so it drives into a wall.
        Drive(60, () => Car.Destroyed, false);
        Vector3 at = Car.transform.position;
        Player.Wait(0.5f);
        Assert.Contains(SD_ParticleManager.Instance.PS_Explosion, p => p.isEmitting);
        Assert.Contains("Sound plays Explosion", Log);
        Player.Wait(0.5f);
        // One second after the crash, the wreck has not moved from where it was destroyed.
        Assert.Equal(at, Car.transform.position);
        Assert.True(GM.Cam.transform.GetChild(0).localPosition.y < 9);
        // The failed screen is hidden 1.0 s after the crash but shown by 2.1 s.
        Assert.False(Shown("LevelFailed"));
        Player.Wait(1.1f);
        Assert.True(Shown("LevelFailed"));
        Assert.Equal(GM.Score_Distance.ToString(), Text("FinishScore"));
        // The countdown reads 5 when the screen opens, 3 about 2.1 s later, and 0 after 3.3 s
        // more. At 0 the Continue button is no longer interactable.
        Assert.Equal("00:05", Text("Timer"));
        Assert.Equal(1, PlayerPrefs.GetInt("Challenge_Crashed"));
        Assert.Contains("Banner destroyed", Log);
        Assert.Contains("FB event game over", Log);
        Player.Wait(2.1f);
        Assert.Equal("00:03", Text("Timer"));
        Player.Wait(3.3f);
        Assert.Equal("00:00", Text("Timer"));
        Assert.False(Scene.Find("Continue").GetComponent<Button>().interactable);
    }

    [Fact]
    public void Continue_AfterAVideo_GoesOnAtTheSameScoreAndSpeed()
    {
        Click("Play");
        // Level 1 is reached first, so that the speed checked after continuing is the levelled
        // value rather than the base one.
        Drive(30, () => GM.Game_Level > 0);
        Crash();
        int score = GM.Score_Distance;
        Click("Continue");
        Assert.Contains("Rewarded video shown", Log);
        Assert.True(Shown("GameplayOverlay"));
        Assert.False(Shown("LevelFailed"));
        Assert.False(Car.Destroyed);
        Assert.Equal(score, GM.Score_Distance);
        Assert.Equal(5 * 1.08f, Car.Speed, 3);
    }

    [Fact]
    public void Retry_StartsANewRunWithAnInterstitialEveryThirdTime()
    {
        // With this pref at 1, the first Retry shows no interstitial and the second shows one.
        PlayerPrefs.SetInt("ShowAdvertisement", 1);
        Click("Play");
        Crash();
        Click("Retry");
        Assert.DoesNotContain("Interstitial shown", Log);
        Assert.True(Shown("GameplayOverlay"));
        Assert.False(Car.Destroyed);
        Crash();
        Click("Retry");
        Assert.Contains("Interstitial shown", Log);
        //the next interstitial takes the events too, so it closes as the first did
        PlayerPrefs.SetInt("ShowAdvertisement", 2);
        Crash();
        Click("Retry");
        // One close event is expected for each of the two interstitials shown.
        Assert.Equal(2, Log.Count(l => l == "AdClosed event received"));
        //each run's new banner takes the events too
        Assert.All(Enumerable.Range(0, Log.Count).Where(i => Log[i] == "BannerView loaded"), i => Assert.Equal("AdLoaded event received", Log[i + 1]));
    }

    [Fact]
    public void Menu_RemovesTheCarAndShowsTheMainMenu()
    {
        Click("Play");
        Crash();
        Click("Menu");
        Assert.Null(Car);
        Assert.True(Shown("MainMenu"));
        Assert.False(Shown("LevelFailed"));
        // Returning to the menu switches the idle engine sound back on.
        Assert.True(GE_SoundManager.Instance.EngineIdleSource.enabled);
        Click("Vehicles");
        Click("Next");
        Assert.Equal("Sport", Player.Model(GM.MenuCar));
        Click("Back");
        // Leaving vehicle selection without buying puts back the saved model, since Sport is still
        // locked here.
        Assert.Equal("Classic", Player.Model(GM.MenuCar));
    }

    [Fact]
    public void BrowsingVehicles_CyclesThroughTheModels()
    {
        Click("Vehicles");
        Assert.True(Shown("VehicleSelection"));
        Assert.True(Shown("Cam_VehicleSelection"));
        Player.Wait(1);
        // After one second, the display stand has turned between 20 and 40 degrees.
        Assert.InRange(GM.MenuCar.transform.parent.parent.eulerAngles.y, 20, 40);
        Click("Next");
        Assert.Equal("Sport", Player.Model(GM.MenuCar));
        Assert.Equal("10", Text("Price"));
        Assert.True(Shown("Buy"));
        Click("Next");
        Click("Next");
        // Three Next clicks return to Classic, so there are three models. Previous from Classic
        // wraps round to Truck.
        Assert.Equal("Classic", Player.Model(GM.MenuCar));
        Assert.False(Shown("Buy"));
        Click("Previous");
        Assert.Equal("Truck", Player.Model(GM.MenuCar));
        Assert.Equal("25", Text("Price"));
    }

    [Fact]
    public void Buying_UnlocksAVehicleWithEnoughCoins()
    {
        Relaunch(("Collectables_Coin", 20));
        Click("Vehicles");
        Click("Previous");
        // Truck costs 25, which is more than the 20 saved coins, so the purchase fails and the
        // balance is unchanged.
        Click("Buy");
        Assert.Contains("Not enough coins.", Log);
        Assert.Contains("Sound plays Failed", Log);
        Assert.Equal("20", Text("Coins"));
        Click("Previous");
        Click("Buy");
        // Sport costs 10, so 20 coins leave 10, and the bought model becomes the selected vehicle.
        Assert.Equal("10", Text("Coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("Sport_Unlocked"));
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedVehicle"));
        Assert.Contains("Sound plays Purchase", Log);
        Assert.False(Shown("Buy"));
        Click("Back");
        Click("Play");
        Assert.Equal("Sport", Player.Model(Car.Car));
    }

    [Fact]
    public void Challenges_ListsEachChallengeWithItsProgress()
    {
        // These prefs give each of the four rows a different state: in progress, untouched,
        // claimed and finished.
        Relaunch(("Challenge_Crashed", 1), ("Challenge_Coins", 10), ("Challenge_Claimed_Coin Collector", 1), ("Challenge_Score", 3));
        Click("Challenges");
        Assert.True(Shown("ChallengeMenu"));
        Assert.Equal(new[] { "High Five", "Crate Crusher", "Coin Collector", "Crash Test" }, Enumerable.Range(1, 4).Select(i => Text("Name", i)));
        Assert.Equal("Score 5", Text("Description"));
        Assert.Equal("10", Text("Reward"));
        Assert.Equal(new[] { "3/5", "0/1", "10/10", "1/1" }, Enumerable.Range(1, 4).Select(i => Text("Progress", i)));
        // Single throws unless exactly one of the three state objects in each row is active.
        Assert.Equal(new[] { "NotFinished", "NotFinished", "Claimed", "Finished" }, Object.FindObjectsOfType<SD_ChallengeItemUI>().Select(r => new[] { r.Finished, r.NotFinished, r.Claimed }.Single(g => g.activeSelf).name));
    }

    [Fact]
    public void ReachingAChallengeValue_FinishesIt()
    {
        Click("FreeCoins");
        Assert.Equal(1, PlayerPrefs.GetInt("Challenge_Coin Collector"));
        Assert.Equal("Coin Collector", Text("ChallengeName"));
        // The popup sits at -50 while it is showing and at 70 once 3 seconds have passed.
        Assert.Equal(-50, SD_Challenges.Instance.UI_Pop.anchoredPosition.y);
        // The sound is counted rather than just looked for: two plays are expected from this one
        // click.
        Assert.Equal(2, Log.Count(l => l == "Sound plays Reward"));
        Player.Wait(3);
        Assert.Equal(70, SD_Challenges.Instance.UI_Pop.anchoredPosition.y);
    }

    [Fact]
    public void Claim_PaysAFinishedRewardOnce()
    {
        Relaunch(("Challenge_Crashed", 1));
        Click("Challenges");
        // Row 1 is not finished, so claiming it pays nothing. Row 4 is finished by
        // Challenge_Crashed and pays 5.
        Click("Claim", 1);
        Assert.Equal("0", Text("Coins"));
        Click("Claim", 4);
        Assert.Equal("5", Text("Coins"));
        Assert.Equal("Claimed", Text("Claimed"));
        Assert.Equal(1, PlayerPrefs.GetInt("Challenge_Claimed_Crash Test"));
        // A second claim on the same row leaves the balance at 5.
        Click("Claim", 4);
        Assert.Equal("5", Text("Coins"));
    }

    [Fact]
    public void ChallengeMode_PlaysTheLevelToItsFinish()
    {
        Click("Challenge1");
        Assert.Equal(new Vector3(0, 0, 20), GM.ChallengeLevels[0].transform.position);
        Assert.True(GM.ChallengeLevels[0].activeSelf);
        // Steering stays on until the car stops being active at the level's end. The finish screen
        // appears between 0.9 s and 1.1 s later.
        Drive(20, () => Car.Destroyed);
        Player.Wait(0.9f);
        Assert.False(Shown("ChallengeFinished"));
        Player.Wait(0.2f);
        Assert.True(Shown("ChallengeFinished"));
        Assert.Contains("FB event challenge finished 0", Log);
        Assert.Contains("GameAnalytics Complete challenge finished 0", Log);
        Click("Menu");
        Click("Challenge2");
        Crash();
        // In a challenge run, a crash leads to the challenge-failed screen instead of the normal
        // failed screen.
        Assert.True(Shown("ChallengeFailed"));
        Assert.False(Shown("LevelFailed"));
    }

    [Fact]
    public void FreeCoins_AfterAVideo_Pays100()
    {
        Click("FreeCoins");
        Assert.Contains("Rewarded video shown", Log);
        Assert.Equal("100", Text("Coins"));
        Assert.Equal(100, PlayerPrefs.GetInt("Collectables_Coin"));
        Assert.Contains(SD_ParticleManager.Instance.UI_Coins, c => c.gameObject.activeSelf);
        Assert.Contains("FB event reward video free coins", Log);
    }

    [Fact]
    public void RemoveAds_WhenPaid_TurnsOffAds()
    {
        // With paying on, the store purchase succeeds; the unpaid case is in RuleTests.
        UnityPurchasing.SetPaying(true);
        // Setting the pref to 2 would make the next Retry show an interstitial if ads were still
        // on.
        PlayerPrefs.SetInt("ShowAdvertisement", 2);
        Click("RemoveAds");
        Assert.Equal(1, PlayerPrefs.GetInt("iapnoads"));
        Assert.False(Scene.Find("RemoveAds").GetComponent<Button>().interactable);
        Click("Play");
        Crash();
        Assert.False(Scene.Find("RemoveAds").GetComponent<Button>().interactable);
        Click("Retry");
        Assert.DoesNotContain("Banner shown", Log);
        Assert.DoesNotContain("Interstitial shown", Log);
    }

    [Fact]
    public void Restore_IsNotSupportedOffApplePlatforms()
    {
        Click("Restore");
        // Off Apple platforms, the restore call refuses and names the running platform.
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = LinuxPlayer", Log);
    }

    [Fact]
    public void RateAndMoreGames_OpenTheStore()
    {
        // The pref is preset so that this first game end is the one that shows the popup.
        PlayerPrefs.SetInt("showrategame", 2);
        Click("Play");
        Crash();
        Assert.True(Shown("RateGame"));
        Click("Rate");
        Assert.Contains(Log, l => l.StartsWith("OpenURL market://"));
        Click("Later");
        Assert.False(Shown("RateGame"));
        Click("Menu");
        Click("MoreGames");
        Assert.Contains(Log, l => l.StartsWith("OpenURL https://play.google.com/"));
    }

    [Fact]
    public void Sounds_FollowTheGame()
    {
        // The log length at launch is kept so the music check below only looks at messages logged
        // after Play.
        int launched = Log.Count;
        Click("Play");
        // Click must be the first sound in the whole log, so nothing plays a sound during launch.
        Assert.Equal("Sound plays Click", Log.First(l => l.StartsWith("Sound")));
        Assert.Contains(Log.Skip(launched), l => l.StartsWith("Music plays Song"));
        Assert.True(GE_SoundManager.Instance.EngineSource.enabled);
        Assert.False(GE_SoundManager.Instance.EngineIdleSource.enabled);
        bool skid = false;
        // The |= keeps skid true once a skid has been heard while holding. The drive then stops on
        // the first frame after that when the finger is up.
        Drive(30, () => (skid |= Input.Finger && GE_SoundManager.Instance.SkidSource.enabled) && !Input.Finger);
        Assert.True(skid);
        Assert.False(GE_SoundManager.Instance.SkidSource.enabled);
        Crash();
        Assert.False(GE_SoundManager.Instance.EngineSource.enabled);
        Assert.Contains("Sound plays Failed", Log);
    }

    [Fact]
    public void Progress_IsKeptBetweenLaunches()
    {
        UnityPurchasing.SetPaying(true);
        Click("RemoveAds");
        Click("FreeCoins");
        Click("Challenges");
        Click("Claim", 3);
        Click("Back");
        Click("Vehicles");
        Click("Next");
        Click("Buy");
        Click("Back");
        Click("Play");
        Crash();
        // The highscore is read before relaunching, since it depends on how far the crashing run
        // got.
        int best = PlayerPrefs.GetInt("Challenge_Score");
        Relaunch();
        Assert.Equal("110", Text("Coins"));
        Assert.Equal(best.ToString(), Text("Highscore"));
        Assert.Equal("Sport", Player.Model(GM.MenuCar));
        Assert.False(Scene.Find("RemoveAds").GetComponent<Button>().interactable);
        Click("Vehicles");
        Assert.False(Shown("Buy"));
        Click("Back");
        Click("Challenges");
        Assert.Equal(new[] { "10/10", "1/1" }, new[] { Text("Progress", 3), Text("Progress", 4) });
        // The third challenge row is expected to stay in its claimed state after the relaunch.
        Assert.True(Object.FindObjectsOfType<SD_ChallengeItemUI>()[2].Claimed.activeSelf);
    }

    [Fact]
    public void AReusedPiece_BringsItsCoinsAndCratesBack()
    {
        Random.InitState(5);
        Click("Play");
        GameObject first = Pieces.Single(p => p.activeSelf);
        SD_Collectables[] items = first.GetComponentsInChildren<SD_Collectables>();
        // Steering is off, and the drive continues until at least one item of the first piece is
        // taken and the car is destroyed.
        Drive(60, () => items.Any(c => !c.gameObject.activeSelf) && Car.Destroyed, false);
        Vector3[] before = items.Select(c => c.transform.localPosition).ToArray();
        Player.Wait(2.1f);
        Click("Retry");
        Assert.True(first.activeSelf);
        Assert.All(items, c => Assert.True(c.gameObject.activeSelf));
        // After Retry reuses the same pooled piece, every item is active again at new local
        // positions, and at least one is below y -20.
        Assert.NotEqual(before, items.Select(c => c.transform.localPosition));
        Assert.Contains(items, c => c.transform.localPosition.y < -20);
    }
}
