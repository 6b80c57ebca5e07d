/*
 * Holds settings that outlive scene loads: the board mode, current page, page step and level
 * sprite. They are reached through the static instance set by the first copy to wake.
 */
using System;
using UnityEngine;

[Serializable()]
public class GameDataManager : MonoBehaviour
{
    [SerializeField]
    public Sprite levelImage;

    //0 = 3x2
    //1 = 4x3
    //2 = 6x3
    public int iSelectedMode;

    public int iActualPage;

    public static GameDataManager instance;

    public float fPageStep = 0.6f;

    // Use this for initialization
    void Start()
    {

    }


    void Awake()
    {
        // Only the first copy disables multi-touch and is kept across loads.
        if (!instance)
        {
            Input.multiTouchEnabled = false;
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnApplicationFocus(bool focus)
    {
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
    }
}
