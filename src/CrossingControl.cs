using UnityEngine;

public class CrossingControl : MonoBehaviour
{
    public GameObject CrossingCar;

    public void destoryTheCrossingCar()
    {
        Destroy(CrossingCar);
    }
}
