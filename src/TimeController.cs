using UnityEngine;
 
public class TimeController : MonoBehaviour
{
	
    public static float deltaTime;
    private static float _lastframetime;
 
    void Start()
    {
        // The static baseline is shared by all instances, so more than one TimeController would
        // shorten the measured frame.
        _lastframetime = Time.realtimeSinceStartup;
    }
 
    void Update()
    {
        // calculate time passed since last frame
        // time measurement ignores time factor (Time.timeScale = 0.00001)
        deltaTime = Time.realtimeSinceStartup - _lastframetime;
        // save last frame time for next update
        _lastframetime = Time.realtimeSinceStartup;
    }
}
