using UnityEngine;

namespace Host
{
	// Stands in for the video of an environment that follows its final level (build indexes 7, 8 and 9): a movie needs a
	// renderer these machines lack, so the video ends at once and goes on to the main menu through DataManager, the way the
	// game leaves a scene: DataManager saves the progress, and the main menu opens the environment chooser after a video.
	public class EnvironmentVideo : MonoBehaviour
	{
		void Start()
		{
			GameObject.Find("DataManager").GetComponent<DataManager>().LoadLevel((int)DataManager.MAP.MENU_MAINMENU);
		}
	}
}
