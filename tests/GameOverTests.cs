/*
 * Drives the end-of-run flow of the game canvas. Each test loads a scene, forces either a death or
 * a level completion, advances simulated time with Run, and checks the game-over panel's timed
 * changes. Die and CompleteLevel set the ad video flag and the car's state before calling
 * CarDieOrFinishActivity, so that call sees the video availability chosen for the case. Later
 * tests press the panel's buttons directly and check the PlayerPrefs counters, the DeviceSupport
 * counters and the reloaded canvas.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameOverTests : SceneTest
{
    /// <summary>
    /// Read through the canvas instance on each access, so after a scene reload it resolves to the
    /// new canvas's panel.
    /// </summary>
    static GameOverPanelControl Panel => GameCanvasControl.Instance.GOPC;

    /// <summary>
    /// Assumes the first child of the level complete button carries the legacy Text component that
    /// holds the button label.
    /// </summary>
    static string RestartText => Panel.LevelCompleteButton.transform.GetChild(0).GetComponent<Text>().text;

    /// <summary>
    /// The video flag and the car's flags are set before CarDieOrFinishActivity, so the call sees
    /// this state.
    /// </summary>
    static void Die(bool videoReady)
    {
        Ad.AdsSystem.GetInstance().IsVideoFlag = videoReady;
        Car.MenDropped = 1;
        Car.GameOver = true;
        GCC.CarDieOrFinishActivity();
    }

    [Fact]
    public void GameOver_VideoReady_OffersSecondChanceThenRestartAfterFiveSeconds()
    {
        Load();
        GCC.updateCashAmount(30);

        Die(true);
        // At 1.1 seconds the second-chance panel still has zero scale. By 1.6 seconds it reads 0.9
        // (to three places), so it appears between those two points.
        Run(1.1f);
        Assert.Equal(0f, Panel.SecondChancePanel.transform.localScale.x);
        Run(0.5f);

        Assert.Equal(0.9f, Panel.SecondChancePanel.transform.localScale.x, 3);
        Assert.Equal("$30", Panel.RestartCollectedText.text);
        Assert.True(Panel.CashTextPanel.activeSelf);
        Assert.False(Panel.LevelCompleteButton.activeSelf);
        // The restart button stays hidden while the offer is up, and is shown after another 5.5
        // seconds (7.1 seconds in all).
        Run(5.5f);
        Assert.True(Panel.LevelCompleteButton.activeSelf);
        Assert.Equal("重新开始", RestartText);
    }

    [Fact]
    public void GameOver_NoVideo_StraightToRestart()
    {
        Load();

        Die(false);
        Run(1.5f);

        Assert.Equal(0f, Panel.SecondChancePanel.transform.localScale.x);
        Assert.True(Panel.LevelCompleteButton.activeSelf);
        Assert.Equal("重新开始", RestartText);
    }

    [Fact]
    public void SecondChance_ClearsCrossingAndRunsAgainOnlyOnce()
    {
        Load();
        // A crossing car and a hit-by-car enemy are registered with the game manager so the test
        // can check that the second chance destroys both. Unity's overloaded == makes destroyed
        // objects compare equal to null, which the asserts rely on.
        CrossingControl crossing = new GameObject("Crossing").AddComponent<CrossingControl>();
        crossing.CrossingCar = new GameObject("CrossingCar");
        GameObject hitCar = new GameObject("HitCar");
        GM.DeadCrossing = crossing;
        GM.HitByCarEnemy.Add(hitCar);
        // Music is stopped first so the later isPlaying check shows that continuing restarts it.
        AudioManager.Instance.BGMusic.Stop();
        Die(true);
        Run(1.6f);

        Panel.OnSecondChanceButtonPressed();

        Assert.True(crossing.CrossingCar == null);
        Assert.True(hitCar == null);
        Assert.True(Car.m_running);
        Assert.False(Car.GameOver);
        Assert.True(GM.MC.followCamera);
        // Straight after continuing, the car's collider is off. It is back on after 0.5 seconds,
        // with ContinueState cleared and smoke playing.
        Assert.False(Car.GetComponent<BoxCollider2D>().enabled);
        Assert.False(Panel.gameObject.activeSelf);
        Assert.True(AudioManager.Instance.BGMusic.isPlaying);
        Run(0.5f);
        Assert.True(Car.GetComponent<BoxCollider2D>().enabled);
        Assert.False(Car.ContinueState);
        Assert.True(Car.CarSmoke.isPlaying);

        // A second death in the same run gets no second offer: the panel stays at zero scale and
        // the restart label shows instead.
        Die(true);
        Run(1.6f);
        Assert.Equal(0f, Panel.SecondChancePanel.transform.localScale.x);
        Assert.Equal("重新开始", RestartText);
    }

    [Fact]
    public void NoThanks_ShowsRestartAndCountsTheGame()
    {
        Load();
        Die(true);
        Run(1.6f);

        Panel.OnNoThanksButtonPressed();
        Run(0.5f);

        Assert.Equal("重新开始", RestartText);
        // Declining is expected to bump both the saved GamesPlayed key and the in-memory
        // DeviceSupport counter, each from 0 to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("GamesPlayed"));
        Assert.Equal(1, DeviceSupport.Instance.GamesPlayed);
    }

    /// <summary>
    /// Loads level 4 with a video available. The completion text the test expects carries 3, one
    /// below the number passed to Load.
    /// </summary>
    static void CompleteLevel(int cash)
    {
        Load(4);
        GCC.updateCashAmount(cash);
        Car.LevelComplete = true;
        Ad.AdsSystem.GetInstance().IsVideoFlag = true;
        GCC.CarDieOrFinishActivity();
    }

    [Fact]
    public void LevelComplete_ShowsSuccessTipsAndCountingCash()
    {
        CompleteLevel(40);
        // The button is still hidden at 1.5 seconds. By 1.7 seconds the completion text and the
        // tips panel are up, and the game has been counted.
        Run(1.5f);
        Assert.False(Panel.LevelCompleteButton.activeSelf);
        Run(0.2f);

        Assert.Equal("关卡 3 挑战成功", Panel.CompleteLevelText.text);
        Assert.True(Panel.TipsEarnedPanel.gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("GamesPlayed"));
        Assert.Equal(1, DeviceSupport.Instance.GamesPlayed);
        // The cash count has reached the full 40 by 3.7 seconds. The double-earning label follows
        // the current video flag: within 0.1 seconds of the flag turning false it changes and the
        // button is disabled.
        Run(2f);
        Assert.Equal("$40", Panel.CashEarnedText.text);
        Assert.Equal("看广告领双倍", Panel.DoubleEarningButton.transform.Find("Text").GetComponent<Text>().text);
        Ad.AdsSystem.GetInstance().IsVideoFlag = false;
        Run(0.1f);
        Assert.Equal("暂无广告", Panel.DoubleEarningButton.transform.Find("Text").GetComponent<Text>().text);
        Assert.False(Panel.DoubleEarningButton.GetComponent<Button>().interactable);
    }

    [Fact]
    public void DoubleCash_VideoWatched_AddsRunCashAgain()
    {
        CompleteLevel(40);
        Run(2f);

        Panel.OnCollect2XbuttonPressed();
        Run(0.1f);

        // The saved cash of 80 is the 40 from the run plus the same 40 again. The button is
        // disabled afterwards, so a second collect is not possible.
        Assert.Equal(80, PlayerPrefs.GetInt("Cash"));
        Assert.Equal("+$40", Object.FindObjectOfType<TextMeshPro>().text);
        Assert.False(Panel.DoubleEarningButton.GetComponent<Button>().interactable);
    }

    [Fact]
    public void Continue_LoadsTheSceneAgainOnTheCurrentLevel()
    {
        Load();
        // The network is reachable and GamesPlayed is 10 before continuing, and under these
        // conditions the review counter is saved as 1.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        PlayerPrefs.SetInt("GamesPlayed", 10);
        PlayerPrefs.SetInt("CurrentLevel", 7);
        // A reference to the old canvas is kept so the test can see it destroyed by the reload (it
        // compares equal to null) while GCC resolves to the new canvas.
        GameCanvasControl before = GCC;

        Panel.OnLevelCOmpleteButtonPressed();
        Run(0.5f);

        Assert.True(before == null);
        Assert.Equal(1, PlayerPrefs.GetInt("AndroidReviewAppearNum"));
        // Level 7 lies in the 6 to 12 band that CityByLevel pins to the second city, so the next
        // city starts at 13.
        Assert.Equal("关卡 7", GCC.CurrentLevelText.text);
        Assert.Equal("下一个城市 13", GCC.CompletionText.text);
    }

    [Fact]
    public void Continue_RateCounters()
    {
        Load();
        // With GamesPlayed at 20 and the device counter at 4, continuing raises
        // showRateOnNextSession. At 21 it is cleared and no review count is written.
        PlayerPrefs.SetInt("GamesPlayed", 20);
        DeviceSupport.Instance.GamesPlayed = 4;
        Panel.OnLevelCOmpleteButtonPressed();
        Assert.True(DeviceSupport.Instance.showRateOnNextSession);

        PlayerPrefs.SetInt("GamesPlayed", 21);
        Panel.OnLevelCOmpleteButtonPressed();
        Assert.False(DeviceSupport.Instance.showRateOnNextSession);
        Assert.Equal(0, PlayerPrefs.GetInt("AndroidReviewAppearNum"));

        // On carrier data, with the review counter already at 3 and GamesPlayed at 30, the counter
        // is expected to stay at 3.
        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        PlayerPrefs.SetInt("AndroidReviewAppearNum", 3);
        PlayerPrefs.SetInt("GamesPlayed", 30);
        Panel.OnLevelCOmpleteButtonPressed();
        Assert.Equal(3, PlayerPrefs.GetInt("AndroidReviewAppearNum"));
    }
}
