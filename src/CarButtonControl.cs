using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CarButtonControl : MonoBehaviour
{
    public int CarId;
    public Image LockImage;

    public void PlayUnlockAnimation()
    {
        AudioManager.Instance.playSFX("CarUnlock", 0.5f);
        transform.DOScale(1.2f, 0.15f).OnComplete(() =>
        {
            transform.DOScale(1f, 0.15f);
        });
    }
}
