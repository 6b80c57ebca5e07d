using UnityEngine;

public class ChooseImgScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Logs only.
    /// </summary>
    public void click()
    {
        print("janko je vemeno ");
    }
}
