/*
 * A pickup collected when the object named "Player Spidy" enters its trigger. Collection plays an
 * effect, scores the item and destroys it after destroyDelayTime. The current spawn point decides
 * the points; the item also adds energy, shows a score popup, updates map counters and pays row
 * bonuses at 5, 10, 25 and 50 items. OnItemRestored reverses the energy and counters. A dynamic
 * item can hold back both collection and its solid child collider until catchDelayTime has passed.
 */
using UnityEngine;
using System;

[AddComponentMenu("- Enigma -/Item/Atributes/Item Collectable (Collectable)")]
[RequireComponent(typeof(SphereCollider))]
public class ItemCollectable : MonoBehaviour
{
	public bool respawnWhenSpidyDie = true;
	public int numPoints = 10;
	public AudioClip collectableAudio;
	public GameObject collectableEffect;
	public int numEnergyPoints = 0;
	public ScoreItem scoreEffect;
	public ScoreBonusItem scoreBonusEffect;
	public bool forceBeginFibonacci;
	public bool nextBallIsFibonacci;
	
	//Parametros para activacion dinamica
	[NonSerialized]
	public bool dinamicItem = false;	//Sw para saber que es un item dinamico
	/// <summary>
	/// Any value above 0.001 blocks collection and keeps SecondCollider off until Update counts it
	/// down and sets it to 0.
	/// </summary>
	[NonSerialized]
	public float catchDelayTime = 0;	//Tiempo para activarse
	[NonSerialized]
	public float destroyDelayTime = 0;	//Tiempo para destruirse
	/// <summary>
	/// Advances only for a dynamic item with a pending catch delay.
	/// </summary>
	private float currentTime = 0;
	
	/// <summary>
	/// Holds the last non-trigger collider found on this object or its children when Start runs. It
	/// stays null if every collider is a trigger.
	/// </summary>
	private Collider SecondCollider;
	
	/// <summary>
	/// The authored radius, recorded in Awake so OnItemRestored can put it back.
	/// </summary>
	public float sphereColliderRadius;
	
	/// <summary>
	/// Set on collection, so that entering the trigger again during destroyDelayTime does not
	/// collect the item twice.
	/// </summary>
	private bool m_swLaunched;
	
	/// <summary>
	/// These are static, so every item shares them, and nothing here clears them.
	/// </summary>
	public static bool m_alreadyGot10InRow = false;
	public static bool m_alreadyGot150000 = false;
	
	void Awake()
	{
		SphereCollider sphereCollider = GetComponent(typeof(SphereCollider)) as SphereCollider;
		sphereColliderRadius = sphereCollider.radius;
	}
	
	// Use this for initialization
	void Start () 
	{
		Collider collider = GetComponent<Collider>();
		if(collider == null)
		{
			Debug.LogError("Error: el objeto " + name + " no tiene collider asociado!");
			return;
		}
		// The item's own collider becomes a trigger, so the search below can only pick a child's
		// solid collider, or none.
		collider.isTrigger = true;
		
		if (dinamicItem)
		{
			Collider[] colliders = GetComponentsInChildren<Collider>();
			foreach(Collider col in colliders)
			{
				if(!col.isTrigger)
				{
					SecondCollider = col;
				}
			}
			
			if(SecondCollider && catchDelayTime > 0.001f)
			{
				SecondCollider.enabled = false;
			}
		}
	}
	
	public void OnTriggerEnter(Collider collider) 
	{
		// Values under 0.001 count as no remaining delay.
		if (collider.gameObject.name == "Player Spidy" && !m_swLaunched && catchDelayTime < 0.001f)
		{
			CollectItem(collider);
		}
	}
	
	void Update()
	{
		if (dinamicItem && catchDelayTime > 0.001f)
		{
			currentTime += Time.deltaTime;
			
			if(currentTime >= catchDelayTime)
			{
				catchDelayTime = 0;
				if(SecondCollider)
					SecondCollider.enabled = true;
			}
		}
	}
	
	private void CollectItem(Collider collider)
	{
		if(collectableEffect != null)
		{
			GameObject goEffect = (GameObject) Instantiate(collectableEffect, gameObject.transform.position, gameObject.transform.rotation);
			if(goEffect.audio != null && collectableAudio != null)
			{
				goEffect.audio.clip = collectableAudio;
				goEffect.audio.Play();
			}
			else
			{
				Debug.LogWarning("Warning : Checa : Item Collectable Item " + transform.name + " sin sonido correctamente adjuntado");
			}
		}
		
		OnItemCollected(collider.transform, false);
		m_swLaunched = true;
		// Destroy is deferred by destroyDelayTime, so the object stays in the scene for that long;
		// m_swLaunched stops it from being collected again meanwhile.
		Destroy(this.gameObject, destroyDelayTime);
	}
	
