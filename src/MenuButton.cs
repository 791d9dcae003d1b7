/*
 * Drives a GUIText menu entry: hovering and pressing recolour the text, and releasing the mouse
 * either quits or loads a scene, optionally the one stored in StaticState.lastScene.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour {

	public string targetScene;
	public bool returnToLastScene;
	public bool quitGame;
	public Color defaultColour = new Color(1f, 1f, 1f);
	public Color pressColour = new Color(1f, 1f, 0.7f);
	public Color downColour = new Color(1f, 0.8f, 0.4f);
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnMouseEnter()
	{
		(GetComponent(typeof(GUIText)) as GUIText).color = pressColour;
	}

	void OnMouseExit()
	{
		(GetComponent(typeof(GUIText)) as GUIText).color = defaultColour;
	}

	void OnMouseDown()
	{
		(GetComponent(typeof(GUIText)) as GUIText).color = downColour;
	}

	void OnMouseUp()
	{
		if(quitGame)
			Application.Quit();
		else
		{
			// The stored scene overwrites targetScene, so later releases reuse it too.
			if(returnToLastScene)
				targetScene = StaticState.lastScene;
			Application.LoadLevel(targetScene);
			(GetComponent(typeof(GUIText)) as GUIText).color = pressColour;
		}
	}
}
