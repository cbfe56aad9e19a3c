/*
 * Checks how a level starts and how the canvas behaves during a run after a scene load. This
 * covers prefab wiring, city and level labels derived from the level number, the tap-to-start
 * fade, touch gating, cash and the pick-up panel. The last tests build bare objects for small
 * helpers (the splash canvas, the DeviceSupport singleton, SpriteChanger and SpriteDisabler) and
 * drive their messages directly. Where layout depends on the screen, Screen.height is set before
 * Load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : SceneTest
{
    [Fact]
    public void StartLevel_FirstRun_WiresPrefabsAndShowsLevelOne()
    {
        Load();

        // Spawned objects keep their prefab names, and each one that holds a car reference is
        // expected to point at the same car instance.
        Assert.Equal(new[] { "Car", "Level Generator", "Roads", "Man Spawner", "Last Destination", "Location Generator" },
            new[] { Car.name, GM.LG.name, GM.RG.name, GM.MS.name, GM.LDC.name, GM.LoGe.name });
        Assert.Same(GM.RG, GM.LG.GR);
        Assert.Same(Car, GM.RG.Car);
        Assert.Same(Car, GCC.Car);
        Assert.Same(GM.RG.transform, Car.Roads);
        Assert.Same(Car, GM.MS.Car);
        Assert.Same(Car, GM.MC.Car);
        // On a first run, normal car 0 is granted and selected, ads are opened, the home panel is
        // shown, and level 1 shows the first city with the next city at 6.
        Assert.Equal(1, PlayerPrefs.GetInt("NormalCar0"));
        Assert.Equal("NormalCar", PlayerPrefs.GetString("CarType"));
        Assert.True(Ad.AdsSystem.GetInstance().IsOpen);
        Assert.True(HomePanelControl.Instance.gameObject.activeSelf);
        Assert.False(GCC.OverlayImage.gameObject.activeSelf);
        Assert.Equal("NEW YORK CITY", GCC.CityNameText.text);
        Assert.Equal(GCC.cityNameColor[0], GCC.CityNameText.color);
        Assert.Equal(GCC.cityNameBGColor[0], GCC.cityNameBG.color);
        Assert.Same(GCC.cityNameSprites[0], GCC.CityNameImage.sprite);
        Assert.Equal("关卡 1", GCC.CurrentLevelText.text);
        Assert.Equal("1", GCC.currentLevelText.text);
        Assert.Equal("2", GCC.nexLevelText.text);
        Assert.Equal("下一个城市 6", GCC.CompletionText.text);
        Assert.Equal(1f, GCC.CityNameImage.transform.localScale.x);
    }

    [Fact]
    public void StartLevel_LongScreen_ScalesCityImageAndRaisesPickUpPanel()
    {
        // Set before Load because the layout is checked straight after loading. A height of 2160
        // shrinks the city image to 0.8 and moves the pick-up panel up to 692.
        Screen.height = 2160;
        Load();

        Assert.Equal(0.8f, GCC.CityNameImage.transform.localScale.x, 3);
        Assert.Equal(692f, GCC.PickUpPanel.GetComponent<RectTransform>().anchoredPosition.y);
    }

    /// <summary>
    /// Each row gives a level, its expected city index and the level where the next city begins.
    /// For example, 21 gives city 3 with the next city at 31, and 35 gives city 4 with the next at
    /// 41. Level 95 returns to city 0 with the next city at 101, so the cities repeat.
    /// </summary>
    [Theory]
    [InlineData(1, 0, 6)]
    [InlineData(6, 1, 13)]
    [InlineData(13, 2, 21)]
    [InlineData(21, 3, 31)]
    [InlineData(35, 4, 41)]
    [InlineData(95, 0, 101)]
    public void CityByLevel(int level, int city, int nextCity)
    {
        Load(level);

        Assert.Equal(city, GCC.cityInfoIndex);
        Assert.Equal(TaxiScene.Cities[city].ToUpper(), GCC.CityNameText.text);
        Assert.Equal("关卡 " + level, GCC.CurrentLevelText.text);
        Assert.Equal("下一个城市 " + nextCity, GCC.CompletionText.text);
    }

    [Fact]
    public void TapToStart_HidesHomeAndStartsProgressBarAfterItsFade()
    {
        Load();
        Car.MenToPickUpList.AddRange(new[] { new GameObject("Man0"), new GameObject("Man1") });
        Car.MenDropped = 1;
        // Captured before the tap because the run start time is expected to equal the time of the
        // tap.
        float tapTime = Time.time;

        GCC.HideCityPanel();
        Run(0.1f);

        Assert.Equal(tapTime, TimerManager.Instance.RunStartTime);
        Assert.False(HomePanelControl.Instance.gameObject.activeSelf);
        Assert.False(GCC.SPC.SettingButton.activeSelf);
        // Two men to pick up and one dropped are set up beforehand. The fill is 1 at 0.1 seconds
        // and 0.5 by 0.6 seconds, when the start text is fully shown and the city name is faded
        // and hidden.
        Assert.Equal(1f, GCC.PBC.FillImage.fillAmount);
        Run(0.5f);
        Assert.Equal(0.5f, GCC.PBC.FillImage.fillAmount);
        Assert.Equal(1f, GCC.StartText.GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(0f, GCC.CityNameText.color.a);
        Assert.False(GCC.CityNameImage.gameObject.activeSelf);
    }

    [Fact]
    public void Touch_FollowsFingerOnlyWhilePermitted()
    {
        Load();

        // The car's touch flag follows TouchDetected and NotTouching. Pausing clears it and blocks
        // new touches until the game is resumed.
        GCC.TouchDetected();
        Assert.True(Car.TouchDetected);
        GCC.NotTouching();
        Assert.False(Car.TouchDetected);
        GCC.TouchDetected();
        GCC.gameObject.SendMessage("OnApplicationPause", true);
        Assert.False(Car.TouchDetected);
        GCC.TouchDetected();
        Assert.False(Car.TouchDetected);
        GCC.gameObject.SendMessage("OnApplicationPause", false);
        GCC.TouchDetected();
        Assert.True(Car.TouchDetected);
    }

    [Fact]
    public void Cash_AddsToRunAndTotal()
    {
        Load();
        PlayerPrefs.SetInt("Cash", 100);

        GCC.updateCashAmount(25);

        Assert.Equal(25, GCC.CashCollectedInThisRun);
        Assert.Equal(125, PlayerPrefs.GetInt("Cash"));
        Assert.Equal("125", GCC.CashAmountText.text);
    }

    [Fact]
    public void PickUpPanel_ShowsPickedManThenHides()
    {
        Load();
        Car.MenToPickUpList.AddRange(new[] { new GameObject("Man0"), new GameObject("Man1"), new GameObject("Man2") });
        GCC.showPickUpPanel(0.2f);
        Car.menPicked = 3;
        // With menPicked equal to the three men in the list, the panel stays hidden.
        GCC.showPickUpPanel(0.2f);
        Assert.False(GCC.PickUpPanel.activeSelf);

        Car.menPicked = 1;
        // menPicked 1 selects sprite 1 and string 1. The 19-character string expects font size 60
        // and the 3-character one 70, so longer text gets the smaller size.
        GCC.pickUpStrings[1] = new string('路', 19);
        GCC.pickUpStrings[2] = "去机场";
        GCC.showPickUpPanel(0.2f);

        Assert.True(GCC.PickUpPanel.activeSelf);
        Assert.Same(GCC.PickUpManSprite[1], GCC.PikUpManImage.sprite);
        Assert.Equal(60, GCC.PickUpText.fontSize);
        // The panel is at 0.9 scale by 0.8 seconds and back to 0 by 2.3 seconds.
        Run(0.8f);
        Assert.Equal(0.9f, GCC.PickUpPanel.transform.localScale.x, 3);
        Run(1.5f);
        Assert.Equal(0f, GCC.PickUpPanel.transform.localScale.x, 3);
        Car.menPicked = 2;
        GCC.showPickUpPanel(0.2f);
        Assert.Equal("去机场", GCC.PickUpText.text);
        Assert.Equal(70, GCC.PickUpText.fontSize);
    }

    [Fact]
    public void Splash_HidesItselfOnAwake()
    {
        Load();

        // Adding the component is enough: its Awake deactivates the object at once.
        GameObject splash = new GameObject("CanvasSplash");
        splash.AddComponent<CanvasSplash>();

        Assert.False(splash.activeSelf);
    }

    [Fact]
    public void Singleton_MadeOnDemandKeptOverLoadsSecondDestroyed()
    {
        // The instance is created on demand on an object named Controller before any scene exists,
        // and survives two loads. A second DeviceSupport added later is destroyed, so Unity's bool
        // conversion reports it false, and Instance stays the first.
        DeviceSupport first = DeviceSupport.Instance;
        Assert.Equal("Controller", first.name);
        Load();
        SceneManager.LoadScene(0);

        Assert.Same(first, DeviceSupport.Instance);
        Assert.True(first);
        DeviceSupport second = new GameObject("Second").AddComponent<DeviceSupport>();
        Assert.False(second);
        Assert.Same(first, DeviceSupport.Instance);
    }

    [Fact]
    public void SpriteChanger_ShowsItsSprite()
    {
        GameObject sign = new GameObject("Sign");
        SpriteRenderer renderer = sign.AddComponent<SpriteRenderer>();
        SpriteChanger changer = sign.AddComponent<SpriteChanger>();
        changer.sprite = new Sprite();

        changer.ChangeSprite();

        Assert.Same(changer.sprite, renderer.sprite);
    }

    [Fact]
    public void SpriteDisabler_HidesAndMovesToAndFro()
    {
        Load();
        GameObject sign = new GameObject("Sign");
        sign.transform.localPosition = new Vector3(1, 0, 0);
        SpriteRenderer renderer = sign.AddComponent<SpriteRenderer>();
        // Starting at x = 1 with horizontal bobbing on, the renderer is disabled. The sign is at
        // 1.3 after 0.5 seconds and back at 1 after 1 second.
        sign.AddComponent<SpriteDisabler>().UpdownAnimationX = true;

        Run(0.5f);
        Assert.False(renderer.enabled);
        Assert.Equal(1.3f, sign.transform.localPosition.x, 2);
        Run(0.5f);
        Assert.Equal(1f, sign.transform.localPosition.x, 2);
    }

    [Fact]
    public void SpriteDisabler_FadesAndGrowsWhenTheCarPasses()
    {
        Load();
        GameObject sign = new GameObject("Sign");
        SpriteRenderer renderer = sign.AddComponent<SpriteRenderer>();
        sign.AddComponent<SpriteDisabler>().disableOnColllide = true;
        Run(0.1f);

        // A collider that is not the car's leaves alpha at 1. The car's collider fades the sign to
        // 0 and grows it to 1.6 within 0.6 seconds, with the renderer still enabled.
        sign.SendMessage("OnTriggerEnter2D", new GameObject("Other").AddComponent<BoxCollider2D>());
        Run(0.6f);
        Assert.Equal(1f, renderer.color.a);
        sign.SendMessage("OnTriggerEnter2D", Car.GetComponent<BoxCollider2D>());
        Run(0.6f);

        Assert.True(renderer.enabled);
        Assert.Equal(0f, renderer.color.a);
        Assert.Equal(1.6f, sign.transform.localScale.x, 3);
    }
}
