/*
 * Runs the in-game HUD for one run. ActivateGameCanvas resets the linked panels, shuffles the
 * pick-up strings and emoji ids in place, and fills the city banner, level labels and next-city
 * milestone from cityInfoIndex and the saved "CurrentLevel". HideCityPanel then fades the banner
 * out and starts the progress bar. During play, touch input reaches the car only while
 * permitTouching is true, and pausing the application clears it. Cash pickups go both to the run
 * total and to the persisted "Cash" pref, and the pick-up panel pops in and hides itself after
 * each passenger.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using Ad;

public class GameCanvasControl : MonoBehaviour
{
    /// <summary>
    /// ActivateGameCanvas casts cityInfoIndex to this enum, so member order lines up with the
    /// indices of the per-city arrays below, which are also sized 10.
    /// </summary>
    public enum CityName
    {
        NewYorkCity,
        London,
        Egypt,
        Italy,
        Paris,
        Sydney,
        Moscow,
        India,
        SanFrancisco,
        Brazil,
    }


    /// <summary>
    /// Assigned in Awake, so it is only usable by other scripts after this object has awoken.
    /// </summary>
    public static GameCanvasControl Instance;

    
    public TargetWalker Car;//赛车GameManager

    public GameObject PickUpPanel;

    public Image PikUpManImage;
    public string[] InspirationTexts = new string[] { "谢谢", "优秀", "好车", "5星", "教授的", "值得的" };
    public Text PickUpText;

    

    /// <summary>
    /// Both arrays are indexed by Car.menPicked in showPickUpPanel. Index 0 is never shown because
    /// a count of 0 returns early. pickUpStrings is reshuffled in place on every activation, so a
    /// given sprite slot gets a different text each run.
    /// </summary>
    public Sprite[] PickUpManSprite = new Sprite[5];
    public string[] pickUpStrings = new string[5];

    public Text currentLevelText, nexLevelText;

    /// <summary>
    /// Shuffled in place on each ActivateGameCanvas, so the order carries over from one run into
    /// the next shuffle.
    /// </summary>
    public int[] inspireEmoji = new int[] { 0, 2, 3, 4, 7, 12, 14 };

    


    //---------------------------------------------------
    //GameFinsishPanel***********
    public bool SpwanDitermine;

    
    
    public Image CityNameImage;//的城市名
    public Text CityNameText;//英文名
    public Text CurrentLevelText; //关卡
    public Text CompletionText;//下一个城市

    /// <summary>
    /// Indexed by cityInfoIndex, like cityName and cityNameBGColor, so each needs an entry at that
    /// index.
    /// </summary>
    public Sprite[] cityNameSprites = new Sprite[10];
   
    public Color[] cityNameColor = new Color[10];
    //------------------------------------------------



    

    



    

    
    public bool permitTouching; 


    //------------------------------------------------
    public GameOverPanelControl GOPC;//游戏结束面板

    public ProgresBarControl PBC;//进度条  

    public TMPro.TextMeshProUGUI CashAmountText;
   
    public GameObject Garage;//修理场

    public SettingsPanelControl SPC;
    public VIPPanelControl VIPC;
 
    
    //------------------------

    //-----------
    public CityName City;//标志性的区域
    public int cityInfoIndex;

    public string[] cityName = new string[10];
    public string[] lastLocation = new string[10];

    public Text CityNameTextUI;
    public Color[] cityNameBGColor = new Color[10];
    public Image cityNameBG;

    public Image OverlayImage;

    
    /// <summary>
    /// Increased only by updateCashAmount here; ActivateGameCanvas does not reset it.
    /// </summary>
    public int CashCollectedInThisRun = 0;

    
    public GameObject StartText;

    public RectTransform TopPanel;
    /// <summary>
    /// Guards the one-time layout shift in OnEnable, whose offsets are relative and would stack on
    /// every re-enable.
    /// </summary>
    bool longDeviceSet = false;



    public void OnGarageButtonpressed()
    {
        AudioManager.Instance.playSFX("Button", 0.5f);
        Garage.SetActive(true);
    }

    /// <summary>
    /// A missing "Cash" key reads as 0. Example: saved 120, cash 30 stores 150 and the label shows
    /// "150". A negative amount lowers both totals.
    /// </summary>
    public void updateCashAmount(int cash)
    {
        CashCollectedInThisRun += cash;

        PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + cash);
        CashAmountText.text = "" + PlayerPrefs.GetInt("Cash");
    }
    
    /// <summary>
    /// Prepares the canvas for a new run. Panels get the car and this canvas before they are used,
    /// and the shuffles run before any pick-up panel can read pickUpStrings.
    /// </summary>
    public void ActivateGameCanvas()
    {
        if (DeviceSupport.Instance.GamesPlayed == 4 && PlayerPrefs.GetInt("VIP") == 0 && Application.internetReachability != NetworkReachability.NotReachable )
        {
            Debug.Log("弹窗VIP");

            


        }
        GOPC.ResetPanel();
        GOPC.GCC = this;
        GOPC.Car = Car;

        PBC.Car = Car;
        VIPC.ResetPanel();

        ReshuffleInspireEmoji(inspireEmoji);
        ReshuffleInspireText(pickUpStrings);

        City = (CityName)cityInfoIndex;

        cityNameBG.color = cityNameBGColor[cityInfoIndex];

        // The font size is only lowered here, never set back for a shorter name.
        if (cityName[cityInfoIndex].Length > 8)
        {
            CityNameTextUI.fontSize = 50;

        }

        CityNameTextUI.text = cityName[cityInfoIndex];


        OverlayImage.gameObject.SetActive(true);

        // The overlay starts visible and fades to transparent over 0.25 s to reveal the scene. It
        // is then deactivated so it stops covering the UI.
        OverlayImage.DOFade(0, 0.25f).OnComplete(() => {
            OverlayImage.gameObject.SetActive(false);
        });

        permitTouching = true;
        currentLevelText.text = PlayerPrefs.GetInt("CurrentLevel").ToString();
        // GetInt gives 0 for an unset level, so a fresh save shows 0 and 1.
        nexLevelText.text = (PlayerPrefs.GetInt("CurrentLevel")+1).ToString();


        //
        CityNameImage.sprite = cityNameSprites[cityInfoIndex];//城市名

        CityNameText.text = cityName[cityInfoIndex].ToUpper();

        CurrentLevelText.text = "关卡 "+PlayerPrefs.GetInt("CurrentLevel").ToString();


        if (cityName[cityInfoIndex].Length>8)
        {
            CityNameText.fontSize = 75;

        }


        CurrentLevelText.color = cityNameColor[cityInfoIndex];
        CityNameText.color = cityNameColor[cityInfoIndex];

        setCompletionText();

        // The positions are absolute here, unlike OnEnable, so repeated activations leave the same
        // layout.
        if (DeviceSupport.Instance.longDevice)
        {
            CityNameImage.transform.localScale = 0.8f * Vector3.one;
            
            RectTransform rectTransform = PickUpPanel.GetComponent<RectTransform>();
            rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, 692);

        }


    }
    
    private void OnEnable()
    {
        // The offsets of -50 on TopPanel and +5 on its first child are relative to the current
        // position, so longDeviceSet makes sure they are applied only once.
        if (DeviceSupport.Instance.longDevice && !longDeviceSet)
        {
            longDeviceSet = true;
            TopPanel.anchoredPosition = new Vector2(TopPanel.anchoredPosition.x, TopPanel.anchoredPosition.y - 50f);
            TopPanel.transform.GetChild(0).localScale = 0.8f * Vector3.one;
            RectTransform rectTransform = TopPanel.transform.GetChild(0).GetComponent<RectTransform>();
            rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x + 5f, rectTransform.anchoredPosition.y);
        }

        HomePanelControl.Instance.EnableHomePanel();
    }

    /// <summary>
    /// Levels 1–5 point to 6, 6–12 to 13 and 13–20 to 21. Any other level uses the next multiple of
    /// ten plus one, with integer division truncating toward zero. For example, level 27 gives
    /// (26/10+1)*10+1 = 31, level 31 gives 41, and level 0 gives (-1/10 = 0) → 11.
    /// </summary>
    public void setCompletionText()
    {
        int currentLevel = PlayerPrefs.GetInt("CurrentLevel");
        if (currentLevel>=1 && currentLevel<=5)
        {
            CompletionText.text = "下一个城市 6";
        }
        else if (currentLevel >= 6 && currentLevel <= 12)
        {
            CompletionText.text = "下一个城市 13";
        }
        else if (currentLevel >= 13 && currentLevel <= 20)
        {
            CompletionText.text = "下一个城市 21";
        }
        else
        {
            
            int nextCityLevel = (((currentLevel - 1) / 10) + 1) * 10 + 1;
            CompletionText.text = "下一个城市 " + nextCityLevel;
        }


    }



    private void Awake()
    {
        Instance = this;
    }


    /// <summary>
    /// Starts play. It records the time, hides the home panel and settings button, and fades the
    /// start text in. After a 0.25 s delay it fades the banner parts out; only CityNameImage is
    /// deactivated afterwards. The progress bar fades in over the same 0.25 s and begins its
    /// activity when that fade completes.
    /// </summary>
    public void HideCityPanel()
    {
        TimerManager.Instance.recordTime();
        //---
        HomePanelControl.Instance.DiableHomePanel();
        StartText.GetComponent<SpriteRenderer>().DOFade(1, 0.25f);
        SPC.DisableSettingButton();
        float delay = 0.25f;

        CityNameImage.DOFade(0, 0.25f).SetDelay(delay).OnComplete(()=> {
            CityNameImage.gameObject.SetActive(false);
        });

        CityNameText.DOFade(0, 0.25f).SetDelay(delay);
        CurrentLevelText.DOFade(0, 0.25f).SetDelay(delay);
        CompletionText.DOFade(0, 0.25f).SetDelay(delay);
        PBC.GetComponent<Image>().DOFade(1, delay).OnComplete(() => { PBC.StartProgressBarActivity(); });

    }



    

    public void showPickUpPanel(float delay)
    {

        // Skips the panel when no passenger has been picked yet or the count has reached the list
        // size. This also keeps the index inside the list's range.
        if (Car.menPicked >= Car.MenToPickUpList.Count || Car.menPicked == 0){
            return;
        }


        PikUpManImage.sprite = PickUpManSprite[Car.menPicked];

        string pickString = pickUpStrings[Car.menPicked];

        // Strings longer than 18 characters get the smaller font so they fit.
        if (pickString.Length>18)
        {
            PickUpText.fontSize = 60;
        }
        else
        {
            PickUpText.fontSize = 70;
        }
        PickUpText.text = pickString;



        float scale = 0.9f;
        if (DeviceSupport.Instance.longDevice)
        {
            scale = 0.8f;
        }
        // The first tween holds the panel at scale 0 for `delay` seconds and then plays the sound.
        // The second tween starts after the same delay and pops the panel to 0.9, or 0.8 on long
        // devices. It is tagged so HidePickUpPanel can kill it, and once finished it schedules a
        // hide one second later.
        PickUpPanel.transform.DOScale(0, delay).OnComplete(() => {
            AudioManager.Instance.playSFX("PickUpPanel", 0.5f);
        });
        PickUpPanel.transform.DOScale(scale, 0.5f).SetEase(Ease.OutBack).SetDelay(delay).SetId("CallForRideAnimation").OnComplete(() => { HidePickUpPanel(1f); });
        PickUpPanel.SetActive(true);

        if (SettingsPanelControl.Instance.VibrationOn)
        {
        }
    }

    public void HidePickUpPanel(float delay)
    {
        // Kills the tagged pop-in without completing it, so its OnComplete, which calls this
        // method, does not fire again. The shrink then runs after `delay`.
        DOTween.Kill("CallForRideAnimation", false);

        PickUpPanel.transform.DOScale(0, 0.5f).SetEase(Ease.InBack).SetDelay(delay);
    }
    public void CarDieOrFinishActivity()
    {
        //---GameOverPanel
        GOPC.gameObject.SetActive(true);
    }

    public void TouchDetected()
    {
        // While touching is not permitted, input is ignored and the car's flag keeps its last
        // value.
        if (permitTouching)
        {
            Car.TouchDetected = true;
        }
    }

    public void NotTouching()
    {
        if (permitTouching)
        {
            Car.TouchDetected = false;
        }

    }


    private void OnApplicationPause(bool pauseStatus)
    {
        // Pausing clears both the permission and the car's flag, so a touch held when the app was
        // suspended is not still registered on resume. Resuming only restores the permission.
        if (pauseStatus)
        {
            permitTouching = false;
            Car.TouchDetected = false;
        }
        else
        {
            permitTouching = true;
        }
    }





    //-------------------------------------------

    void ReshuffleSprites(Sprite[] sprites)
    {
        for (int i = 0; i < sprites.Length; i++)
        {
            Sprite temp = sprites[i];
            int randomIndex = Random.Range(i, sprites.Length);
            sprites[i] = sprites[randomIndex];
            sprites[randomIndex] = temp;
        }
    }
    void ReshuffleInspireText(string[] texts)
    {
        // In-place Fisher–Yates shuffle. Unity's integer Random.Range excludes its max, so slot i
        // swaps with a random slot from i to Length-1, which may be itself. For example, with 6
        // strings, i=0 picks from 0–5.
        for (int i = 0; i < texts.Length; i++)
        {
            string temp = texts[i];
            int randomIndex = Random.Range(i, texts.Length);
            texts[i] = texts[randomIndex];
            texts[randomIndex] = temp;
        }
    }

    void ReshuffleInspireEmoji(int[] emoji)
    {
        // The same in-place shuffle as ReshuffleInspireText, applied to the emoji id array.
        for (int i = 0; i < emoji.Length; i++)
        {
            int temp = emoji[i];
            int randomIndex = Random.Range(i, emoji.Length);
            emoji[i] = emoji[randomIndex];
            emoji[randomIndex] = temp;
        }
    }


}
