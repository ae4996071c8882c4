/*
 * Pins the rules the job tests rest on by calling game manager, pool, ad, store and challenge code
 * directly, mostly without going through the menus.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules and error paths that the jobs rest on.
/// </summary>
public class RuleTests : Game
{
    [Fact]
    public void Score_NeverGoesBelowZero_AndTheHighscoreOnlyRises()
    {
        Click("Play");
        GM.AddScoreDistance(1);
        // 1 - 2 is clamped to 0 rather than going negative.
        GM.AddScoreDistance(-2);
        Assert.Equal("0", Text("Score"));
        GM.AddScoreDistance(3);
        GM.StartGame();
        GM.AddScoreDistance(1);
        // StartGame begins a new run, so adding 1 gives a run score of 1 while the saved best
        // stays at 3.
        Assert.Equal(3, PlayerPrefs.GetInt("Challenge_Score"));
        Assert.Equal("3", Text("Highscore"));
    }

    [Fact]
    public void LevelUp_TakesOneStepEach40Distance()
    {
        Click("Play");
        GM.Distance = 39;
        GM.AddScoreDistance(0);
        Assert.Equal(0, GM.Game_Level);
        GM.Distance = 85;
        GM.AddScoreDistance(0);
        GM.AddScoreDistance(0);
        GM.AddScoreDistance(0);
        // A distance of 85 is two steps of 40. Three calls therefore give level 2, since the third
        // has no step left to take.
        Assert.Equal(2, GM.Game_Level);
    }

    [Fact]
    public void EveryThirdGameEnd_ShowsTheRatePopup()
    {
        GM.ShowRateGame();
        GM.ShowRateGame();
        Assert.False(Shown("RateGame"));
        GM.ShowRateGame();
        Assert.True(Shown("RateGame"));
        // The third call shows the popup and resets the counter to 0.
        Assert.Equal(0, PlayerPrefs.GetInt("showrategame"));
    }

    [Fact]
    public void RewardedVideo_FailsOnlyWhenClosedWithoutAReward()
    {
        int paid = 0, failed = 0;
        RewardBasedVideoAd.Instance.WatchedToEnd = false;
        AdManager.Instance.ShowRewardedVideo(e => paid++, () => failed++);
        // Closing without watching to the end calls only the failure callback, and a full watch
        // calls only the reward one.
        Assert.Equal((0, 1), (paid, failed));
        RewardBasedVideoAd.Instance.WatchedToEnd = true;
        AdManager.Instance.ShowRewardedVideo(e => paid++, () => failed++);
        Assert.Equal((1, 1), (paid, failed));
    }

    [Fact]
    public void AnUnpaidPurchase_LeavesAdsOn()
    {
        // Without SetPaying(true) the purchase fails, so ads stay on and the button stays usable.
        Click("RemoveAds");
        Assert.Contains(Log, l => l.StartsWith("OnPurchaseFailed: FAIL. Product: 'iapnoads'"));
        Assert.Equal(0, PlayerPrefs.GetInt("iapnoads"));
        Assert.True(Scene.Find("RemoveAds").GetComponent<Button>().interactable);
        Click("Play");
        Assert.Contains("Banner shown", Log);
    }

    [Fact]
    public void Restore_BeforeTheStoreIsInitialised_SaysSo()
    {
        // The scene is rebuilt and loaded by hand instead of through Player.Launch, and the log is
        // hooked up directly. The Restore click then reports that the store is not initialised.
        Engine.Reset();
        ResetScripts();
        Application.logMessageReceived += (message, trace, type) => Log.Add(message);
        Scene.Build();
        Engine.Load();
        Click("Restore");
        Assert.Contains("RestorePurchases FAIL. Not initialized.", Log);
    }

    [Fact]
    public void ThePool_HandsOutOnlyAFreePieceOfTheKindAskedFor()
    {
        GameObject[] given = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            given[i] = SD_PoolManager.Instance.SpawnPiece(2, new Vector3(0, 0, 20 * i), new Vector3(0, 90, 0));
            // Activating each piece marks it as in use, so the next call has to hand out a
            // different one.
            given[i].SetActive(true);
        }
        Assert.Equal(SD_PoolManager.Instance.Piece_2, given);
        Assert.Equal(new Vector3(0, 0, 40), given[2].transform.position);
        Assert.Equal(90, given[2].transform.eulerAngles.y, 3);
        // All three kind-2 pieces are now active, so a fourth request returns null.
        Assert.Null(SD_PoolManager.Instance.SpawnPiece(2, Vector3.zero, Vector3.zero));
    }

    [Fact]
    public void AChallenge_FinishesOnce()
    {
        Click("FreeCoins");
        Player.Wait(3);
        Click("FreeCoins");
        // A second completing click after the popup has left does not bring it back.
        Assert.Equal(70, SD_Challenges.Instance.UI_Pop.anchoredPosition.y);
    }
}
