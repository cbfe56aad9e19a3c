using UnityEngine;
using UnityEngine.UI;

public class ProgresBarControl : MonoBehaviour
{
    public TargetWalker Car;
    public Image FillImage;
    private bool running;

    public void StartProgressBarActivity()
    {
        running = true;
    }

    private void Update()
    {
        if (running)
        {
            FillImage.fillAmount = (float)Car.MenDropped / Car.MenToPickUpList.Count;
        }
    }
}
