using UnityEngine;
using System;

/// <summary>
/// This class is responsable for adjusting Spidy's energy based on different events. 
/// One of them is the collision with other objects that alter temporariliy Spidy's energy.
/// </summary>
[AddComponentMenu("- Halcyon Works -/UI/Energy Bar")]
public class EnergyBar : MonoBehaviour {
	
	
	private GameObject 		energyHalo;
	
	#region Enum for Energy Bonus
 	internal enum BonusType          { None, Bonus1, Bonus2, Bonus3 };
	private BonusType currentBonusType = BonusType.None;
 	#endregion

    #region Energy Bar objects
	private Transform 	energy00;
	private Transform 	energy01;
	private Transform 	energy02;
	private float 		energyXpos;
	
	private Transform 	energyBonus1; /*'Bonus0'-'Bonus3' are the 'Bonus'N icons below the EnergyBar GUI*/
	private Transform 	energyBonus2;
	private Transform 	energyBonus3;
	private Transform 	energyBonus4;
	
	private Transform 	bar00;
	private Transform 	bar01;
	private Transform 	bar02;
	private Transform 	bar03;

	private Transform[]  barArray;
    #endregion
    
    /*How many Energy Points are represented by bar segment*/
    public int energyPointsPerBarSegment = 2;

    /*The amount of energy Spidey starts the game*/
    public int currentEnergy = 100;

	/*The max bar value*/
    public int maxSize = 200;    /*Total Max Energy*/

    /*By changing the sizeBonus_N variable, you adjust the range that Spidey has to be in order to get that bonus
     The r previous bonus value should be lower than the leaded*/
    public int sizeBonus_1 = 50;
	public int sizeBonus_2 = 100;
	public int sizeBonus_3 = 150;
	
	
	/*Item Interaction (Carrot, Lollipop, normal can) multiplier value
	 Used when each powerUP modifies Spidy's interaction Radius with collectable items, e.g. Carrots*/
	private float lastItemRadiusMultiplier 	 = 1f;
	private float currentItemRadiusMultiplier = 1f; /*Get this value by calling 'GetCurrentItemRadiusMultiplier'*/
	
	public int energyLostWhenSpidyDie;
	
	/*Fields*/
    public AudioClip PowerUpFewEnergy1stWarningAC;
	public AudioClip PowerUpFewEnergy2ndWarningAC;
	public AudioClip PowerUpOutOfEnergyAudioClip;
		
	#region Cached Values
    float defaultOrthographicSize = 1f;
	#endregion
	
	
	void Start () {
		
		// If energyHalo is already assigned, the whole setup is skipped, so the icons are not
		// cloned twice.
		if(this.energyHalo!=null )
			return;
		
		this.energyHalo = GameObject.Find("EnergyHalo");
		// GameObject.Find only returns active objects, so the halo must be active at load. It is
		// hidden here and later toggled through this cached reference.
		this.energyHalo.gameObject.SetActiveRecursively(false);
		
		#region Get Child Game Objects (Interface Energy Bar and Icons)
		
		this.energy00 = transform.FindChild("Energy00");
		this.energy01 = transform.FindChild("Energy01");
		this.energy02 = transform.FindChild("Energy02");
		
		bar00			= transform.FindChild ("Bar00");
		bar01			= transform.FindChild ("Bar01");
		bar02			= transform.FindChild ("Bar02");
		bar03			= transform.FindChild ("Bar03");

		
		#region InitialBar 
        Vector3 tempBarPosition = this.energy01.position;  /*Adjust the InitialBar to be adjacent to the Energy00*/
		tempBarPosition.x = this.energy00.position.x;
		this.energy01.position = tempBarPosition;
		
		// Integer division: 200 / 2 gives a width of 100 with the defaults.
		this.energy01.localScale = new Vector3( maxSize/energyPointsPerBarSegment , 1f, 1f );
		#endregion
		
		#region Position/Instantiate the Bonus 'i' Icons 
        // This is Energy02 itself, not a copy, so moving energyBonus4 also moves energy02.
        energyBonus4 = transform.FindChild("Energy02"); /*Use the last blue status bar as our starting point. */
		
		energyBonus1 = (Transform)Instantiate( energyBonus4 ); /*Clone the Blue status bar by the amount of bonus1,2,3 later. */
		energyBonus2 = (Transform)Instantiate( energyBonus4 );
		energyBonus3 = (Transform)Instantiate( energyBonus4 );
		
		energyBonus1.parent = transform; /*Set the Parent to be the EnergyBarHud so it's inside the hierarchy.*/
		energyBonus2.parent = transform;
		energyBonus3.parent = transform;
		
		// The clones take Energy02's position so they all start at the same point.
		energyBonus1.position = energyBonus4.position; /*reset the bonus position because we are cloning from Energy02 it will also include the translate Pos*/
		energyBonus2.position = energyBonus4.position;
		energyBonus3.position = energyBonus4.position;
		#endregion
		
		// Must run after the bonus clones exist, because it repositions them. It must also run
		// before AddEnergy, since UpdateEnergyBarValue does nothing while barArray is null.
		this.InitBarArray( );
		
		// Given an initial amount of energy, refresh the instances of the Bar0-3. NOT Energy0-2
		this.AddEnergy(1);
		this.AddEnergy(-1);
				
		// Get the EnergyBar to Position - Can't be under SpidyController! Otherwise, it will have scale and rotation issues.

		transform.position = new Vector3(transform.position.x, transform.position.y, -90f);
		
		#endregion
		// Needs a camera tagged MainCamera in the scene.
		this.defaultOrthographicSize = Camera.main.orthographicSize;
		
	}
	

