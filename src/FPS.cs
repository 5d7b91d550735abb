using UnityEngine;
using System.Collections;

public class FPS : MonoBehaviour
{
    private float fps;
    public float updateRate = 1f;
    void Start()
    {
        StartCoroutine(UpdateFPS());
    }
    IEnumerator UpdateFPS()
    {
        while (true)
        {
            //set fps var
            fps = 1/ Time.deltaTime;
            //wait then loop
            yield return new WaitForSeconds(updateRate);
        }
    }
    // show it on GUI
    void OnGUI()
    {
        //display the fps and a label to GUI
        GUI.Box(new Rect(Screen.width-160, 10, 170, 40), fps.ToString("f2") + " Q: " + QualitySettings.names[QualitySettings.GetQualityLevel()]);
    }
}
