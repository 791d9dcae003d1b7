/*
 * Moves a rigidbody platform up and down on a sine wave around its start height, phased by its x
 * and the PeriodManager clock (time when uncontrolled, else t).
 */
using UnityEngine;

public class PeriodicPlatformWave : MonoBehaviour {

	public float period = 8;
	public float waveLength = 8;
	public float waveAmplitude = 4;
	public bool uncontrolled;
	public float offset;
	
	[HideInInspector]
	public float initialHeight;
	
	// Use this for initialization
	void Start () {
		initialHeight = transform.position.y;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		var t = uncontrolled ? (GameObject.Find("PeriodManager").GetComponent(typeof(PeriodManager)) as PeriodManager).time : (GameObject.Find("PeriodManager").GetComponent(typeof(PeriodManager)) as PeriodManager).t;
		// Phase in cycles is (x/waveLength + t)/period + offset; e.g. x=0, t=2, period=8 gives
		// 0.25, so height is initialHeight + waveAmplitude.
		rigidbody.MovePosition(new Vector3(transform.position.x, initialHeight + Mathf.Sin(((transform.position.x / waveLength + t) / period + offset) * 2 * Mathf.PI) * waveAmplitude, transform.position.z));
	}
}
