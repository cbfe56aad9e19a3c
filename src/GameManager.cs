/*
 * Bootstraps the game scene. Awake seeds the default car prefs, replaces each prefab reference
 * with a fresh instance, and wires the instances to one another and to the canvas, camera, garage
 * and audio manager. Start then hands the canvas to DeviceSupport and builds the road map once
 * that wiring is done. It also revives the car after a crash and grants or removes VIP status,
 * which is stored in PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;


public class GameManager : MonoBehaviour
{

    public static GameManager Instance;


    //-------
    
    public LevelGenerator LG;
    public GenerateRoad RG;
    public GameCanvasControl GCC;
    public ManSpawner MS;
    public LastDestinationControl LDC;
    public TargetWalker Car;
    public LocationGenerator LoGe;

    //----
    
    public Cam MC;

    

    //------
    public CrossingControl DeadCrossing; //死亡的交叉路


    public GarageControl GaC;

    public AudioManager AM;

    public List<GameObject> HitByCarEnemy = new List<GameObject>();

    //---VIP

    public GameObject VIPActivatePanel;
    public GameObject VIPGiftPanel;


    private void Awake()
    {
        Ad.AdsSystem.GetInstance().IsOpen = true;
        //----
        
       //---
        Instance = this;


        //Newly added for car-------
        
        
            PlayerPrefs.SetInt("NormalCar0", 1);

            // An unset or empty car type falls back to NormalCar, whose first car is marked
            // unlocked just above.
            if (string.IsNullOrEmpty(PlayerPrefs.GetString("CarType")))
            {
                PlayerPrefs.SetString("CarType", nameof(TargetWalker.CarTypeEnum.NormalCar));
            }         
      
        //-------

        Car = Instantiate(Car);
        Car.name = "Car";

        LG = Instantiate(LG);
        LG.name = "Level Generator";

        RG = Instantiate(RG);
        RG.name = "Roads";

        MS = Instantiate(MS);
        MS.name = "Man Spawner";

        LDC = Instantiate(LDC);
        LDC.name = "Last Destination";

        LoGe = Instantiate(LoGe);
        LoGe.name = "Location Generator";


        //------
        GCC.Car = Car;
        Car.Roads = RG.transform;


        //-----
        LG.GR = RG;

        RG.LG = LG;
        RG.GCC = GCC;
        RG.MS = MS;
        RG.LDC = LDC;
        RG.Car = Car;
        RG.LoGe = LoGe;


        MS.GCC = GCC;
        MS.Car = Car;
        MS.LDC = LDC;

        //-------
        MC.Car = Car;
        LDC.Car = Car;


      
        GaC.transform.localScale = 1.25f * Vector3.one;

        AM.Car = Car;

    }

    /// <summary>
    /// DeviceSupport needs the canvas before setUpDeviceSupport runs. The road map is generated
    /// here, after every Awake has finished its wiring.
    /// </summary>
    private void Start()
    {
        DeviceSupport.Instance.GCC = GCC;
        DeviceSupport.Instance.setUpDeviceSupport();




        LG.generateRoadMap();

    }

    /// <summary>
    /// Does nothing unless a crossing caused the death. The overlay snaps opaque and fades out over
    /// 0.25 s. Until then touch is blocked, the car's collider is off and ContinueState is set, so
    /// the revived car cannot collide again at once. The car restarts from speed 0.
    /// </summary>
    public void GiveSecondChance()
    {
        if (DeadCrossing)
        {

            Car.CarSmoke.Pause();

            GCC.permitTouching = false;
            GCC.OverlayImage.DOFade(1, 0f);
            GCC.OverlayImage.DOFade(0, 0.25f).OnComplete(() =>
            {
                GCC.OverlayImage.gameObject.SetActive(false);
                GCC.permitTouching = true;
                Car.GetComponent<BoxCollider2D>().enabled = true;
                Car.ContinueState = false;

                Car.CarSmoke.Play();

            });

            DeadCrossing.destoryTheCrossingCar();     
            GCC.OverlayImage.gameObject.SetActive(true);

            Car.GetComponent<BoxCollider2D>().enabled = false;//不允许碰撞

            Car.ContinueState = true;

            MC.followCamera = true;

            Car.m_running = true;
            Car.m_speed = 0;

            Car.GameOver = false;
            GCC.GOPC.gameObject.SetActive(false);//GameOverPanel


            //Destroy all the cars that are hit by car enemy.

            foreach (GameObject hitObject in HitByCarEnemy)
            {

                // Entries already destroyed by Unity test false and are skipped. The list is then
                // emptied for the next crash.
                if (hitObject)
                {
                    Destroy(hitObject);
                }
            }
            HitByCarEnemy.Clear();

            AudioManager.Instance.BGMusicActivity();
        }
    }


    /// <summary>
    /// Stores the VIP flags, unlocks VIPCar0 to VIPCar2, and hides the garage and VIP panels if
    /// they exist. It then shows the activation panel.
    /// </summary>
    public void GiveVIPAccess()
    {
        AudioManager.Instance.playSFX("CarUnlock", 0.5f);
        if (SettingsPanelControl.Instance.VibrationOn)
        {
        }

        PlayerPrefs.SetInt("VIP", 1);
        PlayerPrefs.SetInt("IndicatorForVIP", 1);
        if (GarageControl.Instance)
        {
            GarageControl.Instance.gameObject.SetActive(false);
        }
        if (VIPPanelControl.Instance)
        {
            VIPPanelControl.Instance.gameObject.SetActive(false);
        }



        for (int i = 0; i < 3; i++)
        {
            PlayerPrefs.SetInt("VIPCar" + i, 1);
        }

      
      


        VIPActivatePanel.SetActive(true);

        // Invoke looks the method up by name, so ActivateVIPGiftPanel must keep that name for the
        // gift panel to open 1.35 s later.
        Invoke("ActivateVIPGiftPanel", 1.35f);


        DeviceSupport.Instance.SaveCurrentTime();
        if (HomePanelControl.Instance)
        {
            HomePanelControl.Instance.CheckForButtonState();
        }

    }

    public void TakeAwayVIPAccess()
    {
        PlayerPrefs.SetInt("VIP", 0);
        PlayerPrefs.SetInt("IndicatorForVIP", 0);
        // A player driving a VIP car is moved back to normal car 0, and the car model is refreshed
        // to match.
        if (PlayerPrefs.GetString("CarType") == nameof(TargetWalker.CarTypeEnum.VIPCar))
        {
            PlayerPrefs.SetString("CarType", nameof(TargetWalker.CarTypeEnum.NormalCar));
            PlayerPrefs.SetInt("CarId", 0);
            Car.GetComponent<CarChanger>().ChangeCar();
        }

        for (int i = 0; i < 3; i++)
        {
            PlayerPrefs.SetInt("VIPCar" + i, 0);
        }
    }


    public void ActivateVIPGiftPanel()
    {
        VIPGiftPanel.SetActive(true);
    }



}
