/*
 * Swaps this object's SpriteRenderer sprite to the assigned sprite on demand.
 */
using UnityEngine;

public class SpriteChanger : MonoBehaviour
{
    public Sprite sprite;

    public void ChangeSprite()
    {
        gameObject.GetComponent<SpriteRenderer>().sprite = sprite;
    }
}
