using UnityEngine;

/// <summary>
/// Moves the parent transform, not this object, so this trigger has to sit under the object that is
/// carried.
/// </summary>
[AddComponentMenu("- Enigma -/Item/Atributes/Triggered Lift (Desplaza objeto una distancia X,Y)")]
public class TriggeredLift : MonoBehaviour {
	
	public bool continuousLoop = false;					//	If this property is enabled the item continuously goes from position to position.
	public bool spidyNeededToRun = false;				//	If true spidy needs to be in the trigger zone for the active to be automatic.
	public bool respawnable = true;
	public bool automaticReturn = true;
	
	//------------------------------------------------------
	//		Properties
	//------------------------------------------------------	
	
	public Vector2 displacement;						//Displacement value in X and Y axis	
	public float displacementTime = 2f;					//Displacement time (end to end)
	Vector3 m_originalPosition;							//Parent initialization position, use to respawn
	Vector3 m_initialPosition;							//Start position
	Vector3 m_endPosition;								//End position
	bool m_swStarted = false;							//State of the gimmic
	bool m_swReturning =false;							//State of the gimmic (way)
	float m_initime = 0f;								//Start time
	Vector3 m_direction;								//Direction of the displacement	
	bool m_swSpidyOnBoard = false;						//Indicate if Spidy is on the box
	Vector3 currentPos;								
	GameObject ObjSpidy;									
	
	/// <summary>
	/// Needs a parent. Its position is read once here and is the home point for every leg and for
	/// respawn.
	/// </summary>
	void Awake(){
		//Initialization of variables
		m_originalPosition = transform.parent.transform.position;
		SetStartupValues();
	}
		
	/// <summary>
	/// A looping lift starts at once. OnTriggerEnter never starts it when continuousLoop is set.
	/// </summary>
	void Start () {
		if (continuousLoop){
			m_swStarted = true;
			m_initime = Time.time;
		}
	}
	
	void SetStartupValues(){
		m_initialPosition = m_originalPosition;
		m_endPosition = m_initialPosition + new Vector3(displacement.x, displacement.y, 0); //set new values
		m_direction = m_endPosition - m_initialPosition;
		m_swReturning = false;
	}
	
	void SetReturnValues(){
		m_initialPosition = m_endPosition;
		m_endPosition = m_originalPosition; //set new values
		m_direction = m_endPosition - m_initialPosition;
		m_initime = Time.time;
		m_swReturning = true;
	}
	
	void SetReStartValues(){
		m_initialPosition = m_originalPosition;
		m_endPosition = m_initialPosition + new Vector3(displacement.x, displacement.y, 0); //set new values
		m_direction = m_endPosition - m_initialPosition;
		// Mirrors the elapsed time so the lift turns round where it stands. With displacementTime
		// 2, after 0.5 s of return it is 75% along, and elapsed becomes 1.5, which is also 75%.
		m_initime = (Time.time - (displacementTime	- (Time.time - m_initime)));
		m_swReturning = false;
	}
	
	void SetRevertValues(){
		m_initialPosition = m_originalPosition + new Vector3(displacement.x, displacement.y, 0);
		m_endPosition = m_originalPosition; //set new values
		m_direction = m_endPosition - m_initialPosition;
		// Same mirroring as SetReStartValues, for a lift that was going out. After 0.5 s out of 2
		// it is 25% along, and the return leg resumes at elapsed 1.5.
		m_initime = (Time.time - (displacementTime	- (Time.time - m_initime)));
		m_swStarted = true;
		m_swReturning = true;
	}
	
	//--------------------------------------------------------------------
	// Description:
	//	Detecting collisions
	// Version:
	//	1.0
	//--------------------------------------------------------------------	
	void OnTriggerEnter(Collider collider) {
		// Matches the player only by object name, so renaming that object stops the lift from
		// reacting.
		if (collider.gameObject.name == "Player Spidy" ) {			
			if (!m_swStarted && !continuousLoop){						
				m_swStarted = true;	
				m_initime = Time.time;
			}else if (m_swStarted && spidyNeededToRun && m_swReturning)
				SetReStartValues();
			m_swSpidyOnBoard = true;
			ObjSpidy= collider.gameObject;
			// Player offset from the lift. FixedUpdate uses it to carry the player while standing
			// still.
			currentPos.x = ObjSpidy.transform.position.x - this.transform.parent.position.x;
			currentPos.y = ObjSpidy.transform.position.y- this.transform.parent.position.y;
		}
	}
	
	//--------------------------------------------------------------------
	// Description:
	//	Detecting end of the collision
	// Version:
	//	1.0
	//--------------------------------------------------------------------		
	void OnTriggerExit(Collider collider) {
		if (collider.gameObject.name == "Player Spidy" ) {
			m_swSpidyOnBoard = false;
			if (spidyNeededToRun && !m_swReturning){						
				SetRevertValues();
			}
		}
	}
	
	//--------------------------------------------------------------------
	// Description:
	//	FixedUpdate for physics
	// Version:
	//	1.0
	//--------------------------------------------------------------------		
	void FixedUpdate () {
		if (m_swStarted){
			float elapsedTime = Time.time - m_initime;
			// Snaps to the exact end point, since the last step usually overshoots the leg time.
			if (elapsedTime > displacementTime){
				transform.parent.transform.position = m_endPosition;
				// At the end of a leg the lift runs again only if it loops or the player is still
				// on it. Otherwise it stops with the next leg set to go outward.
				if (automaticReturn || continuousLoop || m_swSpidyOnBoard){ //start return mode
					if (m_swReturning){
						SetStartupValues();
						if (continuousLoop || m_swSpidyOnBoard){
							m_initime = Time.time;
							m_swStarted = true;
						}else{
							m_swStarted = false;
						}
					}else{
						SetReturnValues();
					}
				}else {
					m_swStarted = false;
					SetStartupValues();
				}
			} 
			else transform.parent.transform.position = m_initialPosition + ((m_direction.normalized) * ((elapsedTime / displacementTime) * m_direction.magnitude));
			
		}
		if (m_swSpidyOnBoard) {
			SpidyController spidyControllerScript = ObjSpidy.GetComponent<SpidyController>();
			// While the player moves or jumps, the offset is refreshed instead of being applied,
			// so input is not overridden.
			if (spidyControllerScript.IsMoving() || spidyControllerScript.IsJumping()){
				currentPos.x = ObjSpidy.transform.position.x - this.transform.parent.position.x;
				currentPos.y = ObjSpidy.transform.position.y- this.transform.parent.position.y;
			}
			else if (spidyControllerScript.IsGrounded()){
				float x = (this.gameObject.transform.parent.position.x + currentPos.x);
				float y = (this.gameObject.transform.parent.position.y + currentPos.y);
				Vector3 v3Pos = new Vector3(x, y, ObjSpidy.transform.position.z);
				ObjSpidy.transform.position = v3Pos;
			}
		}
	}
	//--------------------------------------------------------------------
	// Description:
	//	This function is called to reset the gimmick
	// Version:
	//	1.0
	//--------------------------------------------------------------------	
	public void StartRespawn(){
		// Non-respawnable lifts ignore the reset and stay where they are.
		if (respawnable) {
			SetStartupValues();
			transform.parent.transform.position = m_originalPosition;
			m_initime = Time.time;
			if (continuousLoop){
				m_swStarted = true;
			}else{
				m_swStarted = false;	
			}
		}
	}
}
