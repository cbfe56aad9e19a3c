/*
 * Runs the end-of-run panel in a Unity scene using DOTween for its animations. On enable it waits
 * a short delay and then chooses between two paths: a timed offer to revive by watching a rewarded
 * video, or the level-complete/restart view. Update counts down the revive offer and refreshes the
 * double-earnings button every frame. When the countdown ends or the player declines, the code
 * falls through to the same completion view. The completion button reloads the active scene, and
 * disabling the panel resets its visuals.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class GameOverPanelControl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so whichever instance awoke last is the one reached through this field.
    /// </summary>
    public static GameOverPanelControl Instance;

    public GameCanvasControl GCC;

    public TargetWalker Car;
    public GameObject SecondChancePanel;
    public GameObject NoThanksButton;
    public GameObject LevelCompleteButton;

    public Image FillCircle;
    /// <summary>
    /// Seconds elapsed on the revive countdown; Update raises it only while activateTimer is true.
    /// </summary>
    public float SeceondChanceCounter;
    private float SecondChanceMaxTime = 5.0f;
    private bool activateTimer = false;
    /// <summary>
    /// Set the first time the revive offer is shown; ResetPanel does not clear it, so the offer
    /// appears at most once until the scene reloads.
    /// </summary>
    private bool secondChanceTaken = false;

    public Text CompleteLevelText;
    public Text CashEarnedText;
    public Image TipsEarnedPanel;
    public Image DoubleEarningButton;

    private bool isRewardedVideoAvailable = false;

    public ParticleSystem MoneyParticle;
    public TextMeshPro MoneyText;

    public GameObject CashTextPanel;

    public GameManager GameManager;

    public Text RestartCollectedText;
    public Text RestratEarnedText;

    /// <summary>
    /// Once true, Update keeps the double-earnings button disabled for the rest of this panel's
    /// life.
    /// </summary>
    private bool Money2XCollected = false;

    public AudioSource ASContinue;

    void Awake()
    {
        Instance = this;
    }
    void OnEnable()
    {
        // Fill runs from 1 when the counter is 0 down to 0 at 5 seconds; for example, 2.5 seconds
        // elapsed gives (5 - 2.5) / 5 = 0.5.
        FillCircle.fillAmount = (SecondChanceMaxTime - SeceondChanceCounter) / SecondChanceMaxTime;

        float time = 1.25f;
        // A completed level waits 1.6 seconds before the panel shows, and a failed run waits 1.25
        // seconds.
        if (Car.LevelComplete)
        {
            time = 1.6f;
        }

        // A zero-length fade with a delay acts as a timer, so the branch below runs only after the
        // chosen delay.
        GetComponent<Image>().DOFade(0f, 0f).SetDelay(time).OnComplete(() =>
        {
            // Offers a revive only on a failed run where MenDropped is above zero, the offer has
            // not been used, and the ad system reports a video ready; otherwise it goes straight
            // to the completion view.
            if (Car.MenDropped > 0 && secondChanceTaken == false && Ad.AdsSystem.GetInstance().IsVideoFlag == true && Car.LevelComplete == false)
            {
                if (GCC.CashCollectedInThisRun > 0)
                {
                    RestartCollectedText.text = "$" + GCC.CashCollectedInThisRun.ToString();
                    RestartCollectedText.DOFade(1f, 0.25f);
                    RestratEarnedText.DOFade(1f, 0.25f);
                }

                GetComponent<Image>().DOFade(0.75f, 0.0f);
                // The countdown starts only after the pop-in finishes, and the decline button
                // appears half a second later under ids that other methods kill.
                SecondChancePanel.transform.DOScale(0.9f, 0.25f).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    activateTimer = true;
                    NoThanksButton.transform.GetChild(0).GetComponent<Text>().DOFade(1f, 0.5f).SetDelay(.5f).SetId("NoThanksButtonFade");
                    NoThanksButton.transform.DOScale(1f, 0.0f).SetDelay(.5f).SetId("NoThanksButtonBig");
                });
                secondChanceTaken = true;
                CashTextPanel.SetActive(true);
            }
            else
            {
                showInterestitial();
            }
           
        }); 
    }

    public void OpenLevelCompleteButton()
    {
        // Requests the interstitial first, on both the completed and the failed path.
        Ad.AdsSystem.GetInstance().ShowInter(0);
        GetComponent<Image>().DOFade(0.75f, 0.0f).OnComplete(() =>
        {
            CashTextPanel.SetActive(true);
        });

        // Stops the delayed decline-button tweens so they cannot pop that button back in after
        // this view has replaced the revive offer.
        DOTween.Kill("NoThanksButtonFade", false);
        DOTween.Kill("NoThanksButtonBig", false);
        LevelCompleteButton.transform.localScale = Vector3.one;
        LevelCompleteButton.transform.GetChild(0).GetComponent<Text>().DOFade(1f, 0.25f);

        if (Car.LevelComplete)
        {
            LevelCompleteButton.transform.GetChild(0).GetComponent<Text>().text = "点击继续";

            TipsEarnedPanel.transform.DOScale(0.9f, 0.25f).SetEase(Ease.OutBack);
            TipsEarnedPanel.gameObject.SetActive(true);

            // The cash animation counts up to this run's cash total.
            CashEarnedText.GetComponent<CashAnimation>().endValue = GCC.CashCollectedInThisRun;

            DoubleEarningButton.transform.DOScale(0.9f, 0.25f).SetEase(Ease.OutBack);

            // This sets the button's first look; Update overwrites these settings on every frame
            // afterwards.
            if(Ad.AdsSystem.GetInstance().IsVideoFlag == true)
            { 
                DoubleEarningButton.GetComponent<Button>().interactable = true;
                DoubleEarningButton.transform.GetChild(0).GetComponent<Text>().DOFade(1f, 0.0f);
                DoubleEarningButton.transform.GetChild(1).GetComponent<Image>().DOFade(1f, 0.0f);
            }
            else
            {
                DoubleEarningButton.GetComponent<Button>().interactable = false;
                DoubleEarningButton.transform.GetChild(0).GetComponent<Text>().DOFade(0.5f, 0.0f);
                DoubleEarningButton.transform.GetChild(1).GetComponent<Image>().DOFade(0.5f, 0.0f);
            }

            CompleteLevelText.DOFade(1f, 0.25f);
            // Shows one less than the stored CurrentLevel; a stored 6 displays level 5.
            CompleteLevelText.text = "关卡 " + (PlayerPrefs.GetInt("CurrentLevel") - 1).ToString() + " 挑战成功";
        }
        else
        {
            if (GCC.CashCollectedInThisRun > 0)
            {
                RestartCollectedText.text = "$" + GCC.CashCollectedInThisRun.ToString();
                RestartCollectedText.DOFade(1f, 0.25f);
                RestratEarnedText.DOFade(1f, 0.25f);
            }
            LevelCompleteButton.transform.GetChild(0).GetComponent<Text>().text = "重新开始";
        }

        LevelCompleteButton.SetActive(true);

        //increment games number
        PlayerPrefs.SetInt("GamesPlayed", PlayerPrefs.GetInt("GamesPlayed") + 1);
        DeviceSupport.Instance.GamesPlayed++;
    }
    private void showInterestitial()
    {
        OpenLevelCompleteButton();
    }

    void OnDisable()
    {
        ResetPanel();
    }

    void Update()
    {
        // Runs every frame, so the button follows ad availability live until the doubled reward
        // has been collected.
        if (Money2XCollected == false && Ad.AdsSystem.GetInstance().IsVideoFlag == true)
        {
            DoubleEarningButton.transform.Find("Text").GetComponent<Text>().text = "看广告领双倍";
            DoubleEarningButton.GetComponent<Button>().interactable = true;
            DoubleEarningButton.transform.GetChild(0).GetComponent<Text>().DOFade(1f, 0.0f);
            DoubleEarningButton.transform.GetChild(1).GetComponent<Image>().DOFade(1f, 0.0f);
        }
        else
        {
            DoubleEarningButton.transform.Find("Text").GetComponent<Text>().text = "暂无广告";
            DoubleEarningButton.GetComponent<Button>().interactable = false;
            DoubleEarningButton.transform.GetChild(0).GetComponent<Text>().DOFade(0.5f, 0.0f);
            DoubleEarningButton.transform.GetChild(1).GetComponent<Image>().DOFade(0.5f, 0.0f);
        }

        if (activateTimer == true)
        {
            // The countdown sound plays only while the timer runs and audio is on; the else branch
            // turns it off whenever the timer is stopped.
            if (SettingsPanelControl.Instance.AudioOn)
            {
                ASContinue.enabled = true;
            }

            SeceondChanceCounter += Time.deltaTime;
            FillCircle.fillAmount = (SecondChanceMaxTime - SeceondChanceCounter) / SecondChanceMaxTime;
            // On expiry this follows the same path as the decline button: shrink the offer, fade
            // the text, then open the completion view.
            if (SeceondChanceCounter >= SecondChanceMaxTime)
            {
                activateTimer = false;
                SecondChancePanel.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack);
                NoThanksButton.transform.GetChild(0).GetComponent<Text>().DOFade(0f, 0.25f).OnComplete(() =>
                {
                    NoThanksButton.transform.localScale = Vector3.zero;
                    showInterestitial();
                });
            }
        }
        else
        {
            ASContinue.enabled = false;
        }
    }

    public void OnCollect2XbuttonPressed()
    {
        Debug.Log("观看视频双倍");
        // OnCollect2X receives the ad system's result string, and only the exact value SUCCEED
        // grants the reward.
        Ad.AdsSystem.GetInstance().ShowVideo(OnCollect2X);
    }

    private void OnCollect2X(string result)
    {
        if(result == "SUCCEED")
        {
            Give2XMoney();
        }
    }

    public void Give2XMoney()
    {
        // Set before anything else so Update stops turning the button back on in the following
        // frames.
        Money2XCollected = true;
        DoubleEarningButton.transform.localScale = 0.9f * Vector3.one;
        DoubleEarningButton.GetComponent<Button>().interactable = false;
        DoubleEarningButton.transform.GetChild(0).GetComponent<Text>().DOFade(0.5f, 0.0f);
        DoubleEarningButton.transform.GetChild(1).GetComponent<Image>().DOFade(0.5f, 0.0f);

        // Passes the run's cash to the canvas controller, and the lines below read
        // CashCollectedInThisRun again after this call.
        GCC.updateCashAmount(GCC.CashCollectedInThisRun);

        CashEarnedText.GetComponent<CashAnimation>().endValue = GCC.CashCollectedInThisRun;

        AudioManager.Instance.playSFX("RewardedButton", 0.5f);

        ParticleSystem particle = Instantiate(MoneyParticle);
        particle.transform.position = DoubleEarningButton.transform.position;
        // Sorting order 21 draws the particles above the panel's own UI.
        particle.GetComponent<Renderer>().sortingOrder = 21;

        TextMeshPro newMoneyText = Instantiate(MoneyText);
        newMoneyText.transform.position = DoubleEarningButton.transform.position;
        // The floating label shows half of the run's cash as read after the update above; a value
        // of 40 shows +$20.
        newMoneyText.text = "+$" + (GCC.CashCollectedInThisRun / 2).ToString();
        newMoneyText.DOFade(1f, 0.5f).OnComplete(() =>
        {
            newMoneyText.DOFade(0f, 0.25f).SetDelay(1f);
        });
        newMoneyText.transform.DOMoveY(newMoneyText.transform.position.y + 1.25f, 0.5f).SetEase(Ease.OutBack);

        if (SettingsPanelControl.Instance.VibrationOn)
        {
        }
    }

    /// <summary>
    /// Called from OnDisable, so each time the panel is enabled it starts hidden, with the
    /// countdown stopped and all tweens in their start state.
    /// </summary>
    public void ResetPanel()
    {
        DOTween.Kill("NoThanksButtonFade", false);
        DOTween.Kill("NoThanksButtonBig", false);
        SecondChancePanel.transform.localScale = Vector3.zero;
        NoThanksButton.transform.GetChild(0).GetComponent<Text>().DOFade(0f, 0f);
        NoThanksButton.transform.localScale = Vector3.zero;

        LevelCompleteButton.transform.localScale = Vector3.zero;
        LevelCompleteButton.transform.GetChild(0).GetComponent<Text>().DOFade(0f, 0f);
        LevelCompleteButton.SetActive(false);

        GetComponent<Image>().DOFade(0f, 0f);
        RestartCollectedText.DOFade(0f, 0f);
        RestratEarnedText.DOFade(0f, 0f);

        CashTextPanel.SetActive(false);

        activateTimer = false;
    }

    public void OnNoThanksButtonPressed()
    {
        // Stops the countdown at once so Update cannot also reach expiry and open the completion
        // view a second time.
        activateTimer = false;
        SecondChancePanel.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack);
        NoThanksButton.transform.GetChild(0).GetComponent<Text>().DOFade(0f, 0.25f).OnComplete(() =>
        {
            NoThanksButton.transform.localScale = Vector3.zero;
            showInterestitial();
        });
    }

    public void OnLevelCOmpleteButtonPressed()
    {
        int sessionGamesPlayed = DeviceSupport.Instance.GamesPlayed;
        int gamesPlayed = PlayerPrefs.GetInt("GamesPlayed");
        // When the lifetime count is a multiple of 10 and this is the session's fourth game, the
        // prompt is deferred by setting the flag; a later press with the flag set takes the second
        // branch. A lifetime count of 0 also counts as a multiple of 10.
        if (gamesPlayed % 10 == 0 && sessionGamesPlayed == 4)
        {
            DeviceSupport.Instance.showRateOnNextSession = true;
        }
        else if (gamesPlayed % 10 == 0 || DeviceSupport.Instance.showRateOnNextSession)
        {
            int reviewAppearNum = PlayerPrefs.GetInt("AndroidReviewAppearNum");
            bool androidGiven = PlayerPrefs.GetInt("AndroidReviewGiven") == 1;
            bool internet = Application.internetReachability != NetworkReachability.NotReachable;
            // The appearance count goes up only with no review recorded, fewer than 3 prior
            // appearances, and a network connection; the flag is cleared either way.
            if (!androidGiven && reviewAppearNum < 3 && internet)
            {
                PlayerPrefs.SetInt("AndroidReviewAppearNum", reviewAppearNum + 1);
            }

            DeviceSupport.Instance.showRateOnNextSession = false;

        }
        // Reloading the active scene restarts the level, and the new panel instance takes over
        // Instance in its own Awake.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void OnSecondChanceButtonPressed()
    {
        Debug.Log("观看视频复活");
        // Stops the countdown while the video plays, so it cannot expire behind the ad.
        activateTimer = false;
        Ad.AdsSystem.GetInstance().ShowVideo(OnSecondChance);
    }

    private void OnSecondChance(string result)
    {
        // Only SUCCEED triggers the revive; any other result leaves the panel as it is.
        if (result == "SUCCEED")
        {
            GameManager.GiveSecondChance();
        }
    }
}
