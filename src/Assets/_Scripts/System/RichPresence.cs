using UnityEngine;

//Clase encargada se asignar la rich presencie del usuario

[AddComponentMenu("- Enigma -/System/RichPresence")]
public class RichPresence : MonoBehaviour
{
	public enum PresenceID : uint
	{
	    PRESENCE_MAIN_MENU = 0,
		PRESENCE_PLAYING_GAME,
		PRESENCE_FOREST,
		PRESENCE_PONDS,
		PRESENCE_CAVES
	};
	
	// Use this for initialization
	void Start ()
	{
		// Better to call it here than in Awake
		SetPresence(0, PresenceID.PRESENCE_MAIN_MENU);
	}
	
	public void SetPresence(uint userIndex, PresenceID presenceId)
	{
	}
}
