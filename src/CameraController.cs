using UnityEngine;

/// <summary>
/// Moves a fraction of the remaining gap each frame; 0 does nothing, 1 snaps onto the target,
/// values between give a lagging follow.
/// </summary>
public class CameraController : MonoBehaviour {

	public GameObject target;
	public float elasticStrength;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(target != null)
		{
			Vector3 position = transform.position;
			position.x += (target.transform.position.x - position.x) * elasticStrength;
			position.y += (target.transform.position.y - position.y) * elasticStrength;
			transform.position = position;
		}
	}
}
