using UnityEngine;

public class RandomUnlockButtonControl : MonoBehaviour
{
    public float InitialScale = 1;
    public bool stopClickActivity;
    public int Price = 500;

    private void OnEnable()
    {
        transform.localScale = InitialScale * Vector3.one;
    }

    public void OnRandomUnlockButtonPressed()
    {
        int cash = PlayerPrefs.GetInt("Cash");
        if (!stopClickActivity && cash >= Price)
        {
            PlayerPrefs.SetInt("Cash", cash - Price);
            GarageControl.Instance.unlockRandomColor();
        }
    }

    public void DisableTheButton()
    {
        gameObject.SetActive(false);
    }
}
