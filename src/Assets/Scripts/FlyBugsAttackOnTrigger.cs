/*
 * Sends the listed flying bugs after whatever activated this trigger. Activation works as in the
 * fish trigger: the player by name, or any Activators collider. It records the activator and the
 * time, starts bugs with almost no delay at once, and lets Update start the rest after their
 * DelayTime. Exit of the player or an activator clears the started state and calls
 * StopPursuit(ReturnToOrigin) on every bug. If any bug has a child named "AlienFish", each idle
 * frame compares each bug's top edge with the top of this volume and tells the bug through InZone.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/Item/FlyBugsAttackOnTrigger - Spidy sera atacado por los insectos asociados al trigger)")]

public class FlyBugsAttackOnTrigger : MonoBehaviour {
	
	[System.Serializable]
	public class TOACTIVATE {                          
		public FlyingBugBase prop;
		public float DelayTime = 0f;
	}
	
	
	public TOACTIVATE[] ItemsToActivate = new TOACTIVATE[1];	
	
	bool triggerStarted = false;
	float initime = 0.0f;
	public GameObject[] Activators = new GameObject[0];
	public bool Spidy = true;
	public bool ReturnToOrigin = true;
	GameObject m_currentActivator;
	/// <summary>
	/// Set in Awake and never changed afterwards; it turns on the height check in Update.
	/// </summary>
	bool m_swFishes = false;
	Vector3 BoundsMax;
	Vector3 BoundsMin;
	Vector3 FishMax;
	Vector3 FishMin;
	bool swFishInLimits;
	
	void Awake()
	{
		foreach (TOACTIVATE item in ItemsToActivate){
			if (item.prop == null){
				Debug.LogError("FlyBugsAttackOnTrigger ERROR -- Mosquito eliminado del escenario y no de la lista del trigger");
			}
			else{
				// Transform.Find with a plain name looks only at direct children.
				if (item.prop.gameObject.transform.Find("AlienFish") != null) m_swFishes = true;
			}
		}
	}
		
	void OnTriggerEnter(Collider other)
	{
		bool swActivate = false;

		if (other.name == "Player Spidy" && Spidy) 
		{
			swActivate =  true;
		}

		if (swActivate == false) {
			foreach (GameObject item in Activators) 
			{
				if (item != null){
					if (item.collider.Equals(other)){
						swActivate =  true;
					} 
				}
			}
		}

		if (swActivate == true)
		{
			m_currentActivator = other.gameObject;
            triggerStarted = true;
            initime = Time.time;	 		
			foreach (TOACTIVATE item in ItemsToActivate){
				if (item.prop != null){
					if (item.DelayTime < 0.01f){
						// Bugs with longer delays are started later by Update.
						item.prop.StartPursuit(m_currentActivator);
					}
				} else {
					Debug.LogError("--FlyBugsAttackOnTrigger ERROR -- Mosquito eliminado del escenario y no de la lista del trigger");
				}
			}
		}
	}
	
	void Update(){		
		
		if (triggerStarted)
		{			
			foreach (TOACTIVATE item in ItemsToActivate){        
				if (item.prop != null){
					// Example: activation at Time.time 3 with DelayTime 1.5 starts pursuit on the
					// first frame after 4.5; after that, StartPursuit is called every frame.
					if ((Time.time - initime) > item.DelayTime)
					{
						item.prop.StartPursuit(m_currentActivator);		
					}
				} else {
					Debug.LogError("--FlyBugsAttackOnTrigger ERROR -- Mosquito eliminado del escenario y no de la lista del trigger");
				}
			}
        }

		// The height check runs only while not activated, so during a pursuit InZone is not
		// updated here.
		if (m_swFishes && !triggerStarted){
			AvoidFishGoesOutOfLimits();
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		bool swDeactivate = false;
		if (other.name == "Player Spidy" && Spidy) 
		{
			swDeactivate =  true;						
		}
		if (swDeactivate == false) {
			foreach (GameObject item in Activators) 
			{
				if (item){
					if (item.collider.Equals(other))
						swDeactivate =  true;
				}
			}
		}

		if (swDeactivate) 
		{
			// Clearing this stops the per-frame StartPursuit calls in Update, and every bug stops
			// at once whatever its DelayTime.
			triggerStarted = false;
			foreach (TOACTIVATE item in ItemsToActivate)
			{
				if (item.prop != null){
					item.prop.StopPursuit(ReturnToOrigin);
				} else {
					Debug.LogError("--FlyBugsAttackOnTrigger ERROR -- Mosquito eliminado del escenario y no de la lista del trigger");
				}
			}
		}
	}
	
	/// <summary>
	/// Clears the started state so Update stops calling StartPursuit until the next entry.
	/// </summary>
	public void OnRespawn() {
		triggerStarted = false;
	}
	
	
	/// <summary>
	/// Tests height only, against the top of this volume. With a volume top of y=5, a bug topping
	/// out at 5.5 gets InZone(false) and one at 4.8 gets InZone(true). Every non-null bug is
	/// tested, not only those with an AlienFish child.
	/// </summary>
	void AvoidFishGoesOutOfLimits(){

		foreach (TOACTIVATE item in ItemsToActivate){
			if (item.prop != null){
				swFishInLimits = true;
				BoundsMax = this.gameObject.collider.bounds.max;
				
				FishMax = item.prop.collider.bounds.max;
				if (FishMax.y > BoundsMax.y){
					swFishInLimits = false;
				}
				if (swFishInLimits) {
					item.prop.InZone(true);				
				}
				else{
					item.prop.InZone(false);
				}
			
			} else {
				Debug.LogError("--BigAlienFishShootOnTrigger ERROR -- Mosquito eliminado del escenario y no de la lista del trigger");
			}
		}

	}
}
