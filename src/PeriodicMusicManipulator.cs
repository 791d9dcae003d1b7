using UnityEngine;

public class PeriodicMusicManipulator : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Music pitch equals the time speed, so slowed time slows the music and negative speed
		// gives negative pitch.
		float pitch = (GameObject.Find("PeriodManager").GetComponent(typeof(PeriodManager)) as PeriodManager).speed;
		(GetComponent(typeof(AudioSource)) as AudioSource).pitch = pitch;
	}
}
