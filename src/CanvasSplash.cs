/*
 * Hides its own object on wake, and can choose an iPad or iPhone splash by screen aspect ratio
 * before showing the second splash.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CanvasSplash : MonoBehaviour
{
    [SerializeField]
    GameObject SecondSplash;
    [SerializeField]
    GameObject iPhoneSplash, iPadSplash;
    private void Awake()
    {
        LoadGame();
    }
    void LoadGame()
    {
        gameObject.SetActive(false);
    }
    void SetSplash()
    {
        // For example, 2048 by 1536 gives 1.33, below 1.5, so the iPad splash shows; 1920 by 1080
        // gives 1.78, so the iPhone one does.
        float screenRatio = (float)Screen.height / Screen.width;
        if (screenRatio < 1.5f)
        {
            iPadSplash.SetActive(true);
            iPhoneSplash.SetActive(false);
        }
        else
        {
            iPhoneSplash.SetActive(true);
            iPadSplash.SetActive(false);
        }
          SecondSplash.SetActive(true);
    }
  
}
