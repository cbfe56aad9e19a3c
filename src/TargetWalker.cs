using System.Collections.Generic;
using UnityEngine;

public class TargetWalker : MonoBehaviour
{
    public enum CarTypeEnum
    {
        NormalCar,
        VideoCar,
        VIPCar,
    }

    public Transform Roads;
    public ParticleSystem CarSmoke;

    public bool TouchDetected, m_running, ContinueState, GameOver, LevelComplete;
    public float m_speed;

    public int menPicked, MenDropped;
    public List<GameObject> MenToPickUpList = new List<GameObject>();
}
