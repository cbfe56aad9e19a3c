/*
 * Runs a horizontally scrolling garage screen made of car sub-panels. Awake wires each sub-panel
 * back to this controller. OnEnable jumps the scroll view to the panel that holds the saved car,
 * and after that Update eases the scroll position toward SelectedSubPanelNumber on each frame
 * while nothing is dragging it. Each easing step also refreshes the page indicators, the unlock
 * buttons and the unlock-type label. A random unlock locks scrolling, both reward buttons and the
 * back button until EndOfCharacterUlock restores them, and video-reward progress is counted down
 * in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class GarageControl : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake so other components can reach this controller; a later instance's Awake
    /// overwrites it.
    /// </summary>
    public static GarageControl Instance;
    public ScrollRect SR;
    public Image[] SubPanels;
    /// <summary>
    /// While true, Update skips the easing so the scroll view does not fight the user's drag.
    /// </summary>
    public bool dragging;
    /// <summary>
    /// Panel index the scroll view eases toward. ButtonAtivity clamps it to 2 for its own work but
    /// restores it before returning.
    /// </summary>
    public int SelectedSubPanelNumber;
    /// <summary>
    /// Index from the previous ButtonAtivity call, stored after clamping, so it is never above 2.
    /// It is compared against the current panel to decide whether the label needs a new tween.
    /// </summary>
    public int previousSubPanelNumber;
    public GameObject ScrollIndicators;
    public Color scrollOnColor, scrollOffColor;
    public Image UnlockTypePanel;
    public Text UnlockTypeText;
    public Color NormalUnlockColor, VideoUnlockColor, legendarUnlockColor;
    public Button RandomUnLockButton, CashRewardedButton;
    public SelectedCarPanelControl SCPC;
    /// <summary>
    /// Holds back Update's easing until GotoDirectCurrentSeletedPanel has placed the scroll view
    /// once.
    /// </summary>
    public bool startComplete;
    public float savedHorizontalValue;
    /// <summary>
    /// OnEnable runs every time the screen is shown, so this flag keeps the 50-unit layout offsets
    /// from adding up on each show.
    /// </summary>
    private bool longDeviceSet;
    public RectTransform TopPanel;
    public ParticleSystem MoneyParticle;
    public TextMeshPro MoneyText;
    public bool disableScrolling;
    public GameObject VIPPanel;
    /// <summary>
    /// Makes the first enable jump straight to the saved car's panel; later enables keep the last
    /// scroll position.
    /// </summary>
    public bool FirstMoveDone;
    public Button BackButton;
    public AdUnlock AdUnlock;
    public RateControl Rate;

    private void Awake()
    {
        Instance = this;
        foreach (Image image in SubPanels)
        {
            // All three references are assigned before RepresentButtonForFirstTime is called on
            // the same sub-panel.
            image.GetComponent<SubGarageControl>().Garage = this;
            image.GetComponent<SubGarageControl>().SCPC = SCPC;
            image.GetComponent<SubGarageControl>().VIPPanel = VIPPanel;
            image.GetComponent<SubGarageControl>().RepresentButtonForFirstTime();
        }
    }
    private void OnEnable()
    {
        // OnDisable resets the scale to 1.25, so each later show shrinks the screen from 1.25 to
        // 1.1 over 0.25 seconds.
        transform.DOScale(1.1f, 0.25f);
        if (DeviceSupport.Instance.longDevice && !longDeviceSet)
        {
            longDeviceSet = true;
            SR.transform.localScale = 0.83f * Vector3.one;
            RectTransform rectTransform = SCPC.GetComponent<RectTransform>();
            rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, rectTransform.anchoredPosition.y - 50);
            rectTransform = UnlockTypePanel.rectTransform;
            rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, rectTransform.anchoredPosition.y - 50);
            TopPanel.anchoredPosition = new Vector2(TopPanel.anchoredPosition.x, TopPanel.anchoredPosition.y - 50);
            // Both reward buttons get a 0.75 initial scale and move 25 units horizontally in
            // opposite directions.
            RandomUnLockButton.GetComponent<RandomUnlockButtonControl>().InitialScale = 0.75f;
            rectTransform = RandomUnLockButton.GetComponent<RectTransform>();
            rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x + 25, rectTransform.anchoredPosition.y);
            CashRewardedButton.GetComponent<RewardedVideoButtonControl>().InitialScale = 0.75f;
            rectTransform = CashRewardedButton.GetComponent<RectTransform>();
            rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x - 25, rectTransform.anchoredPosition.y);
        }
        // Reads the VIP flag here without clearing it; GetSelectedCarPanelIndex clears it, so the
        // VIP jump happens once.
        if (PlayerPrefs.GetInt("IndicatorForVIP") == 1 || !FirstMoveDone)
        {
            FirstMoveDone = true;
            GotoDirectCurrentSeletedPanel(GetSelectedCarPanelIndex());
        }
    }

    /// <summary>
    /// Maps the saved car to a panel index. A Normal car goes to panel 0 or 1, whichever range
    /// [IndexMin, IndexMax) holds its id: if panel 0 covers 0 to 5 and panel 1 covers 6 to 11, id 7
    /// returns 1. A Video car goes to panel 2, and a VIP car goes to the last panel. An unknown
    /// type or an id outside every range falls back to 0.
    /// </summary>
    public int GetSelectedCarPanelIndex()
    {
        if (PlayerPrefs.GetInt("IndicatorForVIP") == 1)
        {
            // Clears the flag so the next enable uses the saved car again.
            PlayerPrefs.SetInt("IndicatorForVIP", 0);
            return SubPanels.Length - 1;
        }
        int id = PlayerPrefs.GetInt("CarId");
        string type = PlayerPrefs.GetString("CarType");
        if(type == nameof(TargetWalker.CarTypeEnum.NormalCar))
        {
            SubGarageControl sgc = SubPanels[0].GetComponent<SubGarageControl>();
            if(id >= sgc.IndexMin && id < sgc.IndexMax)
            {
                return 0;
            }
            else
            {
                sgc = SubPanels[1].GetComponent<SubGarageControl>();
                if (id >= sgc.IndexMin && id < sgc.IndexMax)
                {
                    return 1;
                }
            }
        }
        else if(type == nameof(TargetWalker.CarTypeEnum.VideoCar))
        {
            SubGarageControl sgc = SubPanels[2].GetComponent<SubGarageControl>();
            if (id >= sgc.IndexMin && id < sgc.IndexMax)
            {
                return 2;
            }
        }
        else if(type == nameof(TargetWalker.CarTypeEnum.VIPCar))
        {
            return SubPanels.Length - 1;
        }
        return 0;
    }

    public void unlockRandomColor()
    {
        // Only Normal panels support random unlocks. Scrolling, both buttons' clicks and the back
        // button stay off until EndOfCharacterUlock is called.
        if (SubPanels[SelectedSubPanelNumber].GetComponent<SubGarageControl>().Normal)
        {
            SR.horizontal = false;
            disableScrolling = true;
            RandomUnLockButton.GetComponent<RandomUnlockButtonControl>().stopClickActivity = true;
            CashRewardedButton.GetComponent<RewardedVideoButtonControl>().stopClickActivity = true;
            BackButton.interactable = false;
            SubPanels[SelectedSubPanelNumber].GetComponent<SubGarageControl>().UnlockRandomCar();
        }
    }
    /// <summary>
    /// Undoes every lock set by unlockRandomColor.
    /// </summary>
    public void EndOfCharacterUlock()
    {
        SR.horizontal = true;
        disableScrolling = false;
        RandomUnLockButton.GetComponent<RandomUnlockButtonControl>().stopClickActivity = false;
        CashRewardedButton.GetComponent<RewardedVideoButtonControl>().stopClickActivity = false;
        BackButton.interactable = true;
    }


    public void OnBackButtonPressed()
    {
        AudioManager.Instance.playSFX("Button", 0.5f);
        if(HomePanelControl.Instance)
            HomePanelControl.Instance.CheckForButtonState();
        // Deactivating the object triggers OnDisable, which resets the scale for the next show's
        // tween.
        gameObject.SetActive(false);
    }
    private void OnDisable()
    {
        transform.localScale = 1.25f * Vector3.one;
    }

    private void Update()
    {
        if (!dragging && startComplete)
        {
            LerpToButton();
        }
    }

    public int GetCurrentSubPanelNumber(bool smallSwipe, int direction) //calculate around which index of car buttons panel we are
    {
        // Panel i sits at normalized position i times the spacing. With 4 panels the spacing is
        // 1/3, so the panels sit at 0, 0.333, 0.667 and 1.
        float panelSpacing = 1f / (SubPanels.Length - 1); //-1 uncommon-vip
        float position = SR.horizontalNormalizedPosition;
        if (position <= 0)
        {
            position = 0;
        }
        if (position >= 1)
            position = 1;
        if (!smallSwipe)
        {
            // Panel i owns the band of half a spacing on either side of its position, and panel 0
            // owns only [0, spacing/2). With 4 panels, position 0.5 misses panel 1's band [0.167,
            // 0.5) and hits panel 2's band [0.5, 0.833), so the result is 2. Position 0.9 matches
            // no band and falls through to the last panel.
            for (int i = 0; i < SubPanels.Length - 1; i++) //-1 uncommon-vip
            {
                float min = 0, max;
                if (i == 0)
                {
                    min = 0;
                    max = panelSpacing / 2;
                }
                else
                {
                    min = i * panelSpacing - panelSpacing / 2;
                    max = i * panelSpacing + panelSpacing / 2;
                }
                if (position >= min && position < max)
                {
                    return i;
                }
            }
        }
        else
        {
            // A small swipe ignores the position and steps one panel from the current selection,
            // clamped to the range 0 to Length-1.
            int ind = SelectedSubPanelNumber + direction;
            if (ind >= SubPanels.Length - 1) //-1 uncommon-vip
                return SubPanels.Length - 1;
            else if (ind <= 0)
                return 0;
            else
                return ind;
        }
        return SubPanels.Length - 1;//-1 uncommon-vip 
    }

    /// <summary>
    /// Sets the position directly instead of easing, then turns on startComplete so Update takes
    /// over from this spot.
    /// </summary>
    private void GotoDirectCurrentSeletedPanel(int selectedPanelNo)
    {
        SelectedSubPanelNumber = selectedPanelNo;
        float panelSpacing = 1f / (SubPanels.Length - 1);//-1 uncommon-vip
        float targetPosition = panelSpacing * selectedPanelNo;
        // The last panel's position already equals 1; the clamp guards against float rounding
        // going past the end of the scroll range.
        if (targetPosition >= 1)
            targetPosition = 1;
        SR.horizontalNormalizedPosition = targetPosition;
        savedHorizontalValue = targetPosition;
        startComplete = true;
        if (selectedPanelNo == SubPanels.Length - 1) //-1 uncommon-vip
        {
            represetAllTheButtons();
        }
        ButtonAtivity();
    }

    public void ButtonAtivity()
    {
        // Saved so the clamp below only affects indicator and button logic, not the scroll target.
        int selectedPanelNumber = SelectedSubPanelNumber; //vip keeps its place, with the video panel's indicator and buttons
        for (int i = 0; i < ScrollIndicators.transform.childCount; i++)
        {
            ScrollIndicators.transform.GetChild(i).GetComponent<Image>().color = scrollOffColor;
        }
        if (SelectedSubPanelNumber > 2)
        {
            SelectedSubPanelNumber = 2;
        }
        // ScrollIndicators must have a child at each index up to 2.
        ScrollIndicators.transform.GetChild(SelectedSubPanelNumber).GetComponent<Image>().color = scrollOnColor;
        if (SubPanels[SelectedSubPanelNumber].GetComponent<SubGarageControl>().Normal)
        {
            // If the panel still has locked cars, the random-unlock button is shown and the cash
            // button is hidden; otherwise both are disabled.
            if (SubPanels[SelectedSubPanelNumber].GetComponent<SubGarageControl>().LockedCar.Count != 0)
            {
                RandomUnLockButton.gameObject.SetActive(true);
                CashRewardedButton.gameObject.SetActive(false);
            }
            else
            {
                RandomUnLockButton.GetComponent<RandomUnlockButtonControl>().DisableTheButton();
                CashRewardedButton.GetComponent<RewardedVideoButtonControl>().DisableTheButton();
            }
            // This runs every frame from LerpToButton, so the label is re-tweened only when the
            // panel type changes. Without this check the fades would restart on every frame.
            if (!SubPanels[previousSubPanelNumber].GetComponent<SubGarageControl>().Normal)
            {
                // Fades out for 0.125 seconds and back in for 0.125 seconds while a 0.25-second
                // colour tween runs. The text is swapped at the midpoint, while it is invisible.
                UnlockTypePanel.DOFade(0, 0.125f).OnComplete(() =>   // alpha be changed
                {
                    UnlockTypePanel.DOFade(1, 0.125f);
                });
                UnlockTypePanel.DOColor(NormalUnlockColor, 0.25f);
                UnlockTypeText.DOFade(0, 0.125f).OnComplete(() =>   // alpha be changed
                {
                    UnlockTypeText.text = "金币解锁";
                    UnlockTypeText.DOFade(1, 0.125f);
                });
            }
        }
        else if(SubPanels[SelectedSubPanelNumber].GetComponent<SubGarageControl>().Video && !SubPanels[previousSubPanelNumber].GetComponent<SubGarageControl>().Video)
        {
            RandomUnLockButton.GetComponent<RandomUnlockButtonControl>().DisableTheButton();
            CashRewardedButton.GetComponent<RewardedVideoButtonControl>().DisableTheButton();
            UnlockTypePanel.DOFade(0, 0.125f).OnComplete(() =>   // alpha be changed
            {
                UnlockTypePanel.DOFade(1, 0.125f);
            });
            UnlockTypePanel.DOColor(VideoUnlockColor, 0.25f);
            UnlockTypeText.DOFade(0, 0.125f).OnComplete(() =>   // alpha be changed
            {
                UnlockTypeText.text = "看视频获取";
                UnlockTypeText.DOFade(1, 0.125f);
            });
        }
        // Records the clamped index, then restores the real selection saved at the start.
        previousSubPanelNumber = SelectedSubPanelNumber;
        SelectedSubPanelNumber = selectedPanelNumber;
    }

    private void LerpToButton()
    {
        float panelSpacing = 1f / (SubPanels.Length - 1); //-1 uncommon-vip
        float targetPosition = panelSpacing * SelectedSubPanelNumber;
        if (targetPosition >= 1)
            targetPosition = 1;
        // Moves a share of 10 times the frame time of the remaining distance on each frame. At 60
        // fps that share is about 0.167, so going from 0 toward 0.333 gives about 0.056 after the
        // first frame.
        float value = Mathf.Lerp(SR.horizontalNormalizedPosition, targetPosition, 10 * Time.deltaTime);
        SR.horizontalNormalizedPosition = value;
        savedHorizontalValue = value;
        ButtonAtivity();
    }

    public void OnReceivedCarReward(int CarId)
    {
        // Each rewarded video lowers this car's remaining count by one; at 3 remaining, a reward
        // leaves 2 and only refreshes the buttons.
        int remain = PlayerPrefs.GetInt("VideoRemained" + CarId.ToString());
        remain--;
        PlayerPrefs.SetInt("VideoRemained" + CarId.ToString(), remain);
        // When the count reaches zero, the car is marked unlocked and saved as the current car
        // before the buttons are refreshed.
        if (remain == 0)
        {
            PlayerPrefs.SetInt("VideoCar" + CarId.ToString(), 1);
            PlayerPrefs.SetString("CarType", nameof(TargetWalker.CarTypeEnum.VideoCar));
            PlayerPrefs.SetInt("CarId", CarId);
            represetAllTheButtons();
            for(int i = 0; i < SubPanels.Length; i++)
            {
                // Only Video panels are searched for the car's button. Within each panel the
                // search stops at the first matching CarId.
                if (SubPanels[i].GetComponent<SubGarageControl>().Video)
                {
                    for(int j = 0; j < SubPanels[i].GetComponent<SubGarageControl>().CarButtons.Length; j++)
                    {
                        if (SubPanels[i].GetComponent<SubGarageControl>().CarButtons[j].CarId == CarId)
                        {
                            SubPanels[i].GetComponent<SubGarageControl>().CarButtons[j].PlayUnlockAnimation();
                            break;
                        }
                    }
                }
            }
        }
        else
        {
            if (SettingsPanelControl.Instance.VibrationOn)
            {
            }
            represetAllTheButtons();
        }
    }
    public void represetAllTheButtons()
    {
        foreach (Image image in SubPanels)
        {
            image.GetComponent<SubGarageControl>().RepresentAllButtons();
        }
    }
    public void GiveDollar(int amount)
    {
        AudioManager.Instance.playSFX("RewardedButton", 0.5f);
        if (SettingsPanelControl.Instance.VibrationOn)
        {
        }
        // The particle and the text both appear at the cash button's position.
        ParticleSystem particle = Instantiate(MoneyParticle);
        particle.transform.position = CashRewardedButton.transform.position;
        particle.GetComponent<Renderer>().sortingOrder = 21;
        TextMeshPro newMoneyText = Instantiate(MoneyText);
        newMoneyText.transform.position = CashRewardedButton.transform.position;
        newMoneyText.text = "+$" + amount.ToString();
        // The text fades in over 0.5 seconds while rising 1.25 units with an overshoot ease. After
        // a further 0.5-second delay it fades out over 0.25 seconds, and then its object is
        // destroyed.
        newMoneyText.DOFade(1, 0.5f).OnComplete(() =>
        {
            newMoneyText.DOFade(0, 0.25f).SetDelay(0.5f).OnComplete(() =>
            {
                Destroy(newMoneyText.gameObject);
            });
        });
        newMoneyText.transform.DOMoveY(newMoneyText.transform.position.y + 1.25f, 0.5f, false).SetEase(Ease.OutBack);
    }
}