	public float GetLastItemRadiusMultiplier ( )
	{return this.lastItemRadiusMultiplier;}
	public float GetCurrentItemRadiusMultiplier ( )
	{return this.currentItemRadiusMultiplier;}
	
	void OnPreRender()
	{
	}
	void OnPostRender()
	{
	}
	/// This function cannot be called from Update or Start. We wanted the EnergyHUB to  not be child of Spidy otherwise, the Scale and rotation will be restricted.
	/// However, we wanna move together with Spidy.
	void LateUpdate ()
	{
	    // Detaches every frame, so any parenting done during Update is undone before rendering.
	    transform.parent = null;
	}
	
	void Update ()
	{
		this.UpdatePowerUpBonuses();
		this.UpdateInterface();
	}
		
	/// <summary>
	/// Updates the power-up bonuses based on energy level.
	/// </summary>
	public void UpdatePowerUpBonuses()
	{
		// Must be read before GetCurrentBonusType, which overwrites currentBonusType.
		BonusType lastType    = this.currentBonusType;
		BonusType currentType = this.GetCurrentBonusType();
		
		
		if(lastType!=currentType)
		{
			switch ( currentType )
			{
			case BonusType.None:
				break;
				
			case BonusType.Bonus1:
				break;
				
			case BonusType.Bonus2:
				break;
				
			case BonusType.Bonus3:
				break;
			}
		}
		
	}
	
	public void OnEnterInBonus0( )
	{
		/*Leaving a bonus -> Back to normal*/
		this.MultiplyAllCollectableItemsCollisionRadius(1f);
				
		this.energyHalo.gameObject.SetActiveRecursively(false);
		this.energyHalo.transform.localScale = new Vector3(10,10,10);
	}
	
	public void OnEnterInBonus1( )
	{
		this.MultiplyAllCollectableItemsCollisionRadius(1.5f);
		this.energyHalo.gameObject.SetActiveRecursively(true);
		this.energyHalo.transform.localScale = new Vector3(10,10,10);

	}
	
	public void OnEnterInBonus2( )
	{
		this.MultiplyAllCollectableItemsCollisionRadius(2f);
		this.energyHalo.gameObject.SetActiveRecursively(true);
		this.energyHalo.transform.localScale = new Vector3(15,15,15);
		
	}

	public void OnEnterInBonus3( )
	{
		this.MultiplyAllCollectableItemsCollisionRadius(2.5f);
		this.energyHalo.gameObject.SetActiveRecursively(true);
		this.energyHalo.transform.localScale = new Vector3(20,20,20);
		
	}
    /// <summary>
    /// This method refers to the mechanic in which Spidy gets collectables (Carrots - power up, Lolipops - energy StayAwake, Tuna cans - Fish Bone therapy)
    /// It is correct to assume that the bigger his collision radius gets, the easier it is to interact with these elements. He gets more powerful? 
    /// This factor should be controlled in this class along with the health (EnergyBar value).
    /// </summary>
    /// <param name="newMultiplier"> The radius multipled by this new multiplier. Should come from one of the OnEnterInBonus Functions</param>
	private void MultiplyAllCollectableItemsCollisionRadius( float newMultiplier )
	{
		ItemCollectable[] colletItemsArray = (ItemCollectable[])FindObjectsOfType( typeof(ItemCollectable) );
		SphereCollider itemCollectSphere = null;
		
		foreach( ItemCollectable item in colletItemsArray)
		{
			
			// Each ItemCollectable must carry a SphereCollider, or this cast throws.
			itemCollectSphere = (SphereCollider)item.collider;
			
			// Multiplying by the new factor and dividing by the previous one leaves each radius at
			// base times the new factor. For example, a base of 1 at 1.5 becomes 3, then 2. The
			// previous factor is only replaced after the loop, so every item is divided by the
			// same value.
			itemCollectSphere.radius *= newMultiplier;
			
			/*Prevent the collision factor to become higher than expected*/
			itemCollectSphere.radius /= lastItemRadiusMultiplier;
			
		}
		
		this.lastItemRadiusMultiplier = newMultiplier;
		this.currentItemRadiusMultiplier = newMultiplier;
		
	}
	
