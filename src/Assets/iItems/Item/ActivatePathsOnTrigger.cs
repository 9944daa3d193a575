/*
 * Trigger that, when the named player object (if Spidy is true) or a listed activator enters,
 * starts spline paths and wakes NPCs, each after its own delay. Zero-delay entries start during
 * OnTriggerEnter and later ones in Update, with one set tracking both entry types so each starts
 * once per activation. Entering again clears the set and restarts all timers, and OnRespawn drops
 * the starts still pending.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof(DrawGizmoIcon))]	
[RequireComponent (typeof(BoxCollider ))]	
[AddComponentMenu("- Enigma -/Item/Activate Paths On Trigger (Trigger para activar paths)")]
public class ActivatePathsOnTrigger : MonoBehaviour 
{
	
	[System.Serializable]
	public class TOACTIVATE
	{	
		public SplineController prop;		
		public float DelayTime;
	}

	[System.Serializable]
	public class NPCTOACTIVATE
	{	
		public NPCBase npc;		
		public float DelayTime;
	}
		
	public TOACTIVATE[] ItemsToActivate = new TOACTIVATE[2];
	public NPCTOACTIVATE[] NPCToActivate = new NPCTOACTIVATE[0];
	
	
	//Array con objetos que queremos que activen el trigger
	//(Si no se cogen los objetos por defecto)
	public GameObject[] Activators = new GameObject[0];
	
	//Detectar al spidy
	public bool Spidy = true;
	
	private bool triggerStarted;
	private float initime;
	/// <summary>
	/// Holds both TOACTIVATE and NPCTOACTIVATE entries, which is why its element type is object.
	/// </summary>
	private HashSet<object> started = new HashSet<object>();
	
	
	private void Awake()
	{
		
		//Miramos que la lista no esté vacia
		foreach(TOACTIVATE it in ItemsToActivate)
		{
			if (it != null)
				if (it.prop == null)
					Debug.LogError("Marco - Object not asigned on Activate Paths On Trigger List  - Has borrado objetos de la lista");
		}

		foreach(NPCTOACTIVATE it in NPCToActivate)
		{
			if (it != null)
				if (it.npc == null)
					Debug.LogError("Marco - Object not asigned on Activate Paths On Trigger List  - Has borrado objetos de la lista");
		}				
		
	}
	
	private void OnTriggerEnter(Collider other)
	{
		bool interactuando=false;
		if(other.name=="Player Spidy" && Spidy)
			interactuando=true;
		
		if(!interactuando)
		foreach(GameObject i in Activators)
			{
				// An activator matches only if its own collider is the one that entered.
				if(i && i.collider.Equals(other) )
					interactuando=true;
			}
		
		if(interactuando)
		{
			triggerStarted = true;
			initime = Time.time;
			// Clearing here means a second entry starts every path and NPC again.
			started.Clear();
			foreach(TOACTIVATE it in ItemsToActivate)
			{
				if (it!=null)
					if (it.DelayTime == 0)
					{
						started.Add(it);
						if (it.prop != null)
						{
							it.prop.FollowSpline();
						}
						else 
							Debug.LogError("Marco - Object not asigned on Activate Paths On Trigger List  - Has borrado objetos de la lista");
					}
			}

			foreach (NPCTOACTIVATE it in NPCToActivate)
			{

				if (it != null) 
					if (it.DelayTime == 0)
					{
						started.Add(it);
						if (it.npc != null)
						{
							it.npc.AwakeNPC();
						}
						else 
							Debug.LogError("Marco - Object not asigned on Activate Paths On Trigger List  - Has borrado objetos de la lista");
					}
			}
		}
	}
	
	
	
	private void Update()
	{
		int nItems = 0;
		int nNpcs = 0;
		if (triggerStarted)
		{
			foreach(TOACTIVATE it in ItemsToActivate)
			{
				if (it != null)
					if (Time.time - initime > it.DelayTime)
					{
						// Add fails for entries already started, so each starts once per
						// activation. For example, if the trigger was entered at 5 s, a path with
						// delay 2 starts on the first frame after 7 s.
						if (started.Add(it))
							if (it.prop != null) 
							{
								it.prop.FollowSpline();
							}
							else Debug.LogError("Marco - Object not asigned on Activate Paths On Trigger List  - Has borrado objetos de la lista");
						nItems ++;
					}
			}

			foreach(NPCTOACTIVATE it in NPCToActivate)
			{
				if (it != null)
					if (Time.time - initime > it.DelayTime)
					{
						// NPC entries share the same set and timing rule as the path entries.
						if (started.Add(it))
							if (it.npc != null) 
							{
								it.npc.AwakeNPC();
							}
							else Debug.LogError("Marco - Object not asigned on Activate Paths On Trigger List  - Has borrado objetos de la lista");
						nNpcs++;
					}
			}		
		
			// Pending work ends only when both lists are fully past their delays; an empty NPC
			// list counts as done because its length is 0.
			if (nItems == ItemsToActivate.Length && nNpcs == NPCToActivate.Length)
				triggerStarted = false;
		}
	}
	
	public void OnRespawn()
	{
		triggerStarted = false;
	}
}
