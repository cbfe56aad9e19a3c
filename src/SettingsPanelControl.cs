using UnityEngine;

public class SettingsPanelControl : MonoBehaviour
{
    public static SettingsPanelControl Instance;

    public bool VibrationOn = true;
    public bool AudioOn = true;
    public GameObject SettingButton;

    private void Awake()
    {
        Instance = this;
    }

    public void DisableSettingButton()
    {
        SettingButton.SetActive(false);
    }
}
