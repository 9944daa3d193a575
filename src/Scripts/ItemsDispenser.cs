/*
 * Spawns copies of a collectable prefab when something enters its trigger. In Explosion mode it
 * releases all of them at once in a radial burst, and in Canon mode it fires one per interval
 * across a fanned arc. OnTriggerEnter prepares the Canon fan and arms the dispenser, and
 * FixedUpdate then runs the chosen mode's control step while armed. Each item starts at the child
 * named Origin, is handed to the current spawn point, and gets an impulse along Origin's x axis
 * rotated about world z.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/Item/Atributes/Items Dispenser (Dispensador de Items)")]
[RequireComponent(typeof(ItemCollectable))]
public class ItemsDispenser : MonoBehaviour 
{
	public TGenerationType GenType = TGenerationType.Explosion;
	public int itemsNumber;
	public ItemCollectable itemsType;
	public float itemsCatchDelayTime;	
	public float timeBetweenItems;
	public float impulseForce;
	public float aleatoriousImpulseForceRange;
	public float generationRadious = 1;
	public float generationAngle;
	public bool aleatoriousAngle;

	private bool m_swStarted;
	private float m_iniTime;
	private Vector3 m_impulseDir;
	private float m_degreeIncrement;
	private float m_currentDegrees;
	private GameObject m_origin;
	private Vector3 m_ejez = new Vector3(0, 0, 1);	
	private Vector3 m_ejex = new Vector3(1, 0, 0);
	
	public void Awake() 
	{
		// Sized from the starting count and interval, e.g. 5 items 0.2 s apart gives 1 s.
		GetComponent<ItemCollectable>().destroyDelayTime = itemsNumber * timeBetweenItems;
		
		// Throws if no child named Origin exists, since Find then returns null.
		m_origin = transform.Find("Origin").gameObject;
	}
	
	void OnTriggerEnter(Collider collider) 
	{
		
		
		switch (GenType) 
		{
			case TGenerationType.Explosion:			break;
			case TGenerationType.Canon:				TipoCanonInit();				break;
			default:	
			break;
		}
		
		// Once emptied, later trigger entries leave the dispenser idle.
		if (itemsNumber > 0)
		{
			m_swStarted = true;
		}
	}
	
	void FixedUpdate() 
	{
		if (m_swStarted)
		{
			switch (GenType) 
			{
				case TGenerationType.Explosion:			TipoExplosionControl();			break;
				case TGenerationType.Canon:				TipoCanonControl();				break;
				default:													
				break;
			}
		}
	}
	
	/* -----------------------------------------------------------------
	 *                CANON
	 * -----------------------------------------------------------------*/
	void TipoCanonInit()
	{
		m_degreeIncrement = 0;
		if (itemsNumber > 1)
		{
			// Both ends of the arc get an item, e.g. 90 degrees and 4 items gives steps of 30 at
			// -45, -15, 15 and 45.
			m_degreeIncrement = generationAngle/(itemsNumber - 1);
		}
		m_currentDegrees = - generationAngle/2;
		m_ejex = new Vector3(1, 0, 0);
		// Puts Origin's local x axis into world space so the fan follows Origin's rotation.
		m_ejex = m_origin.transform.localToWorldMatrix.MultiplyVector(m_ejex);
	}
	
	void TipoCanonControl()
	{
		// m_iniTime starts at zero, so the first shot waits until game time passes
		// timeBetweenItems.
		if ((itemsNumber > 0) && Time.time - m_iniTime > timeBetweenItems)
		{
			TipoCanonLaunch();
		}
			
	}
	
	void TipoCanonLaunch()
	{
		ItemCollectable newItem = GenerateCollectableItem();
		
		if (aleatoriousAngle)
		{
			m_currentDegrees = Random.Range(- generationAngle/2, generationAngle/2);
		}
		// Rotating about world z keeps every launch direction in the world XY plane.
		m_impulseDir = Quaternion.AngleAxis(m_currentDegrees, m_ejez) * m_ejex;
		m_impulseDir = m_impulseDir * impulseForce;
		
		newItem.rigidbody.AddForce(m_impulseDir, ForceMode.Impulse);
		
		if (aleatoriousAngle == false)
		{
			m_currentDegrees += m_degreeIncrement;
		}
		
		itemsNumber--;
		
		m_iniTime = Time.time;
	}
	
	private ItemCollectable GenerateCollectableItem()
	{
		SpawnPoint spawnPoint = Globals.game.spawnPointManager.GetCurrent();
		
		ItemCollectable item = (ItemCollectable) Instantiate(itemsType, m_origin.transform.position, m_origin.transform.rotation);
		item.dinamicItem = true;
		item.catchDelayTime = itemsCatchDelayTime;
		item.respawnWhenSpidyDie = false;
		
		spawnPoint.OnItemCollectableGenerated(item);

		return item;  
	}
	/* -----------------------------------------------------------------
	 *                EXPLOSION
	 * -----------------------------------------------------------------*/
	void TipoExplosionControl()
	{
		
		if((itemsNumber > 0) && Time.time - m_iniTime > timeBetweenItems)
		{
			if (generationAngle < 0.000001f)
			{
				// A zero angle becomes a full circle, and the field keeps 360 afterwards.
				generationAngle = 360f;
			}
			
			//Incremento en cada iteracion
			float increment = 0;
			if (itemsNumber > 1)
			{
				// A full circle divides by the count so the last item doesn't overlap the first,
				// e.g. 360 degrees and 4 items gives 90-degree steps.
				increment = generationAngle/(generationAngle >= 360f ? itemsNumber : itemsNumber - 1);
			}
			//Posicion de lanzamiento
			m_currentDegrees = - generationAngle/2;
			m_ejex = new Vector3(1, 0, 0);
			m_ejex = m_origin.transform.localToWorldMatrix.MultiplyVector(m_ejex);
			
			for (int i = 0; i < itemsNumber; i++)
			{
				ItemCollectable newItem = GenerateCollectableItem();
				
				m_impulseDir = Quaternion.AngleAxis(m_currentDegrees, m_ejez) * m_ejex;
				//Generacion radial
				newItem.transform.position += m_impulseDir * generationRadious;
				
				// Force varies by half the range either side, e.g. 10 with range 4 gives 8 to 12.
				float currentForce = impulseForce + Random.Range(- aleatoriousImpulseForceRange/2, aleatoriousImpulseForceRange/2);
				
				m_impulseDir = m_impulseDir * currentForce;
			
				newItem.rigidbody.AddForce(m_impulseDir, ForceMode.Impulse);
				
				m_currentDegrees += increment;
			}
			
			// The burst spawns everything in one step, so the dispenser is emptied and disarmed.
			itemsNumber = 0;
			m_swStarted = false;
		}
	}
	
	
	/// <summary>
	/// Keeps the remaining count, so a later trigger entry rearms it.
	/// </summary>
	public void Stop() 
	{
		m_swStarted = false;
	}
}
