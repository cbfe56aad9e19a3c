using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The game's scene as Unity's scene file would hold it: objects, components, fields and prefabs.
// Sprites and sounds are blank placeholders.
public static class TaxiScene
{
    public static readonly string[] Cities = { "New York City", "London", "Egypt", "Italy", "Paris", "Sydney", "Moscow", "India", "San Francisco", "Brazil" };

    public static void Build()
    {
        GameObject prefabs = Make("Prefabs", null, false);
        TargetWalker car = Make<TargetWalker>("Car", prefabs);
        car.gameObject.tag = "Car";
        car.gameObject.AddComponent<SpriteRenderer>();
        car.gameObject.AddComponent<BoxCollider2D>();
        CarChanger changer = car.gameObject.AddComponent<CarChanger>();
        changer.NormalCars = Sprites("NormalCar", 6);
        changer.VideoCars = Sprites("VideoCar", 3);
        changer.VIPCars = Sprites("VIPCar", 3);
        car.CarSmoke = Make<ParticleSystem>("CarSmoke", car.gameObject);
        ParticleSystem moneyParticle = Make<ParticleSystem>("MoneyParticle", prefabs);
        moneyParticle.gameObject.AddComponent<Renderer>();
        TextMeshPro moneyText = Make<TextMeshPro>("MoneyText", prefabs);

        GameManager gm = Make<GameManager>("GameManager");
        gm.Car = car;
        gm.LG = Make<LevelGenerator>("Level Generator", prefabs);
        gm.RG = Make<GenerateRoad>("Roads", prefabs);
        gm.MS = Make<ManSpawner>("Man Spawner", prefabs);
        gm.LDC = Make<LastDestinationControl>("Last Destination", prefabs);
        gm.LoGe = Make<LocationGenerator>("Location Generator", prefabs);
        gm.MC = Make<Cam>("Main Camera");
        gm.AM = Make<AudioManager>("AudioManager");
        gm.AM.Clips = new[] { "Button", "CarUnlock", "PickUpPanel", "RewardedButton" }.Select(n => new AudioClip { name = n }).ToArray();
        gm.AM.SFXSource = gm.AM.gameObject.AddComponent<AudioSource>();
        gm.AM.BGMusic = Make<AudioSource>("BGMusic", gm.AM.gameObject);

        GameCanvasControl gcc = Make<GameCanvasControl>("GameCanvas");
        GameObject canvas = gcc.gameObject;
        gm.GCC = gcc;
        gcc.cityName = (string[])Cities.Clone();
        gcc.cityNameSprites = Sprites("City", 10);
        gcc.cityNameColor = Enumerable.Range(0, 10).Select(i => new Color(i / 10f, 0.5f, 1 - i / 10f)).ToArray();
        gcc.cityNameBGColor = Enumerable.Range(0, 10).Select(i => new Color(1 - i / 10f, 0.8f, i / 10f)).ToArray();
        gcc.PickUpManSprite = Sprites("Man", 5);
        gcc.pickUpStrings = new[] { "去机场，谢谢", "请送我回家", "我要去市中心的火车站，麻烦开快一点", "去最近的医院", "送我去公园" };
        gcc.PickUpPanel = Make("PickUpPanel", canvas, false);
        gcc.PikUpManImage = Make<Image>("ManImage", gcc.PickUpPanel);
        gcc.PickUpText = Make<Text>("PickUpText", gcc.PickUpPanel);
        gcc.currentLevelText = Make<Text>("CurrentLevel", canvas);
        gcc.nexLevelText = Make<Text>("NextLevel", canvas);
        gcc.CityNameImage = Make<Image>("CityNameImage", canvas);
        gcc.CityNameText = Make<Text>("CityNameText", canvas);
        gcc.CurrentLevelText = Make<Text>("LevelText", canvas);
        gcc.CompletionText = Make<Text>("CompletionText", canvas);
        gcc.CityNameTextUI = Make<Text>("CityName", canvas);
        gcc.cityNameBG = Make<Image>("CityNameBG", canvas);
        gcc.OverlayImage = Make<Image>("Overlay", canvas);
        gcc.StartText = Make("StartText", canvas);
        gcc.StartText.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        gcc.TopPanel = (RectTransform)Make("TopPanel", canvas).transform;
        gcc.CashAmountText = Make<TextMeshProUGUI>("CashAmount", gcc.TopPanel.gameObject);
        gcc.PBC = Make<ProgresBarControl>("ProgressBar", canvas);
        gcc.PBC.gameObject.AddComponent<Image>().color = new Color(1, 1, 1, 0);
        gcc.PBC.FillImage = Make<Image>("Fill", gcc.PBC.gameObject);
        gcc.SPC = Make<SettingsPanelControl>("SettingsPanel", canvas);
        gcc.SPC.SettingButton = Make("SettingButton", gcc.SPC.gameObject);
        gcc.VIPC = Make<VIPPanelControl>("VIPPanel", canvas);
        HomePanelControl home = Make<HomePanelControl>("HomePanel", canvas);
        home.VIPButton = Make("VIPButton", home.gameObject);
        gm.VIPActivatePanel = Make("VIPActivatePanel", canvas, false);
        gm.VIPGiftPanel = Make("VIPGiftPanel", canvas, false);

        GameObject panel = Make("GameOverPanel", canvas, false);
        panel.AddComponent<Image>();
        GameOverPanelControl gopc = panel.AddComponent<GameOverPanelControl>();
        gcc.GOPC = gopc;
        gopc.GameManager = gm;
        gopc.SecondChancePanel = Make("SecondChancePanel", panel);
        gopc.NoThanksButton = Button("NoThanksButton", panel).gameObject;
        gopc.LevelCompleteButton = Button("LevelCompleteButton", panel).gameObject;
        gopc.FillCircle = Make<Image>("FillCircle", gopc.SecondChancePanel);
        gopc.CompleteLevelText = Make<Text>("CompleteLevelText", panel);
        gopc.CashTextPanel = Make("CashTextPanel", panel);
        gopc.CashEarnedText = Make<Text>("CashEarnedText", gopc.CashTextPanel);
        gopc.CashEarnedText.gameObject.AddComponent<CashAnimation>();
        gopc.RestartCollectedText = Make<Text>("RestartCollectedText", gopc.CashTextPanel);
        gopc.RestratEarnedText = Make<Text>("RestartEarnedText", gopc.CashTextPanel);
        gopc.TipsEarnedPanel = Make<Image>("TipsEarnedPanel", panel, false);
        gopc.DoubleEarningButton = Button("DoubleEarningButton", panel).gameObject.AddComponent<Image>();
        Make<Image>("Icon", gopc.DoubleEarningButton.gameObject);
        gopc.MoneyParticle = moneyParticle;
        gopc.MoneyText = moneyText;
        gopc.ASContinue = panel.AddComponent<AudioSource>();

        GarageControl garage = Make<GarageControl>("Garage", canvas, false);
        gm.GaC = garage;
        gcc.Garage = garage.gameObject;
        garage.SR = Make<ScrollRect>("Scroll", garage.gameObject);
        garage.SubPanels = new Image[4];
        for (int p = 0; p < 4; p++)
        {
            Image subPanel = Make<Image>("SubPanel" + p, garage.SR.gameObject);
            SubGarageControl sub = subPanel.gameObject.AddComponent<SubGarageControl>();
            sub.Normal = p < 2;
            sub.Video = p == 2;
            sub.IndexMin = p == 1 ? 3 : 0;
            sub.IndexMax = sub.IndexMin + 3;
            sub.CarButtons = new CarButtonControl[3];
            for (int i = 0; i < 3; i++)
            {
                sub.CarButtons[i] = Make<CarButtonControl>("CarButton" + i, subPanel.gameObject);
                sub.CarButtons[i].CarId = sub.IndexMin + i;
                sub.CarButtons[i].LockImage = Make<Image>("Lock", sub.CarButtons[i].gameObject);
            }
            garage.SubPanels[p] = subPanel;
        }
        garage.ScrollIndicators = Make("ScrollIndicators", garage.gameObject);
        for (int i = 0; i < 3; i++)
        {
            Make<Image>("Indicator" + i, garage.ScrollIndicators);
        }
        garage.scrollOnColor = Color.white;
        garage.scrollOffColor = new Color(0.5f, 0.5f, 0.5f);
        garage.UnlockTypePanel = Make<Image>("UnlockTypePanel", garage.gameObject);
        garage.UnlockTypeText = Make<Text>("UnlockTypeText", garage.UnlockTypePanel.gameObject);
        garage.UnlockTypeText.text = "金币解锁";
        garage.RandomUnLockButton = Make<Button>("RandomUnlockButton", garage.gameObject);
        garage.RandomUnLockButton.gameObject.AddComponent<RandomUnlockButtonControl>();
        garage.CashRewardedButton = Make<Button>("CashRewardedButton", garage.gameObject);
        garage.CashRewardedButton.gameObject.AddComponent<RewardedVideoButtonControl>();
        garage.SCPC = Make<SelectedCarPanelControl>("SelectedCarPanel", garage.gameObject);
        garage.TopPanel = (RectTransform)Make("TopPanel", garage.gameObject).transform;
        garage.MoneyParticle = moneyParticle;
        garage.MoneyText = moneyText;
        garage.VIPPanel = Make("VIPCarsPanel", garage.gameObject);
        garage.BackButton = Make<Button>("BackButton", garage.gameObject);
        garage.AdUnlock = Make<AdUnlock>("AdUnlock", garage.gameObject);
        garage.Rate = Make<RateControl>("Rate", garage.gameObject);

        Make<CanvasSplash>("CanvasSplash");
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent?.transform;
        go.SetActive(active);
        return go;
    }

    static T Make<T>(string name, GameObject parent = null, bool active = true) where T : Component
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    // A button with its label as child 0, named "Text".
    static Button Button(string name, GameObject parent)
    {
        Button button = Make<Button>(name, parent);
        Make<Text>("Text", button.gameObject);
        return button;
    }

    static Sprite[] Sprites(string name, int count)
    {
        return Enumerable.Range(0, count).Select(i => new Sprite { name = name + i }).ToArray();
    }
}
