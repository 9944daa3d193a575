/*
 * Shows a full-screen tip whose picture is the material passed to ShowWindow, pausing the game and
 * putting the pad in UI mode until the UI confirm button closes it. HideWindow undoes those steps
 * in reverse order.
 */
using UnityEngine;

public class IconicTipScreen : MonoBehaviour
{
	private GameObject m_elements;
	
	// Initialization
	////////////////////
	void Start()
	{
		m_elements = transform.Find("Elements").gameObject;
		gameObject.SetActiveRecursively(false);
	}
	
	// Update
	////////
	void Update()
	{
		// Update runs only while this object is active, so the confirm check is live only between
		// ShowWindow and HideWindow.
		if( Globals.game.GetPad().GetUIOk() )
		{
			HideWindow();
		}
	}
	
	public void ShowWindow( Material material )
	{
		Globals.game.GetPad().SetUIMode();
		m_elements.GetComponent<MeshRenderer>().material = material;
		SetActivate(gameObject, true);
		Globals.game.PauseGame();
	}
	
	// This function activates the Game Objects and re-applies the platform
	// dependant settings (otherwise they remain false).
	void SetActivate(GameObject obj, bool activate)
	{
		obj.SetActiveRecursively(activate);
		
		if(activate)
		{
			if(obj.GetComponent<PlatformDependent>() != null)
				obj.GetComponent<PlatformDependent>().ApplyPlatformDependentVisibility();
				
			PlatformDependent[] childObjs = obj.GetComponentsInChildren<PlatformDependent>();

			foreach(PlatformDependent child in childObjs)
			{
				child.ApplyPlatformDependentVisibility();
			}
		}
	}
	
	public void HideWindow()
	{
		gameObject.SetActiveRecursively(false);
		Globals.game.ResumeGame();
		Globals.game.GetPad().SetGameMode();
	}
}
