/*
 * Trigger volume that calls ChangeState(idState) on its parent's NPCBase when something activates
 * it. The player activates it if Spidy is set, and so does any object whose name contains an
 * Activators entry's name.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/NPC/CharacterChangeState By Trigger")]
public class NPCChangeState : MonoBehaviour 
{
	public int idState;
	public bool Spidy = true;
	public GameObject[] Activators = {};
	
	private NPCBase npcBaseObject;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnTriggerEnter(Collider other) {
		
		bool activate = false;
		
		if (Spidy && other.gameObject.tag == "Player")
		{
			activate = true;
		}
		
		if(!activate && Activators.Length > 0)
		{
			foreach(GameObject activador in Activators)
			{
				// This is a substring match, so an activator named "Rock" also matches
				// "Rock(Clone)".
				if(activador != null && other.gameObject.name.Contains(activador.name))
				{
					activate = true;
				}
			}
		}
		
		if(activate)
		{
			npcBaseObject = transform.parent.gameObject.GetComponent<NPCBase>();
			npcBaseObject.ChangeState(idState);
		}
	}
}
