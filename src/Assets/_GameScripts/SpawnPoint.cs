using UnityEngine;
using System.Collections;

[AddComponentMenu("- Enigma -/Scenary/Spawn points/Spawn point")]
[RequireComponent(typeof(Collider))]
public class SpawnPoint : MonoBehaviour {

	ArrayList collectedItems=new ArrayList();
	int numAccumulatedPoints=0;
	float lastCollectedItemTime=0.0f;
	int numCollectedItemsInARow=0;	
	int previousNumCollectedItemsInARow=0;
	int multiplier=1;
	float multiplierTimeActive=0.0f;
	float lastCollectedMultiplierItemTime=0.0f;
	
	
	public int minimumSpawnPointPoints = 0;
	public enum ArrangeAction {None,GoUp,GoDown}
	public ArrangeAction arrangeAction=ArrangeAction.None;

	SpawnPointCompletionCounter scc;	
	
	public bool isUnderWater=false;	
	bool lastCollectedItemWasForceBeginFib=false;
	int multiplierForceBeginFibonacciCounter=0;

	ArrayList notCollectedDinamicItems=new ArrayList();
	ArrayList dinamicGameObjects=new ArrayList();
	
	
	public int maximumSpawnPointPoints=-1;			//used only for show in the inspector, (see GetComponentInChildren<GizmoText>())

	public int PowerUpEnergy=1;
	
	// Use this for initialization
	public void Awake () 
	{
		// Put local scale in the right scale
		transform.localScale=Vector3.one;		
	}
	
	// Use this for initialization
	public void Start () 
	{
		// Put position in the right position(z=0)
		transform.position=new Vector3(transform.position.x,transform.position.y,0);			
				
		// Update Layer
		gameObject.layer = Layers.ZoneTrigger ;	
		
		// Update local scale
		transform.localScale=Vector3.one;		
		
		// Update Animation
		Transform t= transform.FindChild("CheckPointCompletionCounter");
		if(t){
			scc= t.GetComponent<SpawnPointCompletionCounter>();	
		}
		
	}	
	
	///<sumary>
	/// Development resources
	///</sumary>
	public void Update()
	{
	}
	
