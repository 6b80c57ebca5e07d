/*
 * An empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class SpriteScript : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
