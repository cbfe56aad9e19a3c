using UnityEngine;

public class GenerateRoad : MonoBehaviour
{
    public LevelGenerator LG;
    public GameCanvasControl GCC;
    public ManSpawner MS;
    public LastDestinationControl LDC;
    public TargetWalker Car;
    public LocationGenerator LoGe;
}
