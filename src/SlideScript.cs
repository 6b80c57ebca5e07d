/*
 * Holds a public sprite array sized by imgCnt, eight.
 */
using UnityEngine;

public class SlideScript : MonoBehaviour
{
	public static int imgCnt = 8;
    public Sprite[] imgs = new Sprite[imgCnt];

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