	/*Updates and returns CurrentBonusType. Called each update by UpdatePowerUpBonuses*/
	 private BonusType GetCurrentBonusType()
	 {
		
		// Ranges with the defaults: None below 50, Bonus1 50 to 99, Bonus2 100 to 149, Bonus3 from
		// 150. The thresholds must ascend for exactly one check to match.
		if(this.IsInBonus0())
		{
			this.currentBonusType  = BonusType.None;
			
			return this.currentBonusType;
		}
		else if(this.IsInBonus1())
		{
			this.currentBonusType  = BonusType.Bonus1;
			
			return this.currentBonusType;
		}
		else if(this.IsInBonus2())
		{
			this.currentBonusType  = BonusType.Bonus2;
			
			return this.currentBonusType;
		}
		else if(this.IsInBonus3())
		{
			this.currentBonusType  = BonusType.Bonus3;
			
			return this.currentBonusType;
		}

        return this.currentBonusType;
		

	 }

/*Outside this class, when we need that value, we call this function to retrieve it. it's better than putting the public keyword on GetCurrentBonusType() otherwise we need to cast it*/
	public int GetCurrentBonusMultiplier()
	{
		
		return 1;
	}
	
	public int GetEnergyLostWhenSpidyDie()
	{
		return this.energyLostWhenSpidyDie;
	}

    #region In bonus checkers
	public bool IsInBonus0()
	{return this.GetCurrentEnergy() < this.sizeBonus_1;}
	public bool IsInBonus1()
	{return this.GetCurrentEnergy() >= this.sizeBonus_1 && this.GetCurrentEnergy() < this.sizeBonus_2;}
	public bool IsInBonus2()
	{return this.GetCurrentEnergy() >= this.sizeBonus_2 && this.GetCurrentEnergy() < this.sizeBonus_3;}
	public bool IsInBonus3()
	{return this.GetCurrentEnergy() >= this.sizeBonus_3;}
    #endregion

    #region Energy methods
    public int GetCurrentEnergy()
    { return currentEnergy; }

	public void AddEnergy( int energyAdded)
	{
        // Zero returns early without refreshing the bar.
        if (energyAdded == 0)
            return;

        currentEnergy += energyAdded;
		// Energy is kept within 0 to maxSize.
		currentEnergy = Mathf.Clamp(currentEnergy, 0, maxSize);
		
		this.UpdateEnergyBarValue();
	}
	public void SetEnergy( int energyValue)
	{
		this.currentEnergy = energyValue;
		this.currentEnergy = Mathf.Clamp(currentEnergy, 0, this.maxSize);
		UpdateEnergyBarValue();
	}
    #endregion

    private void UpdateInterface( )
	{
		Vector3 tempBarPosition = this.energy01.position;
		this.energyXpos = this.energy00.position.x;
		// Overrides the width set in Start every frame: (200 - 20) / 2 = 90 with the defaults.
		this.energy01.localScale = new Vector3( (this.maxSize-20f)/this.energyPointsPerBarSegment, 1f, 1f );
		
		#region Update the label position for the 'BonusN' positions
		tempBarPosition = this.energy00.position;
		// Each icon sits threshold/energyPointsPerBarSegment units right of Energy00, e.g. 50 / 2
		// = 25. This runs every frame and overwrites the positions set in InitBarArray.
		tempBarPosition.x = this.energyXpos+(float)sizeBonus_1/this.energyPointsPerBarSegment;
		this.energyBonus1.position = tempBarPosition;
		
		tempBarPosition.x = this.energyXpos+(float)sizeBonus_2/this.energyPointsPerBarSegment;
		this.energyBonus2.position = tempBarPosition;
		
		tempBarPosition.x = this.energyXpos+(float)sizeBonus_3/this.energyPointsPerBarSegment;
		this.energyBonus3.position = tempBarPosition;
		
		tempBarPosition.x = this.energyXpos+(float)maxSize/this.energyPointsPerBarSegment;
		this.energyBonus4.position = tempBarPosition;
		
		#endregion
		
	}
	private void UpdateEnergyBarValue()
	{
		// count is taken before the clamp below. With energy 100 and 2 points per segment, count
		// is 50.
		int count = this.currentEnergy / this.energyPointsPerBarSegment;

		this.currentEnergy = Mathf.Min( this.currentEnergy, this.maxSize);
		
		if(barArray==null)
			return;
		
		int		barArrayLength 	= barArray.Length;
		
		// Stops at count - 1 because the array is one shorter than the segment count: 50 turns on
		// indices 0 to 48.
		for(int i = 0; i < count - 1 ; i++ )
		{
			barArray[i].gameObject.SetActiveRecursively(true);
		}
		
		// Max keeps the start index at zero when energy is below one segment.
		for(int i = Mathf.Max(count - 1, 0); i < barArrayLength; i++ )
		{
			
			barArray[i].gameObject.SetActiveRecursively(false);
		}		
	}
	

