using UnityEngine;

public class AdUnlock : MonoBehaviour
{
}
