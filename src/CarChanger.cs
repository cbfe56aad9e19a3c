using UnityEngine;

public class CarChanger : MonoBehaviour
{
    public Sprite[] NormalCars, VideoCars, VIPCars;

    private void Start()
    {
        ChangeCar();
    }

    public void ChangeCar()
    {
        Sprite[] sprites = NormalCars;
        string type = PlayerPrefs.GetString("CarType");
        if (type == nameof(TargetWalker.CarTypeEnum.VideoCar))
        {
            sprites = VideoCars;
        }
        else if (type == nameof(TargetWalker.CarTypeEnum.VIPCar))
        {
            sprites = VIPCars;
        }
        GetComponent<SpriteRenderer>().sprite = sprites[PlayerPrefs.GetInt("CarId")];
    }
}
