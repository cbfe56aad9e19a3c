using UnityEngine;

public class DeviceSupport : Singleton<DeviceSupport>
{
    public GameCanvasControl GCC;
    public int GamesPlayed;
    public bool longDevice;
    public bool showRateOnNextSession;

    public void setUpDeviceSupport()
    {
        longDevice = Screen.height >= 2 * Screen.width;
    }

    public void SaveCurrentTime()
    {
        PlayerPrefs.SetString("SavedTime", System.DateTime.Now.ToBinary().ToString());
    }
}
