using UnityEngine;

public class RewardedVideoButtonControl : MonoBehaviour
{
    public float InitialScale = 1;
    public bool stopClickActivity;
    public int Reward = 100;

    private void OnEnable()
    {
        transform.localScale = InitialScale * Vector3.one;
    }

    public void OnRewardedVideoButtonPressed()
    {
        if (!stopClickActivity)
        {
            Ad.AdsSystem.GetInstance().ShowVideo(OnRewardedVideo);
        }
    }

    private void OnRewardedVideo(string result)
    {
        if (result == "SUCCEED")
        {
            PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + Reward);
            GarageControl.Instance.GiveDollar(Reward);
        }
    }

    public void DisableTheButton()
    {
        gameObject.SetActive(false);
    }
}
