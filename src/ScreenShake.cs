using UnityEngine;

public class ScreenShake : MonoBehaviour
{
	// Desired duration of the shake effect
	[Space]
	public float shakeTestTime;
	public bool shakeTest;

	private bool shake = false;
    private float shakeTime;
	// A measure of magnitude for the shake. Tweak based on your preference
	public float shakeAmount = 0.7f;

    Vector3 initialPosition;
	private Vector3 initialPositionGrid;
	private Vector3 initialPositionPools;

	/// <summary>
	/// The amount also replaces shakeAmount, so later test shakes reuse it.
	/// </summary>
	public void VibrateForTime(float time, float amount) {
		shake = true;
		shakeTime = time;
		shakeAmount = amount;
	}

    // Save the initial position of the GameObject in Start()
    void Start() {
        // The rest position is read once, so a shake ending snaps the object back here even if it
        // moved since.
        initialPosition = transform.position;
    }

    // In Update(), start the shake effect
    void Update() {
		if(shakeTest) {
			VibrateForTime(shakeTestTime, shakeAmount);
			shakeTest = false;
		}

		if(shake) {
			if(shakeTime > 0) {
				// The offset lies within a sphere of radius shakeAmount, so z moves too.
				transform.position = Random.insideUnitSphere * shakeAmount + initialPosition;
				shakeTime -= Time.deltaTime;
			} else {
				shakeTime = 0;
				transform.position = initialPosition;
				shake = false;
			}
		}
    }
}
