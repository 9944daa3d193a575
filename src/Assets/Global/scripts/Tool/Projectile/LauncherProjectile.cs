/*
 * Fires fans of projectiles from startPosition while the player object is inside this trigger.
 * OnTriggerEnter fires at once and starts a timer. Update fires again after each cadence interval.
 * Before each shot, SetVariables works out the aim direction and the start angle and step of the
 * fan. It can fire through an animation, the parent's NPCBase, or Launch. Launch spends the fan
 * angles that SetVariables prepared.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/Item/Atributes/LauncherProjectile (Lanzador de Proyectiles para asociarlo con un Trigger)")]
public class LauncherProjectile : MonoBehaviour 
{
	public int velocity;
	private bool useKinematics;
	public GameObject projectilePrefab;
	public Transform startPosition;
	public Transform targetPosition;
	public bool fireToTarget = true;
	public int projectileNumber = 1;
	/// <summary>
	/// When set, firing only plays this animation, and Launch is left to whatever that animation
	/// triggers.
	/// </summary>
	public Animation launchAnimation;								// Evento "Launch" animation
	public bool LaunchFSMachine;									// Evento "Launch" para este GameObject del machinaState que lance este GameObject
	public float generationRadious = 4.0f;							// Radio desde el "Fish" por donde se generaran los proyectiles 
																	// Sirve para que los proyectiles no salgan todos por el mismo sitio ya que el cañon mide 2 metros y los pez pegado a el lanzan por su centro.
	public float generationAngle = 0.0f;							// Angulo del cono de generacion (en grados)
	/// <summary>
	/// Seconds between repeat shots. At 0 or below, only the shot on entry happens.
	/// </summary>
	public float cadence = 0f;

	private float m_initime = 0.0f;

	// COSHAS PARA EL LANZAMIENTO DE VARIOS PROYECTILES POR NO SE CUANTO
	private Vector3 m_projectileDir;
	/// <summary>
	/// Angle in degrees of the next projectile, measured from the x axis around z. Launch advances
	/// it.
	/// </summary>
	private float m_currentDegrees;
	private float m_degreeIncrement;

	Vector3 m_ejex = new Vector3(1.0f, 0.0f, 0.0f);
	Vector3 m_ejez = new Vector3(0.0f, 0.0f, 1.0f);

	private bool m_swInsideCone = false;
	
	private bool isSpidyOnTrigger = false;
	private Collider spidyCollider;

	void Start()
	{
		if(targetPosition == null) {
			// Falls back to the object named "Player Spidy" when no target is assigned.
			targetPosition = GameObject.Find("Player Spidy").transform;
		}
		// Keeps the launcher on the z = 0 plane.
		this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, 0);

	}

	void Update() 
	{
		if(isSpidyOnTrigger) {
			m_initime += Time.deltaTime;
			// For example, with a cadence of 2, a shot is tried once more than 2 seconds have
			// passed since the last one.
			if(cadence > 0.0001f && m_initime>cadence) {

				SetVariables();
				m_swInsideCone = false;
				if(fireToTarget && generationAngle > 0.0001f ) {
					Vector3 tarPos = spidyCollider.transform.position - startPosition.transform.position;
					tarPos.Normalize();
					float angle = Vector3.Angle(m_projectileDir, tarPos);
					if(Mathf.Abs(angle) > generationAngle/2.0f) {
						m_swInsideCone = false;
						// Returning here skips the timer reset, so the cone check is repeated
						// every frame until the player is inside it.
						return;	
					}
					else {
						m_swInsideCone = true;
					}
				}
					
				if (launchAnimation)
				{
					launchAnimation.Play();
				}
				else if(LaunchFSMachine) {
					// Needs a parent, because the NPCBase is looked up on the parent.
					NPCBase tmpStateMachine = this.transform.parent.gameObject.GetComponent<NPCBase>();
					if(tmpStateMachine != null) {
						tmpStateMachine.Launch();
					}
				}
				else 
				{
					Launch();
				}
				m_initime = 0;
			}
		}
	}
	

	
	/// <summary>
	/// Fills m_projectileDir, m_currentDegrees and m_degreeIncrement, and must run before Launch or
	/// gizmo drawing.
	/// </summary>
	void SetVariables()
	{
		// Cojemos la direccion hacia la controleemos el angulo del cono
		if(fireToTarget) {
			
			// A zero cone means aim straight at the target.
			if(targetPosition!=null && Mathf.Abs(generationAngle)<0.0001f) {
				m_projectileDir = (targetPosition.position - startPosition.position).normalized;
			} 
			else if(Mathf.Abs(generationAngle)>0.0f && targetPosition!=null) {
				Vector3 tarPos = targetPosition.transform.position - startPosition.transform.position;
				tarPos.Normalize();

				// The launcher's local x axis in world space is the centre of the cone. The target
				// is used only when it lies within half the cone angle of that axis.
				Vector3 dir = this.transform.localToWorldMatrix.MultiplyVector( m_ejex );
				float angle = Vector3.Angle(dir, tarPos);
				if(Mathf.Abs(angle) > generationAngle/2.0f) {
					m_projectileDir = dir;
				}
				else {
					if(targetPosition != null) {
						m_projectileDir = (targetPosition.position - startPosition.position).normalized;
					}
				}
			}
		}
		else {
			m_projectileDir = this.transform.localToWorldMatrix.MultiplyVector( m_ejex );
		}


		if (projectileNumber > 1) 
		{	
			m_currentDegrees = -(generationAngle / 2.0f);
			// Spreads the projectiles evenly across the cone. For example, an angle of 60 with 3
			// projectiles starts at -30 and steps by 30, giving -30, 0 and +30.
			m_degreeIncrement = generationAngle / (projectileNumber -1);
		}
		else
		{
			m_currentDegrees = 0;
			m_degreeIncrement = 0;
		}
				
		// Turns the aim direction into an angle in the XY plane, e.g. (0,1,0) gives 90, so the fan
		// above becomes 60, 90 and 120.
		float degree = (float)(System.Math.Atan2(m_projectileDir.y, m_projectileDir.x) * Mathf.Rad2Deg);
		m_currentDegrees = degree + m_currentDegrees;
	}


	/// <summary>
	/// Spawns projectileNumber projectiles starting at m_currentDegrees. Calling it again without
	/// SetVariables continues the fan from where it stopped.
	/// </summary>
	public void Launch() 
	{
		for (int i=0; i<projectileNumber; i++)
		{
			Vector3 newDir = Quaternion.AngleAxis(m_currentDegrees, m_ejez) * m_ejex;
			GameObject newObject;


			// Each projectile starts generationRadious units out along its own direction, so they
			// do not all appear at one point.
			Vector3 projectileStartPosition = startPosition.transform.position + newDir * generationRadious;
			// The aim point lies along the projectile's own direction, at the same distance as the
			// real target.
			Vector3 projectileTargetPosition = startPosition.transform.position + newDir * (targetPosition.position - startPosition.position).magnitude;
			newObject = (GameObject)Instantiate(projectilePrefab.gameObject, projectileStartPosition, Quaternion.AngleAxis(m_currentDegrees, m_ejez));
            newObject.transform.parent = Globals.game.instancesTransform;

			SpawnPoint currentSpawnPoint = Globals.game.spawnPointManager.GetCurrent(); 
			// Registers the projectile with the current spawn point.
			currentSpawnPoint.OnDinamicGameObjectGenerated(newObject);

			Projectile ammunition = (Projectile)newObject.GetComponent("Projectile");
			ammunition.SetParameters(velocity, projectileStartPosition, projectileTargetPosition, useKinematics);

			m_currentDegrees += m_degreeIncrement;
		}
	}



	public void OnDrawGizmosSelected()
	{
		// Recomputes the fan so the editor lines match what Launch would fire; it needs
		// startPosition to be assigned.
		SetVariables();

		for (int i=0; i<projectileNumber; i++)
		{
			Vector3 newDir = Quaternion.AngleAxis(m_currentDegrees, m_ejez) * m_ejex;
			Vector3 lineStartPosition = startPosition.transform.position + newDir * generationRadious;

			if(targetPosition != null) {
				Vector3 lineTargetPosition = startPosition.transform.position + newDir * (targetPosition.position - startPosition.position).magnitude;
				Gizmos.DrawLine(lineStartPosition, lineTargetPosition);
			}
			
			m_currentDegrees += m_degreeIncrement;
		}
	}


    private void OnTriggerEnter(Collider collider) 
    {


		SetVariables();

        // The player is recognised only by this exact object name.
        if (collider.gameObject.name == "Player Spidy")
        {
			isSpidyOnTrigger = true;
			spidyCollider = collider;

			m_swInsideCone = false;

			if(fireToTarget && generationAngle > 0.0001f ) {
				Vector3 tarPos = collider.transform.position - startPosition.transform.position;
				tarPos.Normalize();

				float angle = Vector3.Angle(m_projectileDir, tarPos);
				if(Mathf.Abs(angle) > generationAngle/2.0f) {
					m_swInsideCone = false;
					// An early return leaves m_initime as it is, so Update's cadence timer keeps
					// running.
					return;	
				}
				else {
					m_swInsideCone = true;
				}
			}				
			


			if (launchAnimation)
			{
				launchAnimation.Play();
			}
			else if(LaunchFSMachine) {
				NPCBase tmpStateMachine = this.transform.parent.gameObject.GetComponent<NPCBase>();
				// Unlike Update, this entry path also requires the state machine to report that it
				// is ready.
				if(tmpStateMachine != null && tmpStateMachine.IsReadyToLaunch())  {
					tmpStateMachine.Launch();
				}
				else {
					return;
				}
			}
			else 
			{
				Launch();
			}
			
			// Siempre al inicio para que dispare
			m_initime = 0;			
        }
    }

    private void OnTriggerExit(Collider collider) 
    {
        if (collider.gameObject.name == "Player Spidy")
        {
			isSpidyOnTrigger = false;
        }
    }

	/// <summary>
	/// Returns the radius of a SphereCollider on this object, or 0 when there is none.
	/// </summary>
	public float GetColiderRad() 
	{
		SphereCollider tmpCollider = this.gameObject.GetComponent<SphereCollider>();
		if (tmpCollider) 
		{
			return (tmpCollider.radius);
		}
		return 0.0f;
	}

}
