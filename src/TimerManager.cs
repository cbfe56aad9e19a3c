using UnityEngine;

public class TimerManager : Singleton<TimerManager>
{
    public float RunStartTime;

    public void recordTime()
    {
        RunStartTime = Time.time;
    }
}
