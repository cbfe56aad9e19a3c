using UnityEngine;

public class RateControl : MonoBehaviour
{
}
