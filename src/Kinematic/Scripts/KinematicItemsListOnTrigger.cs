/*
 * Holds a list of props frozen as kinematic in Awake and lets them fall once the player (when
 * Spidy is set) or one of the Activators enters the trigger. OnTriggerEnter starts a shared timer
 * in initime and frees zero-delay props at once. Update then frees each prop whose delay has
 * passed and pushes it down, until a frame frees as many props as the array has slots. OnRespawn
 * only clears the running flag.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/Item/Kinematic Items List On Trigger (Trigger para aplicar gravedad a lista de objetos)")]
[RequireComponent(typeof (BoxCollider))]
[RequireComponent(typeof (DrawGizmoIcon))]
public class KinematicItemsListOnTrigger : MonoBehaviour {
	private bool triggerStarted;
	private float initime;
	
	[System.Serializable]
	public class KILOT
	{
		public GameObject prop;
		public float DelayTime;
	}
	
	/// <summary>
	/// Each entry pairs a prop with the seconds after triggering before it drops; entries whose
	/// prop is gone are logged and skipped.
	/// </summary>
	public KILOT[] ItemsToActivate = new KILOT[2]; 
	public bool Spidy = true;
	public GameObject[] Activators = new GameObject[0];
	
	void Awake () 
	{
		//Inicializamos los rigidbodies a kinematic
		foreach (KILOT item in ItemsToActivate)
		{
			if(item != null)
			{
				if(item.prop == null)
				{
					Debug.LogWarning("¡¡¡¡¡¡¡¡¡¡¡¡¡¡¡¡Nico - Hay un objeto que se ha borrado de la lista del trigger Kinematic Item List On Trigger -!!!!!!!!!!");
				}
				else
				{
					Debug.LogWarning("Items to Activate: " + item.prop.name);
					item.prop.rigidbody.isKinematic = true;
					RestorableTransform rT = item.prop.gameObject.GetComponent<RestorableTransform>();
					if(rT != null)
					{
						rT.FixAwakeValues();
					}
				}
			}
		}
	}
	
	void Start () 
	{
		
	}
	
	void OnTriggerEnter(Collider other)
	{
		bool valid = false;
		if( other.name == "Player Spidy")
		{
			if(Spidy)
			{
				valid = true;
			}
		}
		if(!valid)
		{
			foreach (GameObject act in Activators )
			{
				if(act)
				{
					// Compares the entering collider with each activator's collider; any match
					// makes the entry valid.
					if( act.collider.Equals(other) )
					{
						valid = true;
					}
				}
			}
		}
		if(valid)
		{
			triggerStarted = true;
			initime = Time.time;
			foreach (KILOT item in ItemsToActivate)
			{
				if(item != null)
				{
					if(item.DelayTime == 0)
					{
						if(item.prop != null)
						{
							item.prop.rigidbody.isKinematic = false;
						}else{
							Debug.LogWarning("¡¡¡¡¡¡¡¡¡¡¡¡¡¡¡¡Nico - Hay un objeto que se ha borrado de la lista del trigger Kinematic Item List On Trigger -!!!!!!!!!!");
						}
					}
				}
			}
		}
	}
	
	void Update ()
	{	
		int count = 0;
		if(triggerStarted)
		{
			foreach (KILOT item in ItemsToActivate)
			{
				if(item != null)
				{
					// The comparison is strict, so with DelayTime 1.5 a prop is freed on the first
					// frame more than 1.5 s after entry. Props already freed get the downward
					// force again every frame until the flag clears.
					if(Time.time - initime > item.DelayTime)
					{
						if(item.prop != null)
						{
							item.prop.rigidbody.isKinematic = false;
							item.prop.rigidbody.AddForce(Vector3.down);
							count ++;
						}else{
							Debug.LogWarning("¡¡¡¡¡¡¡¡¡¡¡¡¡¡¡¡Nico - Hay un objeto que se ha borrado de la lista del trigger Kinematic Item List On Trigger -!!!!!!!!!!");
						}
					}
				}
			}
			// count is rebuilt each frame and only counts slots whose prop exists and whose delay
			// has passed, so the loop ends in the frame where all slots qualify.
			if(count == ItemsToActivate.Length)
			{
				triggerStarted = false;
			}
		}
	}
	
	public void OnRespawn()
	{
		// Stops Update from freeing more props; props already freed stay non-kinematic.
		triggerStarted = false;
	}
}
