using System;
using UnityEngine;
using UnityEngine.SceneManagement;

// The host: registers the scene, loads it, runs its frames and prints what the start screen shows.
public static class Program
{
    public static void Main()
    {
        Host.Scenes[0] = TaxiScene.Build;
        SceneManager.LoadScene(0);
        for (int frame = 0; frame < 30; frame++)
        {
            Host.Frame(1 / 30f);
        }

        GameCanvasControl gcc = GameCanvasControl.Instance;
        Console.WriteLine(gcc.CityNameText.text);
        Console.WriteLine(gcc.CurrentLevelText.text);
        Console.WriteLine(gcc.currentLevelText.text + " → " + gcc.nexLevelText.text);
        Console.WriteLine(gcc.CompletionText.text);
        Console.WriteLine("Cash $" + PlayerPrefs.GetInt("Cash"));
    }
}
