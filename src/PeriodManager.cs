/*
 * Advances two clocks each physics step: time with elapsed time, t by a speed the Time axis steers
 * within ±maxSpeed.
 */
using UnityEngine;

public class PeriodManager : MonoBehaviour {

	public float t;
	[HideInInspector]
	public float time;
	
	public float speed = 1;
	public float maxSpeed = 10;
	public float acceleration = 2;
	public float deceleration = 4;

	// Use this for initialization
	void Start () {
		
	}
	
	void FixedUpdate () {

		time += Time.deltaTime;
		float timeInput = Input.GetAxis("Time");


		// Input matching speed's sign uses acceleration; opposing input, or any input at zero
		// speed, uses deceleration.
		if(timeInput * speed > 0)
			speed += timeInput * acceleration * Time.deltaTime;
		else
			speed += timeInput * deceleration * Time.deltaTime;

		speed = Mathf.Clamp(speed, -maxSpeed, maxSpeed);
			
		t += speed * Time.deltaTime;
	}
	
}
