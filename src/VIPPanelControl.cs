using UnityEngine;

public class VIPPanelControl : MonoBehaviour
{
    public static VIPPanelControl Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void ResetPanel()
    {
        gameObject.SetActive(false);
    }
}