	public void OnItemCollected(Transform spidyObject, bool isASelfDestroyedItem)
	{
		SpawnPoint spawnPoint = Globals.game.spawnPointManager.GetCurrent();
		int points = numPoints;
		
		// The spawn point's result replaces numPoints, so zero or negative values are possible.
		points = spawnPoint.OnItemCollected(this, isASelfDestroyedItem);
		Globals.game.gameScoreInfo.AddScore(points);

		if(Globals.game.energyBar)	Globals.game.energyBar.AddEnergy(numEnergyPoints);
		
		// No popup appears for a zero result.
		if(scoreEffect && points != 0)
		{
			ScoreItem item = (ScoreItem) Instantiate(scoreEffect, gameObject.transform.position, gameObject.transform.rotation);
			item.SetScoreItemValue(points, 1f);
		}
				
		// Only a positive result counts toward row bonuses.
		if(points > 0)
		{
			ManageBonuses();
		}
		// The trial awards no trophy: its popup shows the first 150,000 points, once until a new game (ten in a row: ManageBonuses).
		if(!m_alreadyGot150000 && Globals.game.gameScoreInfo.GetScore() >= 150000 && Globals.game.dManager.gameState == DataManager.GameState.Trial)
		{
			m_alreadyGot150000 = true;
			Globals.game.trophyDemoScreen.ShowWindow(TrophyDemoScreen.EnumTrophies.SCORE150000);
		}
		
		Globals.mapInfoData.numCollectedItems++;
		// An item counts as high value when numPoints is 40000 or more.
		if(IsAHighValueRecollectableItem()) Globals.mapInfoData.numHighValueCollectedItems++;
		
		int numItems = spawnPoint.GetNumRowCollectedItems();
	}
	
	public void OnItemRestored()
	{
		// Adding the negative of numEnergyPoints takes back the energy that collection gave.
		if(Globals.game.energyBar)	Globals.game.energyBar.AddEnergy(-numEnergyPoints);
		
		Globals.mapInfoData.numCollectedItems--;
		if(IsAHighValueRecollectableItem()) Globals.mapInfoData.numHighValueCollectedItems--;
		
		
		SphereCollider sphereCollider = GetComponent(typeof(SphereCollider)) as SphereCollider;
		
		// Restores the sphere radius recorded in Awake.
		sphereCollider.radius = sphereColliderRadius;
	}
	
	public void ManageBonuses()
	{
		SpawnPoint spawnPoint = Globals.game.spawnPointManager.GetCurrent();
		
		int numItems = spawnPoint.GetNumRowCollectedItems();
		
		if(scoreBonusEffect)
		{
			ScoreBonusItem bonus = null;
			// Only these row counts pay a bonus. For example, on the tenth item in a row a bonus
			// showing 10 is spawned, the spawn point's previous row count is reset, and trophy 03
			// is awarded if trophies exist.
			if(numItems == 5 
			|| numItems == 10 
			|| numItems == 25 
			|| numItems == 50)
			{
				bonus = (ScoreBonusItem) Instantiate(scoreBonusEffect, gameObject.transform.position, gameObject.transform.rotation);
				bonus.SetNInARowValue(numItems);
				
				spawnPoint.ResetPreviousNumRowCollectedItems();
				
				if(numItems == 10 && Globals.game.trophies != null )
				{
					Globals.game.trophies.AwardTrophy( Trophies.TrophyID.TROPHY_03 );
					// The trial's popup in its place, once until a new game.
					if(!m_alreadyGot10InRow && Globals.game.dManager.gameState == DataManager.GameState.Trial)
					{
						m_alreadyGot10InRow = true;
						Globals.game.trophyDemoScreen.ShowWindow(TrophyDemoScreen.EnumTrophies.FIRST10INROW);
					}
				}
			}
			
			if(bonus != null)
			{
				// The bonus points are added as a separate score on top of the item's own points.
				Globals.game.gameScoreInfo.AddScore(bonus.GetBonusPoints());
			}
		}
	}
	
	public void OnDrawGizmos()
	{
		if(forceBeginFibonacci)
		{
			Gizmos.DrawIcon(transform.position,"StarIcon.png");
		}
		
		if(nextBallIsFibonacci)
		{
			Gizmos.DrawIcon(transform.position,"StarIconBlack.png");
		}
	}
	
	public bool IsAHighValueRecollectableItem()
	{
		return (numPoints >= 40000);
	}
}
