using UnityEngine;

public class TimerScript : MonoBehaviour
{
    /// <summary>
    /// Static so that the end scene can read the run's time after the level is unloaded.
    /// </summary>
    static float time;

    void Update()
    {
        if(!FinishMechanism.finish){
            time += Time.deltaTime;
        }
    }

    public static void ResetTime(){
        time = 0;
    }

    public static float GetScoreTime(){
        return time;
    }
}