	///<sumary>
	/// Gizmo Draw. Used for debug version
	///</sumary>
	public void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position,"spidy-Icon.png");
	}
	
	///<sumary>
	/// Gizmo Draw, used for debug version 
	///</sumary>
	public void OnDrawGizmosSelected()
	{	
		// The score emulation reads both globals, so nothing is computed in the editor until they
		// exist.
		if(Globals.game!=null && Globals.mapInfoData!=null){
			ComputeMaximumSpawnPointMapPoints();		
			GizmoText gt= GetComponentInChildren<GizmoText>();
			if(gt!=null){
				gt.intValue = GetMaximumSpawnPointMapPoints();					
			}
		}
	}
	
	
	#region Collectable items

	/// <sumary>
	/// Administrates score construction when an item has been collected in a spawn point.
	/// </sumary>
	/// <param name="collectableItem">
	/// A <see cref="ItemCollectable"/>
	/// </param>
	/// <param name="isASelfDestroyedItem">
	/// A <see cref="System.Boolean"/>
	/// </param>
	public int OnItemCollected(ItemCollectable collectableItem, bool isASelfDestroyedItem)
	{
		bool alreadyCollected=false;
		// Matched by reference. Only items with respawnWhenSpidyDie are recorded, so only those
		// are caught as repeats.
		foreach(CollectedItem ci in collectedItems) if(ci.item==collectableItem) alreadyCollected=true;
		if(!alreadyCollected){
			if(collectableItem.respawnWhenSpidyDie) {
		
				ItemCollectable tmpClone=(ItemCollectable)Instantiate(collectableItem);
				tmpClone.sphereColliderRadius=collectableItem.sphereColliderRadius;
			
				tmpClone.transform.parent=Globals.game.instancesTransform;
				tmpClone.name = collectableItem.name;
			
				collectedItems.Add(new CollectedItem(collectableItem,tmpClone));
							
				if(tmpClone.dinamicItem){
					notCollectedDinamicItems.Remove(collectableItem);				
				}
						
			}
			
			// For items i.e:marked to be destroyed by collider
			if(isASelfDestroyedItem) return 0;
			// Time computation
			float diffTime=Time.time-lastCollectedItemTime;
		
			// Points Construction
			int p=ComputeItemScoreWhenItemCollected(collectableItem,diffTime,false);	
		
			lastCollectedItemTime=Time.time;
			return p;
		} 
		return 0;
	}	
	
	
	///<summary>
	/// Computes score for collectable element
	///</summary>
	/// <param name="diffTime">
	/// A <see cref="System.Single"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Int32"/>
	/// </returns>
	public int ComputeItemScoreWhenItemCollected(ItemCollectable collectableItem,float diffTime,bool bEmulateSpecialItems)
	{		
		// Multiplier item multiplier
		MultiplierScoreItem multiplierItem = collectableItem.GetComponent<MultiplierScoreItem>();
		
		// Put value to 0 to all bonusItem(and decrease numRow). Nothing to compute in points.
		if( collectableItem.numPoints == 0 && multiplierItem==null){
			// Zero-point items return 0 and only break the chain when they arrive after the chain
			// has timed out.
			if(diffTime>= Globals.game.timeForDisableFibonacci) { // if collect an item without points(other that bonusScore), then the chain it's broken
				numAccumulatedPoints=0;
				numCollectedItemsInARow=0; // By design, bonus items break the chain too.
				multiplier=1;
				multiplierForceBeginFibonacciCounter=0;
			}
			return 0;
		} 		
		
		// Saved before this item's increment so callers can see the row count as it stood before
		// the item was scored.
		previousNumCollectedItemsInARow = numCollectedItemsInARow; 
		
		// Computes Multiplier score item
		if(multiplierItem!=null){
			multiplier=multiplierItem.multiplier;
			// The multiplier survives two forceBeginFibonacci items; the second one drops it back
			// to 1.
			multiplierForceBeginFibonacciCounter=2;
			multiplierTimeActive=multiplierItem.timeActive;
			lastCollectedMultiplierItemTime=Time.time;
		}
		
		// See ForceBeginFibonacci - numAccumulatedPoints should be cleared
		if(collectableItem.forceBeginFibonacci){
			multiplierForceBeginFibonacciCounter--;
			if(multiplierForceBeginFibonacciCounter<=0) {
				multiplier=1;
				multiplierForceBeginFibonacciCounter=0;
			}
		}
		
		// Set Multiplier
		int multiplierApplied=1;
		multiplierApplied=multiplier;
		if(multiplierItem!=null) multiplierApplied=0;
		
		// Some conditions to reset streak
		bool beginFibonacci=false;
		if((numAccumulatedPoints!=0 && Mathf.Sign(numAccumulatedPoints) != Mathf.Sign(collectableItem.numPoints))) beginFibonacci=true;
		if(collectableItem.forceBeginFibonacci) beginFibonacci=true;
		
		// Compute numPoints
		int numPoints=collectableItem.numPoints;
		
		// Específico para penalizar los Items Dispensers
		if(bEmulateSpecialItems){
			VariableScoreItem variableItem=collectableItem.GetComponent<VariableScoreItem>();
			if(variableItem!=null){
				// Emulation takes 80% of the larger bound with integer division: from 10 and to 50
				// gives 50*80/100 = 40.
				numPoints=Mathf.Max(variableItem.scoreFrom,variableItem.scoreTo);				
				numPoints *= 80;
				numPoints /= 100;
			}		
		
			ItemsDispenser tmpItemsDispenser=collectableItem.GetComponent<ItemsDispenser>();
			if(tmpItemsDispenser!=null){
				// A dispenser is valued as every item it hands out: 5 items of 20 points gives
				// 100.
				numPoints = tmpItemsDispenser.itemsNumber * tmpItemsDispenser.itemsType.numPoints; 
			}	
		}
		// Anula los puntos cuando el anterior ha sido un forceBeginFibo
		// i.e: Para los items EventoItemsDispensers que reparten items buenos y malos no sume los puntos acumulados del bueno.
		if(lastCollectedItemWasForceBeginFib){
			numAccumulatedPoints=0;
		}
		lastCollectedItemWasForceBeginFib = collectableItem.nextBallIsFibonacci;				
			

		// Compute time for reset streak and scoreStreak
		if(collectableItem.numPoints == 0) return 0;
		
		// A sign change against the running total, a forceBeginFibonacci item, or a gap of at
		// least timeForDisableFibonacci all restart the chain from this item alone.
		if(beginFibonacci || diffTime>= Globals.game.timeForDisableFibonacci) {
			numAccumulatedPoints=0;
			numCollectedItemsInARow=0; // By design, bonus items break the chain too.
			multiplier=1;
			multiplierForceBeginFibonacciCounter=0;
		}
						
		// Compute final score
		numAccumulatedPoints += (int)(numAccumulatedPoints*Globals.game.scoreFibonacciMultiplier);				
		numAccumulatedPoints += (numPoints* multiplierApplied);
		numCollectedItemsInARow++;		
		
		return numAccumulatedPoints;
	}
	
	
	/// <sumary>
	/// Gets the bonus score when finishing a chain of collectable items, With no other score or dead penalizations.
	/// </sumary>
	/// <returns>
	/// A <see cref="System.Int32"/>
	/// </returns>
	public int GetBonusScore()
	{
		int numRow=GetNumRowCollectedItems();
		// Only the exact counts 5, 10, 25 and 50 pay a bonus; a chain that passes them without
		// stopping collects each one once.
		if(numRow==5 || numRow==10 || numRow==25 || numRow==50) {
			int bonus=0;
			ScoreBonusItem.BonusType bonusType=ScoreBonusItem.BonusType.CollectioninaRow00;
			if(numRow==5)	{
				bonusType=ScoreBonusItem.BonusType.CollectioninaRow00;
				// No vibration while the spawn point manager is initializing, when scoring is only
				// being emulated.
				if(!Globals.game.SpawnPointManagerOnInitializing)  Globals.game.GetPad().SetVibration(0.2f,0.1f); 
			}
			if(numRow==10)	{
				bonusType=ScoreBonusItem.BonusType.CollectioninaRow01;
				if(!Globals.game.SpawnPointManagerOnInitializing)  Globals.game.GetPad().SetVibration(0.4f,0.2f);
			}
			if(numRow==25)	{
				bonusType=ScoreBonusItem.BonusType.CollectioninaRow02;
				if(!Globals.game.SpawnPointManagerOnInitializing)  Globals.game.GetPad().SetVibration(0.6f,0.3f);
			}
			if(numRow==50)	{
				bonusType=ScoreBonusItem.BonusType.CollectioninaRow03;
				if(!Globals.game.SpawnPointManagerOnInitializing)  Globals.game.GetPad().SetVibration(0.8f,0.4f);
			}
			bonus=ScoreBonusItem.GetBonusPoints(bonusType);
			ResetPreviousNumRowCollectedItems();
			return bonus;
		}
		return 0;
	}

	
	///<summary>
	/// Gets the NumRow where reached the numCollectedItemsInARow
	///</summary>
	/// <returns>
	/// A <see cref="System.Int32"/>
	/// </returns>
	public int GetNumRowCollectedItems()
	{
	    return numCollectedItemsInARow;
	}
	
    public int GetPreviousNumRowCollectedItems()
    {
        return previousNumCollectedItemsInARow;
    }
    
    public void ResetPreviousNumRowCollectedItems()
    {
        previousNumCollectedItemsInARow=0;
    }    
	
	/// <sumary>
	/// Restore All items when Spidy reached a checkpoint,
	/// Called by GameManager
	/// </sumary>
	public void CleanAllItemsCollected()
	{
		// Once the checkpoint is passed the parked clones are no longer needed and are destroyed.
		foreach(CollectedItem ci in collectedItems){
			ci.Clean();	
		}
		collectedItems.Clear();
		
		if(Globals.game!=null){
			Globals.game.gameScoreInfo.ClearCurrentCheckPointScore();
		}
	}
	
	///<summary>
	/// Restores all items collected when spawn point start
	/// Called by GameManager
	///</summary>
	public void RestoreAllItemsCollected()
	{	
		// Clones are reactivated before RestoreAllItems runs. FindObjectsOfType only returns
		// active objects, so this order lets the restored clones receive OnRestore.
		foreach(CollectedItem ci in collectedItems){
			ci.Restore();
		}
		collectedItems.Clear();
		numAccumulatedPoints=0;
		
		if(Globals.game!=null){
			Globals.game.gameScoreInfo.RestoreCurrentCheckPointScore();
			// Takes Energy
			Globals.game.energyBar.AddEnergy(-Globals.game.energyBar.GetEnergyLostWhenSpidyDie());					
		}
		
		RestoreAllItems();
		CleanAllDinamicItemCollectable();
		// Stops every dispenser in the scene, not only the ones near this spawn point.
		StopAllItemsDispensers();
		CleanAllDinamicGameObjectGenerated();
		
		if(scc){			
			scc.SetScoreStateType(SpawnPointCompletionCounter.ScoreStateType.Unused);	
		}
		
        // Stadistics
        if(Globals.mapInfoData!=null) Globals.mapInfoData.numRespawns++;        
		
		numCollectedItemsInARow=0;
	}	
	
	///<sumary>
	/// Restores all readed items
	///</sumary>
	void RestoreAllItems()
	{
		ItemCollectable []tmpItems=FindObjectsOfType(typeof(ItemCollectable)) as ItemCollectable[];
		VariableScoreItem vsi=null;
		foreach(ItemCollectable ci in tmpItems){
			vsi=ci.GetComponent<VariableScoreItem>();
			if(vsi){
				vsi.OnRestore();
			}
			
			HarmfulItem harmfulItem=ci.gameObject.GetComponent<HarmfulItem>();
			if(harmfulItem){
				harmfulItem.OnRestore();
			}
			
			
			IntermitentItem intermitentItem=ci.gameObject.GetComponent<IntermitentItem>();
			if(intermitentItem){
				intermitentItem.OnRestore();
			}
		}
	}
		
	///<sumary>
	/// Administrates dinamic item generated when Spidy collected an item
	///</sumary>
	public void OnItemCollectableGenerated(ItemCollectable obj)
	{
		notCollectedDinamicItems.Add(obj);
	}
	
	///<sumary>
	/// Cleans all dinamic item collected not collectted when spawn point are cleaned
	///</sumary>
	void CleanAllDinamicItemCollectable()
	{
		foreach( ItemCollectable obj in notCollectedDinamicItems){
			// Skips entries that Unity has already destroyed.
			if(obj){
				Destroy(obj.gameObject);
			}
		}
		notCollectedDinamicItems.Clear();
	}	
	
	///<sumary>
	/// Stop all ItemsDispensers when spawn point respawn
	///</sumary>
	void StopAllItemsDispensers()
	{
		ItemsDispenser []iimDispensers=(ItemsDispenser[])FindObjectsOfType(typeof(ItemsDispenser));
		foreach(ItemsDispenser id in iimDispensers){
			if(id){
				id.Stop();	
			}
		}
	}
	
	///<sumary>
	/// Administrates dinamic GameObject generated when Spidy collected an item
	///</sumary>
	public void OnDinamicGameObjectGenerated(GameObject obj)
	{
		dinamicGameObjects.Add(obj);
	}
	
	///<sumary> 
	/// Cleans all dinamic GameObject collected not collectted when spawn point are cleaned
	///</sumary>
	void CleanAllDinamicGameObjectGenerated()
	{
		foreach(GameObject obj in dinamicGameObjects){
			if(obj){
				Destroy(obj);
			}
		}
		dinamicGameObjects.Clear();
	}

	#endregion
	
	
	#region Mini Map
	
	///<sumary>
	/// Get the maximumSpawnPointMapPoints
	///</sumary>
	/// <returns>
	/// A <see cref="System.Int32"/>
	/// </returns>
	public int GetMaximumSpawnPointMapPoints()
	{
		return this.maximumSpawnPointPoints;
	}
	
	///<sumary>
	/// Computes the maximumSpawnPointMapPoints between spawn0Point-spawnPoints1
	///</sumary>
	/// <returns>
	/// A <see cref="System.Int32"/>
	/// </returns>
	public int ComputeMaximumSpawnPointMapPoints()
	{
		maximumSpawnPointPoints=0;

		// metodologia
		// 1. recuperar el tramo de un checkpoint a otro (SpawnPointItemGroup+collider)
		// 2. reucperar todos los items dentro
		// 3. suponer que se consiguen en orden cercania
		// 4. aplicar la puntuación de cada item con este orden
		
		// 1
		SpawnPointItemGroup[] itemsGroupArray=GetComponentsInChildren<SpawnPointItemGroup>();
				
		// 2
		ItemCollectable [] tmpItems=FindObjectsOfType(typeof(ItemCollectable)) as ItemCollectable[];
		ArrayList tmpItemsArray=new ArrayList();
		foreach(ItemCollectable item in tmpItems){
			foreach(SpawnPointItemGroup itemGroup in itemsGroupArray){
				// Membership is tested by overlapping bounds. The break stops an item that lies in
				// two groups from being counted twice.
				if(item.collider.bounds.Intersects(itemGroup.collider.bounds)){
					tmpItemsArray.Add(item);	
					break;// could belong to two areas
				}
			}
		}
		ItemCollectable []itemArrayGroup=(ItemCollectable[])tmpItemsArray.ToArray(typeof(ItemCollectable));

		// 4
		maximumSpawnPointPoints=ComputeMaximumSpawnPointScore(itemArrayGroup);
		
		// compute minimun score
		float ratio=0.0f;
		// The challenge share of the map is applied to this section: 2000 of 5000 gives 0.4, so a
		// maximum of 1500 gives a minimum of 600.
		ratio=(float)Globals.mapInfoData.challengeMapScore / (float)Globals.mapInfoData.maxMapScore;
		minimumSpawnPointPoints = (int)(maximumSpawnPointPoints * ratio);		
		return maximumSpawnPointPoints;		
	}
	
	///<sumary>
	/// Computes the maximum score, taking the spawn point && The itemGroup, recollecting in the nearest item order.
	///</sumary>
	public int ComputeMaximumSpawnPointScore(ItemCollectable []itemArrayGroup)
	{
		float metersBetweenNewNode=50;
		int liveAccumulatedPoints=numAccumulatedPoints, liveInARow=numCollectedItemsInARow, liveMultiplier=multiplier, liveCounter=multiplierForceBeginFibonacciCounter;
		

		// 3
		ItemCollectable item=null;
		Vector3 initialPosition=transform.position;
		Vector3 itemPosition=initialPosition;
		ArrayList orderedItems=new ArrayList();
		int nearestItemIndex=-1;
		// Greedy nearest-neighbour walk. Every visited entry is set to null in the caller's array.
		// Items with negative points are dropped and do not move the walk position. The loop ends
		// once every entry is null.
		do{
			nearestItemIndex=FindNearestItemToPosition(itemPosition,itemArrayGroup);
			if(nearestItemIndex>=0){
				item=itemArrayGroup[nearestItemIndex];	
				if(item.numPoints>=0){
					orderedItems.Add(item);
					itemPosition=item.transform.position;
				}
				itemArrayGroup[nearestItemIndex]=null;
			} else {
				item=null;
			}
		} while(item!=null);
	
		int itemScore=0;
		ItemCollectable previusItem=null;
		int prevNumCollectedItems=0;
		float dist=0;
		int sumNumrowItemBonusScore=0;
		float ratioPoints=0;
		foreach (ItemCollectable orderItem in orderedItems){
			float tmpDiffTime=0.5f;
			// ComputeTime. If isnt a forceBeginFib then, the diffTime clear the score
			if(previusItem!=null){
				dist=Vector3.Distance(previusItem.transform.position,orderItem.transform.position);
			} else {
				dist=Vector3.Distance(transform.position,orderItem.transform.position);
			}
			// The first item and forceBeginFibonacci items are treated as at least 50 m away,
			// which gives an emulated gap of at least 1.
			if(orderItem.forceBeginFibonacci || previusItem==null){
				if(dist<metersBetweenNewNode){
					dist=metersBetweenNewNode;	
				}				
			}	
			// Distance is converted to emulated time at 50 m per unit: items 25 m apart give a gap
			// of 0.5.
			tmpDiffTime=dist/metersBetweenNewNode;		
			ratioPoints+=tmpDiffTime*0.5f;			
			previusItem=orderItem;
			
			// Compute Score
			itemScore=ComputeItemScoreWhenItemCollected(orderItem,tmpDiffTime,true);
			
			// Bonus Numrow
			sumNumrowItemBonusScore+=itemScore;
			// Bonuses are checked after every item because they fire only at exact row counts.
			int bonusScore=GetBonusScore();

			sumNumrowItemBonusScore+=bonusScore;
			prevNumCollectedItems++;
			
		}

		ResetPreviousNumRowCollectedItems();
		numAccumulatedPoints=liveAccumulatedPoints; numCollectedItemsInARow=liveInARow; multiplier=liveMultiplier; multiplierForceBeginFibonacciCounter=liveCounter; // the emulated chain is not Spidy's
		return sumNumrowItemBonusScore;
	}	
		
	///<sumary>
	/// Get the Nearest item to this position
	///</sumary>
	/// <returns>
	/// A <see cref="System.Int32"/>
	/// </returns>
	int FindNearestItemToPosition(Vector3 pos, ItemCollectable []itemArray )
	{
		
		float distance=float.MaxValue;
		float newDistance;
		int found=-1;
		int index=-1;
		
		foreach(ItemCollectable comparingItem in itemArray){
			index++;
			if(comparingItem==null) continue;
			// Compute vector
			newDistance=Vector3.Magnitude(comparingItem.transform.position - pos);
			
			// Strict comparison keeps the first of equally near items. The method returns -1 when
			// the array is empty or all null.
			if(newDistance< distance){
				distance=newDistance;
				found=index;
			}
		}

		return found;
	}
	
	///<sumary>	
	/// Enables the animation(s) related with passed a CheckPoint
	///</sumary>
	public void ActivateAnim(){
		// Set close animation 
		GameObject go=transform.FindChild("Checkpoints_Close").gameObject;
		// Both child objects must exist; FindChild returns null otherwise and the next access
		// throws.
		GameObject light=go.transform.FindChild("Checkpoints_Light").gameObject;
		light.GetComponent<MeshRenderer>().enabled=true;
		
		go.animation.Play();		
	}
	
	#endregion
	
	
	#region Nested classes
		
	internal class CollectedItem
	{
		public Vector3 position;
		public ItemCollectable item;
		ItemCollectable cloneItem;
		public float collisionRadius;
		public CollectedItem(ItemCollectable item,ItemCollectable _cloneItem)
		{
			position=new Vector3(item.transform.position.x,item.transform.position.y,item.transform.position.z);
			this.item=item;
			cloneItem=_cloneItem;
			
			// The clone waits inactive at the origin until Restore puts it back where the original
			// was collected.
			cloneItem.transform.position=Vector3.zero;
			cloneItem.gameObject.SetActive(false);
			
			// The item's collider must be a SphereCollider, or this cast throws.
			SphereCollider sc= (SphereCollider)item.collider;
			collisionRadius=sc.radius;
			// The radius is stored without the current multiplier and is multiplied again on
			// restore. A radius of 3 with a multiplier of 1.5 is stored as 2; restored under a
			// multiplier of 2 it becomes 4.
			collisionRadius/=Globals.game.energyBar.GetLastItemRadiusMultiplier();
		}
		
		public void Clean()
		{
			Destroy(cloneItem.gameObject);
		}
		
		public void Restore()
		{
			cloneItem.transform.position=position;
			cloneItem.gameObject.SetActive(true);
			SphereCollider sc= (SphereCollider)cloneItem.collider;
			sc.radius=collisionRadius*Globals.game.energyBar.GetLastItemRadiusMultiplier();
			cloneItem.OnItemRestored();
		}
	}
	
	#endregion
}
