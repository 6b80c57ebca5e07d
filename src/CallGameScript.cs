using UnityEngine;
using UnityEngine.SceneManagement;

public class CallGameScript : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {
        // Keeps the screen from dimming during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void callGame()
    {
        // The scene name must be in the build settings.
        SceneManager.LoadScene("hra");
    }

}
