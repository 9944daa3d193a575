using UnityEngine;

/// <summary>
/// Snapshots the pose and rigidbody settings, then writes them back after RestoreTransform,
/// optionally holding the body with huge drag for dragBrakeTime seconds.
/// </summary>
[AddComponentMenu("- Enigma -/Item/Atributes/Restorable transform")]
public class RestorableTransform : MonoBehaviour
{
    public bool restoreTransform = false;
    public bool swDragBrake = false;
    public float dragBrakeTime;
    
    private Vector3 InitialPosition;
    private Quaternion InitialRotation;
    private Vector3 InitialScale;
    private bool InitialGravity;
    private bool InitialKinematic;
   
    private bool restoringTransform = false;
    
	private float InitialDrag;	
	private float InitialAngularDrag;
	private float InitialMass;
	private float currentTime;

	
    // Use this for initialization
    void Start ()
	{
	}
    
    /// <summary>
    /// Without a rigidbody, only the pose is captured and the physics snapshot keeps default
    /// values.
    /// </summary>
    public void Awake()
    {
        InitialPosition = this.transform.position;
        InitialRotation = this.transform.rotation;
        InitialScale = this.transform.localScale;

        if (this.rigidbody != null)
        {
            InitialGravity = this.rigidbody.useGravity;
            InitialKinematic = this.rigidbody.isKinematic;

            InitialDrag = this.rigidbody.drag;
            InitialAngularDrag = this.rigidbody.angularDrag;
            InitialMass = this.rigidbody.mass;
        }
    }

    /**
     * Porque asi al crear objetos por script dan Pose de que funcionan, ya que Awake y Start no se ejecutan hasta al cabo de una decima
     * de segundo o dos
     */
    public void FixAwakeValues()
    {
        // Retakes the snapshot from the current state, replacing what Awake captured and any
        // values from SetWaterParams.
        InitialPosition = this.transform.position;
        InitialRotation = this.transform.rotation;
        InitialScale = this.transform.localScale;

        if (this.rigidbody != null)
        {
            InitialGravity = this.rigidbody.useGravity;
            InitialKinematic = this.rigidbody.isKinematic;

            InitialDrag = this.rigidbody.drag;
            InitialAngularDrag = this.rigidbody.angularDrag;
            InitialMass = this.rigidbody.mass;
        }

		//spidy no saca las demos que lo matan a la 2a neurona
		if(this.rigidbody != null && this.rigidbody.IsSleeping() ){
			this.rigidbody.WakeUp();
		}
		

		
    }

    // Update is called once per frame
    void Update()
    {		
    }

    /// <summary>
    /// Only RestoreTransform sets restoringTransform. Without swDragBrake the restore takes one
    /// step. With it, the pose is rewritten every step until currentTime passes dragBrakeTime.
    /// Example: dragBrakeTime 0.09 with a 0.02 s fixed step ends on the sixth step, when
    /// currentTime is 0.10.
    /// </summary>
    void FixedUpdate()
    {
        if (restoringTransform)
        {
			if(swDragBrake)
			{
		        if (this.rigidbody != null)
		        {
		        	// A drag of 1e13 keeps the body from drifting between rewrites.
		        	this.rigidbody.drag  = 1e13f;
		        }
	            if (currentTime > dragBrakeTime)  
				{
			        if (this.rigidbody != null)
			        {
						this.rigidbody.drag = InitialDrag;
						
						currentTime = 0.0f;
					}
					restoringTransform = false;				
				}
				else
				{
					currentTime += Time.deltaTime;
				}
			}
			else
			{
				restoringTransform = false;
			}

            // The pose is restored only when there is a rigidbody. The respawn callbacks below run
            // either way.
            if (this.rigidbody != null)
            {
                this.transform.position = InitialPosition;
                this.transform.rotation = InitialRotation;
                this.transform.localScale = InitialScale;
                this.rigidbody.useGravity = InitialGravity;
                this.rigidbody.isKinematic = InitialKinematic;
                // While the brake is still running, the 1e13 drag stays in place.
                if (!restoringTransform)
                    this.rigidbody.drag = InitialDrag;
                this.rigidbody.angularDrag = InitialAngularDrag;
                this.rigidbody.mass = InitialMass;

                if (!this.rigidbody.isKinematic)
                {
                    this.rigidbody.velocity = new Vector3(0, 0, 0);
                }

                // Si tenemos la gravedad desactivada o es kinematico, lo dormimos, de este modo podremos salir del bloqueo "Can´t wake kinematic body" cuando
				// Reseteemos y queramos que se active nuevamente
                if (InitialKinematic || !InitialGravity)
                {
		                if (!this.rigidbody.isKinematic)
					    {					
						    this.rigidbody.velocity = Vector3.zero;
		                }
						
					    this.rigidbody.Sleep();
		         }
            }
			
			//reiniciar la velocidad del spline para que vuelva a empezar
			SplineController tmpSpl = this.GetComponent<SplineController>();
			// These callbacks run on every step of a drag-braked restore, not just once.
			if(tmpSpl) {
				tmpSpl.OnRespawn();
			}
			
			// Resetea el estado del NPCBase; Misma cutrada que en el splinecontroller
			ObjectClass tmpObjectClass = this.GetComponent<ObjectClass>();		
			if(tmpObjectClass) {
				if(tmpObjectClass.classType == ObjectClassType.NPC) {
					NPCBase tmpNPCBase = this.gameObject.GetComponent<NPCBase>();	
					if(tmpNPCBase != null) {
						tmpNPCBase.OnRespawn();
					}
				}
			}
			
			if(tmpObjectClass) {
				if(tmpObjectClass.classType == ObjectClassType.Trigger) {
					BigAlienFishShootOnTrigger tmpTrigger = this.gameObject.GetComponent<BigAlienFishShootOnTrigger>();	
					if(tmpTrigger != null) {
						tmpTrigger.OnRespawn();
					}
				}
			}
        }
    }

	
	/// <summary>
	/// Overwrites the snapshot, so the next restore applies these water values instead of the Awake
	/// ones.
	/// </summary>
	public void SetWaterParams(float waterMass, float waterDrag, float waterAngularDrag)
	{
		this.InitialMass = waterMass;
		this.InitialDrag = waterDrag;	
		this.InitialAngularDrag = waterAngularDrag;
	}

    /// <summary>
    /// Does nothing unless restoreTransform is set. Calling it again restarts the brake timer.
    /// </summary>
    public void RestoreTransform()
    {
        if (restoreTransform)
        {
			restoringTransform = true;
		    currentTime =0.0f;
			
        }
    }
}
