using UnityEngine;

public class Cam : MonoBehaviour
{
    public TargetWalker Car;
    public bool followCamera;
}
