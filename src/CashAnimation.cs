using UnityEngine;
using UnityEngine.UI;

public class CashAnimation : MonoBehaviour
{
    public int endValue;
    private int shownValue;

    private void Update()
    {
        if (shownValue < endValue)
        {
            shownValue += Mathf.Max(1, (endValue - shownValue) / 10);
            GetComponent<Text>().text = "$" + shownValue;
        }
    }
}
