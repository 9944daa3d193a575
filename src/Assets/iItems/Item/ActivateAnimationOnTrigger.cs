/*
 * Trigger volume that plays a list of legacy animations, each after its own delay, when the named
 * player object (if Spidy is true) or a listed activator enters it. Zero-delay entries start
 * inside OnTriggerEnter, and Update starts the rest once their delay has passed. A shared set
 * records what has already played, so nothing plays twice per activation. OnRespawn cancels the
 * starts still pending.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof(DrawGizmoIcon))]	
[RequireComponent (typeof(BoxCollider ))]	
[AddComponentMenu("- Enigma -/Item/Activate Animation On Trigger (Trigger para activar Animaciones)")]
public class ActivateAnimationOnTrigger : MonoBehaviour 
{
	
	[System.Serializable]
	public class TOACTIVATE
	{	
		public Animation prop;		
		public float DelayTime;
	}
	
	public TOACTIVATE[] ItemsToActivate = new TOACTIVATE[2];
	
	
	//Array con objetos que queremos que activen el trigger
	//(Si no se cogen los objetos por defecto)
	public GameObject[] Activators = new GameObject[0];
	
	//Detectar al spidy
	public bool Spidy = true;
	
	private bool triggerStarted;
	private float initime;
	/// <summary>
	/// Entries already played since the last activation; clearing it on each new entry lets
	/// everything play again.
	/// </summary>
	private HashSet<TOACTIVATE> started = new HashSet<TOACTIVATE>();
	
	
	private void Awake()
	{
		
		//Miramos que la lista no esté vacia
		foreach(TOACTIVATE it in ItemsToActivate)
		{
			if (it != null)
				if (it.prop == null)
					Debug.LogError("¡¡¡¡¡¡¡¡¡¡¡¡¡¡¡¡Error - Object not asigned on Activate Animation On Trigger List  - Error!!!!!!!!!!");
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
			started.Clear();
			foreach(TOACTIVATE it in ItemsToActivate)
			{
				if (it!=null)
					if (it.DelayTime == 0)
					{
						started.Add(it);
						if (it.prop != null)
						{
							it.prop.animation.Play();
						}
						else 
							Debug.LogError("Error - Object not asigned on Activate Animation On Trigger List  - Error");
					}
			}
			
			
		}
	}
	
	
	
	private void Update()
	{
		int counter = 0;
		if (triggerStarted)
		{
			foreach(TOACTIVATE it in ItemsToActivate)
			{
				if (it != null)
					if (Time.time - initime > it.DelayTime)
					{
						// Add returns false for entries already played, so each entry plays once
						// per activation. For example, if the trigger was entered at 10 s, an
						// entry with delay 1.5 plays on the first frame after 11.5 s.
						if (started.Add(it))
							if (it.prop != null) 
							{
								it.prop.Play();
							}
							else Debug.LogError("Error - Object not asigned on Activate Animation On Trigger List  - Error");
						counter ++;
					}
			}

			// Pending work ends when the count of non-null entries past their delay equals the
			// array length.
			if (counter == ItemsToActivate.Length)
				triggerStarted = false;
		}
	}
	
	public void OnRespawn()
	{
		triggerStarted = false;
	}
}
