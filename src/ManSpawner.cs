using UnityEngine;

public class ManSpawner : MonoBehaviour
{
    public GameCanvasControl GCC;
    public TargetWalker Car;
    public LastDestinationControl LDC;
}
