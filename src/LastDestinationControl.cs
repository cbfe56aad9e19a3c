using UnityEngine;

public class LastDestinationControl : MonoBehaviour
{
    public TargetWalker Car;
}
