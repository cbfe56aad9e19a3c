/*
 * Exercises the garage screen opened from the game canvas: choosing a page from the saved car,
 * swipe paging, and unlocking cars by coins, rewarded videos or VIP access. OpenGarage presses the
 * canvas garage button and runs 0.3 seconds before returning the garage singleton, so asserts see
 * the opened state. Unlock progress lives in PlayerPrefs keys such as Cash, CarType, CarId,
 * NormalCarN, VideoCarN, VideoRemainedN and VIPCarN, which the tests set or read directly. Sub
 * fetches the SubGarageControl of one page so its locked cars can be counted.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GarageTests : SceneTest
{
    static GarageControl OpenGarage()
    {
        GCC.OnGarageButtonpressed();
        Run(0.3f);
        return GarageControl.Instance;
    }

    static SubGarageControl Sub(GarageControl garage, int panel) => garage.SubPanels[panel].GetComponent<SubGarageControl>();

    [Fact]
    public void Garage_OpensOnSelectedCarPanelAndCloses()
    {
        Load();
        // With video car 1 saved as the choice, the garage opens on page 2. That page sits at 2/3
        // of the scroll range, since four pages map to 0, 1/3, 2/3 and 1.
        PlayerPrefs.SetString("CarType", "VideoCar");
        PlayerPrefs.SetInt("CarId", 1);

        GarageControl garage = OpenGarage();

        Assert.Equal(2, garage.SelectedSubPanelNumber);
        Assert.Equal(2f / 3, garage.SR.horizontalNormalizedPosition, 3);
        Assert.Equal(garage.scrollOnColor, garage.ScrollIndicators.transform.GetChild(2).GetComponent<Image>().color);
        Assert.Equal(garage.scrollOffColor, garage.ScrollIndicators.transform.GetChild(0).GetComponent<Image>().color);
        Assert.Equal("看视频获取", garage.UnlockTypeText.text);
        // VIP is granted just before leaving, so closing the garage is expected to hide the home
        // VIP button. Closing also leaves the garage at 1.25 scale.
        PlayerPrefs.SetInt("VIP", 1);
        garage.OnBackButtonPressed();
        Assert.False(garage.gameObject.activeSelf);
        Assert.Equal(1.25f, garage.transform.localScale.x);
        Assert.False(HomePanelControl.Instance.VIPButton.activeSelf);
    }

    [Fact]
    public void GarageSwipe_LongByPositionShortByOneAndButtons()
    {
        Load();
        GarageControl garage = OpenGarage();

        // Long swipes (first argument false) take the page from the scroll position: 0.4 gives 1,
        // -0.2 gives 0 and 0.9 gives 3. Short swipes step one page from SelectedSubPanelNumber:
        // from page 0, -1 stays at 0 and +1 gives 1; from page 2, +1 gives 3.
        garage.SR.horizontalNormalizedPosition = 0.4f;
        Assert.Equal(1, garage.GetCurrentSubPanelNumber(false, 0));
        garage.SR.horizontalNormalizedPosition = -0.2f;
        Assert.Equal(0, garage.GetCurrentSubPanelNumber(false, 0));
        garage.SR.horizontalNormalizedPosition = 0.9f;
        Assert.Equal(3, garage.GetCurrentSubPanelNumber(false, 0));
        Assert.Equal(0, garage.GetCurrentSubPanelNumber(true, -1));
        Assert.Equal(1, garage.GetCurrentSubPanelNumber(true, 1));
        garage.SelectedSubPanelNumber = 2;
        Assert.Equal(3, garage.GetCurrentSubPanelNumber(true, 1));

        // Page 2 shows the video-unlock label and hides the coin button. Page 0 shows the coin
        // label and coin button but hides the cash video button.
        garage.ButtonAtivity();
        Run(0.3f);
        Assert.Equal("看视频获取", garage.UnlockTypeText.text);
        Assert.False(garage.RandomUnLockButton.gameObject.activeSelf);
        garage.SelectedSubPanelNumber = 0;
        garage.ButtonAtivity();
        Run(0.3f);
        Assert.Equal("金币解锁", garage.UnlockTypeText.text);
        Assert.True(garage.RandomUnLockButton.gameObject.activeSelf);
        Assert.False(garage.CashRewardedButton.gameObject.activeSelf);
        // Car 0 is already owned after load, so owning cars 1 and 2 leaves nothing to buy on page
        // 0. After the buttons are reset, the coin button is hidden.
        PlayerPrefs.SetInt("NormalCar1", 1);
        PlayerPrefs.SetInt("NormalCar2", 1);
        garage.represetAllTheButtons();
        garage.ButtonAtivity();
        Assert.False(garage.RandomUnLockButton.gameObject.activeSelf);
    }

    [Fact]
    public void CoinUnlock_SpendsPriceOnlyWithEnoughCash()
    {
        Load();
        GarageControl garage = OpenGarage();
        RandomUnlockButtonControl button = garage.RandomUnLockButton.GetComponent<RandomUnlockButtonControl>();
        // One coin short: nothing is spent, and both locked cars on page 0 stay locked.
        PlayerPrefs.SetInt("Cash", button.Price - 1);

        button.OnRandomUnlockButtonPressed();
        Assert.Equal(button.Price - 1, PlayerPrefs.GetInt("Cash"));
        Assert.Equal(2, Sub(garage, 0).LockedCar.Count);

        // With the price plus 50, exactly the price is taken, leaving 50. A random locked car
        // becomes owned and selected, with a nonzero id because car 0 was already owned, and one
        // locked car remains. Scrolling, the back button and clicks are usable again afterwards.
        PlayerPrefs.SetInt("Cash", button.Price + 50);
        button.OnRandomUnlockButtonPressed();
        int carId = PlayerPrefs.GetInt("CarId");

        Assert.Equal(50, PlayerPrefs.GetInt("Cash"));
        Assert.Equal(1, PlayerPrefs.GetInt("NormalCar" + carId));
        Assert.NotEqual(0, carId);
        Assert.Equal("NormalCar", PlayerPrefs.GetString("CarType"));
        Assert.Single(Sub(garage, 0).LockedCar);
        Assert.True(garage.SR.horizontal);
        Assert.True(garage.BackButton.interactable);
        Assert.False(button.stopClickActivity);
    }

    [Fact]
    public void VideoCar_UnlockedWhenItsVideosAreWatched()
    {
        Load();
        GarageControl garage = OpenGarage();
        // VideoRemained1 holds how many videos car 1 still needs. The test needs at least two so
        // the count can be seen dropping before the unlock.
        int needed = PlayerPrefs.GetInt("VideoRemained1");
        Assert.True(needed > 1);

        // The scene is reloaded and the garage reopened after one reward, so the drop in the
        // remaining count must have been saved.
        garage.OnReceivedCarReward(1);
        SceneManager.LoadScene(0);
        garage = OpenGarage();
        Assert.Equal(needed - 1, PlayerPrefs.GetInt("VideoRemained1"));
        // needed - 1 more rewards follow. The car stays locked before each one; after the last it
        // is owned, selected, and its lock image is hidden.
        for (int video = 1; video < needed; video++)
        {
            Assert.Equal(0, PlayerPrefs.GetInt("VideoCar1"));
            garage.OnReceivedCarReward(1);
        }

        Assert.Equal(1, PlayerPrefs.GetInt("VideoCar1"));
        Assert.Equal("VideoCar", PlayerPrefs.GetString("CarType"));
        Assert.Equal(1, PlayerPrefs.GetInt("CarId"));
        Assert.False(Sub(garage, 2).CarButtons[1].LockImage.enabled);
    }

    [Fact]
    public void CashVideo_Watched_GivesReward()
    {
        Load();
        GarageControl garage = OpenGarage();
        RewardedVideoButtonControl button = garage.CashRewardedButton.GetComponent<RewardedVideoButtonControl>();
        PlayerPrefs.SetInt("Cash", 50);

        // Pressed before the video flag is set, the button leaves cash at 50. Once the flag is
        // true, Reward is added and shown as floating text.
        button.OnRewardedVideoButtonPressed();
        Assert.Equal(50, PlayerPrefs.GetInt("Cash"));
        Ad.AdsSystem.GetInstance().IsVideoFlag = true;
        button.OnRewardedVideoButtonPressed();

        Assert.Equal(50 + button.Reward, PlayerPrefs.GetInt("Cash"));
        Assert.Equal("+$" + button.Reward, Object.FindObjectOfType<TextMeshPro>().text);
    }

    [Fact]
    public void VIPGiven_UnlocksVIPCarsAndGarageOpensOnVIP()
    {
        Load();
        GarageControl garage = OpenGarage();
        // The VIP panel is shown first so the test can check that granting VIP closes it along
        // with the garage.
        VIPPanelControl.Instance.gameObject.SetActive(true);

        GM.GiveVIPAccess();

        Assert.Equal(1, PlayerPrefs.GetInt("VIP"));
        Assert.All(new[] { 0, 1, 2 }, i => Assert.Equal(1, PlayerPrefs.GetInt("VIPCar" + i)));
        Assert.False(garage.gameObject.activeSelf);
        Assert.False(VIPPanelControl.Instance.gameObject.activeSelf);
        Assert.True(GM.VIPActivatePanel.activeSelf);
        Assert.False(GM.VIPGiftPanel.activeSelf);
        // SavedTime is written straight away. The gift panel follows the activate panel by 1.4
        // seconds.
        Assert.True(PlayerPrefs.HasKey("SavedTime"));
        Assert.False(HomePanelControl.Instance.VIPButton.activeSelf);
        Run(1.4f);
        Assert.True(GM.VIPGiftPanel.activeSelf);

        // Reopened after VIP, the garage lands on the last page (position 1), clears the VIP
        // indicator, and page 3 has no locked cars.
        OpenGarage();
        Assert.Equal(1f, garage.SR.horizontalNormalizedPosition);
        Assert.Equal(0, PlayerPrefs.GetInt("IndicatorForVIP"));
        Assert.Empty(Sub(garage, 3).LockedCar);
    }

    [Fact]
    public void VIPTakenAway_VIPCarInUseBackToNormalCarZero()
    {
        Load();
        GM.GiveVIPAccess();
        // VIP car 2 is chosen and applied so the sprite check proves a VIP sprite was in use
        // before access is removed.
        PlayerPrefs.SetString("CarType", "VIPCar");
        PlayerPrefs.SetInt("CarId", 2);
        Car.GetComponent<CarChanger>().ChangeCar();
        Assert.Same(Car.GetComponent<CarChanger>().VIPCars[2], Car.GetComponent<SpriteRenderer>().sprite);

        // Removing VIP resets all three VIP car keys. Because a VIP car was in use, the choice
        // falls back to normal car 0 and its sprite.
        GM.TakeAwayVIPAccess();

        Assert.Equal(0, PlayerPrefs.GetInt("VIP"));
        Assert.All(new[] { 0, 1, 2 }, i => Assert.Equal(0, PlayerPrefs.GetInt("VIPCar" + i)));
        Assert.Equal("NormalCar", PlayerPrefs.GetString("CarType"));
        Assert.Equal(0, PlayerPrefs.GetInt("CarId"));
        Assert.Same(Car.GetComponent<CarChanger>().NormalCars[0], Car.GetComponent<SpriteRenderer>().sprite);
    }
}
