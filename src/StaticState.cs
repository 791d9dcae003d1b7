using UnityEngine;

/// <summary>
/// Static fields carry values across scene loads; this component itself does nothing.
/// </summary>
public class StaticState : MonoBehaviour {
	[System.NonSerialized]
	public static string lastScene;
	[System.NonSerialized]
	public static string nextLevel;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
