using UnityEngine;

public class HomePanelControl : MonoBehaviour
{
    public static HomePanelControl Instance;

    public GameObject VIPButton;

    private void Awake()
    {
        Instance = this;
    }

    public void EnableHomePanel()
    {
        gameObject.SetActive(true);
    }

    public void DiableHomePanel()
    {
        gameObject.SetActive(false);
    }

    public void CheckForButtonState()
    {
        VIPButton.SetActive(PlayerPrefs.GetInt("VIP") == 0);
    }
}
