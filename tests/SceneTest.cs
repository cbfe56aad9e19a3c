/*
 * Tests derive from this base: the constructor resets the host and registers the taxi scene as
 * index 0, then Load optionally stores a level and loads that scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh engine and fresh PlayerPrefs, loads the example's scene and runs its frames.
public abstract class SceneTest
{
    protected SceneTest()
    {
        Host.Reset();
        Host.Scenes[0] = TaxiScene.Build;
        Ad.AdsSystem.GetInstance().IsVideoFlag = false;
        Application.internetReachability = NetworkReachability.NotReachable;
        Screen.width = 1080;
        Screen.height = 1920;
    }

    protected static GameManager GM => GameManager.Instance;

    protected static GameCanvasControl GCC => GameCanvasControl.Instance;

    protected static TargetWalker Car => GameManager.Instance.Car;

    protected static void Load(int level = 0)
    {
        // Zero or a negative level writes no CurrentLevel key.
        if (level > 0)
        {
            PlayerPrefs.SetInt("CurrentLevel", level);
        }
        SceneManager.LoadScene(0);
        Run(0.5f);
    }

    protected static void Run(float seconds)
    {
        // Each frame advances 0.05 s, so 20 frames make a second. Run(0.5f) steps 10 frames, and
        // fractions round up: 0.12 gives 3.
        for (int frame = 0; frame < seconds * 20; frame++)
        {
            Host.Frame(0.05f);
        }
    }
}
