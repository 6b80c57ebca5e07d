/*
 * Sets the main camera's orthographic size once in Awake from its width-to-height aspect, giving
 * narrower screens, down to an aspect of just over 1.25, a larger vertical view.
 */
using UnityEngine;

public class ResizeCameraSize : MonoBehaviour
{
	private void Awake() {
		// A 16:9 screen (aspect about 1.778) falls in this first band and gets 5, and 4:3 (about
		// 1.333) gets 6.6. An aspect of 1.8 or more, or 1.25 or less, falls to 5.5.
		if(Camera.main.aspect < 1.8f && Camera.main.aspect > 1.75f) {
			Camera.main.orthographicSize = 5;
		} else if(Camera.main.aspect <= 1.75f && Camera.main.aspect > 1.65f) {
			Camera.main.orthographicSize = 5.4f;
		} else if(Camera.main.aspect <= 1.65f && Camera.main.aspect > 1.55f) {
			Camera.main.orthographicSize = 5.6f;
		} else if(Camera.main.aspect <= 1.55f && Camera.main.aspect > 1.35f) {
			Camera.main.orthographicSize = 6;
		} else if(Camera.main.aspect <= 1.35f && Camera.main.aspect > 1.25f) {
			Camera.main.orthographicSize = 6.6f;
		} else {
			Camera.main.orthographicSize = 5.5f;
		}
	}

	void Start()
    {
		
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
