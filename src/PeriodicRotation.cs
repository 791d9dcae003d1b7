/*
 * Rotates a rigidbody about z from its start angle using the PeriodManager clock, either spinning
 * one full turn per period or swinging sinusoidally around that angle.
 */
using UnityEngine;

public class PeriodicRotation : MonoBehaviour {

	public float period = 8;
	[HideInInspector]
	public float initialAngle;
	public bool sineWave;
	public float sineWaveRange = 180;

	public bool uncontrolled;
	
	// Use this for initialization
	void Start () {
		initialAngle = transform.localEulerAngles.z;
	}
	
	// Update is called once per frame
	void FixedUpdate () {

		var t = uncontrolled ? (GameObject.Find("PeriodManager").GetComponent(typeof(PeriodManager)) as PeriodManager).time : (GameObject.Find("PeriodManager").GetComponent(typeof(PeriodManager)) as PeriodManager).t;
		// Spin lowers the angle 360 degrees per period; sine mode swings ±sineWaveRange/2, e.g.
		// 180 gives ±90 degrees.
		if(!sineWave)
			rigidbody.MoveRotation(Quaternion.Euler(new Vector3(0, 0, initialAngle - t/period * 360 )));
		else
			rigidbody.MoveRotation(Quaternion.Euler(new Vector3(0, 0, initialAngle + Mathf.Sin(t/period * 2*Mathf.PI) * sineWaveRange/2 )));
	}
}
