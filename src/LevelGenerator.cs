using UnityEngine;

public class LevelGenerator : MonoBehaviour
{
    public GenerateRoad GR;

    public void generateRoadMap()
    {
        if (PlayerPrefs.GetInt("CurrentLevel") == 0)
        {
            PlayerPrefs.SetInt("CurrentLevel", 1);
        }

        //城市与 setCompletionText 的关卡段相同
        int currentLevel = PlayerPrefs.GetInt("CurrentLevel");
        int city;
        if (currentLevel <= 5)
        {
            city = 0;
        }
        else if (currentLevel <= 12)
        {
            city = 1;
        }
        else if (currentLevel <= 20)
        {
            city = 2;
        }
        else
        {
            city = (currentLevel - 1) / 10 + 1;
        }
        GR.GCC.cityInfoIndex = city % 10;

        GR.GCC.ActivateGameCanvas();
    }
}