	private void InitBarArray()
	{
		// Destroys the earlier clones before a rebuild so no stale bars stay in the hierarchy.
		if(barArray!=null)
		{
			foreach(Transform o in barArray)
            {
                if (o != null)
                {
                    Destroy(o.gameObject);
                }	
			}
		}
		
		#region Init the Bar Array
		Vector3 currentPosition = this.bar00.position;
		
		Vector3 energy00Pos = currentPosition;
		
		int numberOfSegmentsMax = maxSize/this.energyPointsPerBarSegment; //Max Size/Size of bonus per bar
		
		// Holds one slot fewer than maxSize/energyPointsPerBarSegment because the first group
		// below builds one bar fewer. With the defaults this is 200/2 - 1 = 99 slots, filled as 24
		// + 25 + 25 + 25. The four group counts only add up to this length when every threshold
		// and maxSize is a multiple of energyPointsPerBarSegment.
		barArray     	= new Transform[ numberOfSegmentsMax - 1 ];
		int instanceId 	= 0;
		int numBars    	= 0;
		
		// The template is activated before cloning so the copies start active. It is hidden again
		// after its group so only the clones show.
		this.bar00.gameObject.SetActiveRecursively(true);
		// The first group leaves out one segment: (50 - 2) / 2 = 24 bars with the defaults.
		numBars = (sizeBonus_1-energyPointsPerBarSegment)/energyPointsPerBarSegment;
		currentPosition = this.bar00.position;
		for(int i = 0; i < numBars; ++i)
		{
			barArray[instanceId] = ((Transform)Instantiate(this.bar00));
			barArray[instanceId].parent   = transform;
			barArray[instanceId].position = currentPosition;
			// Each segment takes one world unit on x, so the groups sit end to end.
			currentPosition.x=currentPosition.x+1;
			
			instanceId++;
		}
		this.bar00.gameObject.SetActiveRecursively(false);
		energy00Pos = this.energyBonus1.position;
		// Puts the group's bonus icon over the last bar placed in that group.
		energy00Pos.x = currentPosition.x-1;
		this.energyBonus1.position = energy00Pos;
		
	    this.bar01.gameObject.SetActiveRecursively(true);
		numBars = (sizeBonus_2-sizeBonus_1)/energyPointsPerBarSegment; 
		for(int i = 0; i < numBars; ++i)
		{
			barArray[instanceId] = ((Transform)Instantiate(this.bar01));
			barArray[instanceId].parent   = transform;
			barArray[instanceId].position = currentPosition;
			currentPosition.x=currentPosition.x+1;
			instanceId++;
			
		}
	    this.bar01.gameObject.SetActiveRecursively(false);
		energy00Pos = this.energyBonus2.position;
		energy00Pos.x = currentPosition.x-1;
		this.energyBonus2.position = energy00Pos;
		
	    this.bar02.gameObject.SetActiveRecursively(true);
		numBars = (sizeBonus_3-sizeBonus_2)/energyPointsPerBarSegment;
		for(int i = 0; i< numBars; ++i)
		{
			barArray[instanceId] = ((Transform)Instantiate(this.bar02));
			barArray[instanceId].parent   = transform;
			barArray[instanceId].position = currentPosition;
			currentPosition.x=currentPosition.x+1;
			instanceId++;
		}
		this.bar02.gameObject.SetActiveRecursively(false);
		energy00Pos = this.energyBonus3.position;
		energy00Pos.x = currentPosition.x-1;
		this.energyBonus3.position = energy00Pos;
		

	    this.bar03.gameObject.SetActiveRecursively(true);
		numBars = (this.maxSize - sizeBonus_3)/energyPointsPerBarSegment;
		for(int i = 0; i< numBars; ++i)
		{   
			barArray[instanceId] = ((Transform)Instantiate(this.bar03));
			barArray[instanceId].parent   = transform;
			barArray[instanceId].position = currentPosition;
			currentPosition.x=currentPosition.x+1;
			instanceId++;
		
		}
		this.bar03.gameObject.SetActiveRecursively(false);
		energy00Pos = this.energyBonus4.position;
		energy00Pos.x = currentPosition.x-1;
		this.energyBonus4.position = energy00Pos;
		
		#endregion

	}
}
