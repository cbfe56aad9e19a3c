/*
 * Keeps a sprite hidden from the start, or, when disableOnColllide is set, leaves it visible until
 * a Car-tagged collider enters its trigger and then fades it out while rescaling it. Start can
 * also launch an endless DOTween bob along local X, with X taking priority over Y.
 */
using DG.Tweening;
using UnityEngine;

public class SpriteDisabler : MonoBehaviour
{
    public bool disableOnColllide;
    public bool UpdownAnimationX, UpdownAnimationY;
    // Start is called before the first frame update
    void Start()
    {
        // Sprites not meant to react to collisions are hidden from the first frame.
        if (!disableOnColllide)
        {
            GetComponent<SpriteRenderer>().enabled = false;
        }
        if (UpdownAnimationX)
        {
            // The bob moves 0.3 units farther from the parent's origin and back every 0.5 seconds.
            if (transform.localPosition.x < 0)
            {
                transform.DOLocalMoveX(transform.localPosition.x - 0.3f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
            }
            else
            {
                transform.DOLocalMoveX(transform.localPosition.x + 0.3f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
            }
        }
        else if (UpdownAnimationY)
        {
            if (transform.localPosition.y < 0)
            {
                transform.DOLocalMoveY(transform.localPosition.y - 0.3f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
            }
            else
            {
                transform.DOLocalMoveY(transform.localPosition.y + 0.3f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Car"))
        {
            if (disableOnColllide)
            {
                GetComponent<SpriteRenderer>().DOFade(0, 0.5f);
                if (transform.localScale.x < 1)
                {
                    // The 0.5 / |x| factor sets x to magnitude 0.5. For example, x = 0.25 gives a
                    // factor of 2.
                    transform.DOScale(0.5f / Mathf.Abs(transform.localScale.x) * transform.localScale, 0.5f);
                }
                else
                {
                    transform.DOScale(1.6f * transform.localScale, 0.5f);
                }
            }
        }
    }
}
