using System.Collections.Generic;
using UnityEngine;

public class SubGarageControl : MonoBehaviour
{
    public GarageControl Garage;
    public SelectedCarPanelControl SCPC;
    public GameObject VIPPanel;

    public bool Normal, Video;
    public int IndexMin, IndexMax;
    public CarButtonControl[] CarButtons;
    public List<CarButtonControl> LockedCar = new List<CarButtonControl>();
    public int VideosToUnlock = 3;

    private string CarType()
    {
        if (Normal)
        {
            return nameof(TargetWalker.CarTypeEnum.NormalCar);
        }
        if (Video)
        {
            return nameof(TargetWalker.CarTypeEnum.VideoCar);
        }
        return nameof(TargetWalker.CarTypeEnum.VIPCar);
    }

    public void RepresentButtonForFirstTime()
    {
        if (Video)
        {
            foreach (CarButtonControl car in CarButtons)
            {
                if (!PlayerPrefs.HasKey("VideoRemained" + car.CarId))
                {
                    PlayerPrefs.SetInt("VideoRemained" + car.CarId, VideosToUnlock);
                }
            }
        }
        RepresentAllButtons();
    }

    public void RepresentAllButtons()
    {
        LockedCar.Clear();
        foreach (CarButtonControl car in CarButtons)
        {
            bool locked = PlayerPrefs.GetInt(CarType() + car.CarId) == 0;
            car.LockImage.enabled = locked;
            if (locked)
            {
                LockedCar.Add(car);
            }
        }
    }

    public void UnlockRandomCar()
    {
        CarButtonControl car = LockedCar[Random.Range(0, LockedCar.Count)];
        PlayerPrefs.SetInt(CarType() + car.CarId, 1);
        PlayerPrefs.SetString("CarType", CarType());
        PlayerPrefs.SetInt("CarId", car.CarId);
        Garage.represetAllTheButtons();
        car.PlayUnlockAnimation();
        Garage.EndOfCharacterUlock();
    }
}
