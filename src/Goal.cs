using UnityEngine;

public class Goal : MonoBehaviour {

	public string nextLevel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// The half-second delay lets the player see the goal reached before the scene changes.
	/// </summary>
	void OnTriggerEnter(Collider collider)
	{
		if (collider.CompareTag ("Player"))	
			Invoke ("GoToNextScene", 0.5f);
	}

	void GoToNextScene()
	{
		// Stored so the continue screen's button can load nextLevel via returnToLastScene.
		StaticState.lastScene = nextLevel;
		Application.LoadLevel("continueScreen");
	}
}
