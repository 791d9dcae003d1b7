using UnityEngine;

/// <summary>
/// Detects crushing: entering any Ground-layer collider sends "Death" to the parent object.
/// </summary>
public class DeathTrigger : MonoBehaviour {

	[HideInInspector]
	public Boo.Lang.ICallable deathFunction;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.layer == LayerMask.NameToLayer("Ground"))
		{
			// Requires a parent; SendMessage reaches a method named Death on the parent's
			// components.
			transform.parent.SendMessage("Death");
			Debug.Log("Crushed");
		}
	}

}
