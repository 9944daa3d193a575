/*
 * Makes each listed BigAlienFish shoot at whatever activated this trigger volume, and keeps each
 * fish told whether it is inside the volume. Entry by the object named "Player Spidy" (when Spidy
 * is set) or by the collider of any Activators entry records that object and the time. Fish with
 * almost no delay start at once, and Update starts the others once their delay has passed. Exit
 * stops every fish and tells it whether the player is still inside. Enter, exit and every frame
 * also mark as in zone any fish whose bounds overlap this volume.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/Item/BigAlienFish ShootOnTrigger - El NPC atacara a spidy manteniendo la distancia)")]
public class BigAlienFishShootOnTrigger : MonoBehaviour {
	
	[System.Serializable]
	public class TOACTIVATE {                          
		public BigAlienFish prop;
		public float DelayTime = 0f;
	}
	
	
	public TOACTIVATE[] ItemsToActivate = new TOACTIVATE[1];	
	
	/// <summary>
	/// Set on activation and cleared only by OnRespawn in this class; it gates the delayed
	/// StartShoot calls and the bounds check.
	/// </summary>
	bool triggerStarted = false;
	float initime = 0.0f;
	public GameObject[] Activators = new GameObject[0];
	public bool Spidy = true;
	public bool ReturnToOrigin = true;
	GameObject m_currentActivator;
	/// <summary>
	/// True while the player is inside; passed to each fish through TargetInZone on entry and exit.
	/// </summary>
	bool swSpidyInside;
	
	void Awake(){

		// Null entries are only logged here; they stay in the list, and every later loop skips
		// them and logs again.
		foreach (TOACTIVATE item in ItemsToActivate){
			if (item.prop == null){
				Debug.LogError("BigAlienFishShootOnTrigger ERROR -- BigAlienFish eliminado del escenario y no de la lista del trigger");
			}
		}
		
		triggerStarted = false;
		swSpidyInside = false;
	}
		
	void OnTriggerEnter(Collider other){		
		bool swActivate = false;
		// The player is recognised by object name, so an object with any other name can activate
		// only through Activators.
		if (other.name == "Player Spidy" && Spidy) 
		{
			swActivate = true;
			swSpidyInside = true;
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
            // Example: entry at Time.time 10 with DelayTime 2 starts that fish on the first frame
            // after 12.
            initime = Time.time;	 		
			foreach (TOACTIVATE item in ItemsToActivate){
				if (item.prop != null){
					if (item.DelayTime < 0.01f){
						item.prop.StartShoot(m_currentActivator);
						item.prop.TargetInZone(swSpidyInside);
					}
				} else {
					Debug.LogError("--BigAlienFishShootOnTrigger ERROR -- Mosquito eliminado del escenario y no de la lista del trigger");
				}
			}
		}
		
		// Runs for any collider once started, including the fish themselves, so a fish whose
		// collider enters the volume gets InZone(true).
		if (triggerStarted)
		{
			foreach (TOACTIVATE item in ItemsToActivate)
			{
				if (item.prop != null){
					if (other.gameObject == item.prop.gameObject)
					{	
						item.prop.InZone(true);
					}
				} else {
					Debug.LogError("--BigAlienFishShootOnTrigger ERROR -- Mosquito eliminado del escenario y no de la lista del trigger");
				}
            }
        }		
		
		AvoidFishGoesOutOfLimits();
	}
	
	void Update(){
		if (triggerStarted) 
		{			
			foreach (TOACTIVATE item in ItemsToActivate)
			{        
				if (item.prop != null){
					if ((Time.time - initime) > item.DelayTime)
					{
						// Called again on every later frame for each fish past its delay, always
						// with the last recorded activator.
						item.prop.StartShoot(m_currentActivator);		
					}
				} else {
					Debug.LogError("--BigAlienFishShootOnTrigger ERROR -- Mosquito eliminado del escenario y no de la lista del trigger");
				}
			}
        } 
		
		AvoidFishGoesOutOfLimits();
	}
	
	/// <summary>
	/// Only ever sets InZone(true); InZone(false) comes from OnTriggerExit when a fish's own
	/// collider leaves. The test uses axis-aligned bounding boxes, so boxes that overlap count even
	/// when the colliders do not touch.
	/// </summary>
	void AvoidFishGoesOutOfLimits(){
		
		if (triggerStarted)
		{
			foreach (TOACTIVATE item in ItemsToActivate)
			{
				if (item.prop != null){
					bool swIntersect = this.gameObject.collider.bounds.Intersects(item.prop.collider.bounds);
					if (swIntersect){	
						item.prop.InZone(true);
					}
				} else {
					Debug.LogError("--BigAlienFishShootOnTrigger ERROR -- Mosquito eliminado del escenario y no de la lista del trigger");
				}
			}
		}
	}
	
	void OnTriggerExit(Collider other){

		bool swDeactivate = false;
		if (other.name == "Player Spidy" && Spidy){
			// Cleared before the loop below so that TargetInZone tells each fish the player has
			// left.
			swSpidyInside = false;
			swDeactivate =  true;	
		}
		if (swDeactivate == false) {
			foreach (GameObject item in Activators)			
				if (item != null ){
					if (item.collider.Equals(other))
						swDeactivate =  true;
				}
		}
		if (swDeactivate) {
			foreach (TOACTIVATE item in ItemsToActivate)
			{
				if (item.prop != null){
					// Stops every fish at once, whatever its DelayTime.
					item.prop.StopShoot();
					item.prop.TargetInZone(swSpidyInside);
				} else {
					Debug.LogError("--BigAlienFishShootOnTrigger ERROR -- Mosquito eliminado del escenario y no de la lista del trigger");
				}
			}
		}
		
		foreach (TOACTIVATE item in ItemsToActivate)
		{
			if (item.prop != null){
				if (other.gameObject == item.prop.gameObject)
				{	
					item.prop.InZone(false);
				}
			} else {
				Debug.LogError("--BigAlienFishShootOnTrigger ERROR -- Mosquito eliminado del escenario y no de la lista del trigger");
			}
        }		
		
		// Runs after the InZone(false) above, so a fish whose bounds still overlap is set back to
		// in zone.
		AvoidFishGoesOutOfLimits();
	}
	
	/// <summary>
	/// Makes the next entry start the activation again, with a new start time.
	/// </summary>
	public void OnRespawn() {
		swSpidyInside = false;
		triggerStarted = false;
	}
}
