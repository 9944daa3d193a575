using UnityEngine;

[AddComponentMenu("- Enigma -/Item/Atributes/Variable score item")]
[RequireComponent(typeof(ItemCollectable))]
public class VariableScoreItem : MonoBehaviour {
	
	public enum Mode {
		Decrement,
		Pendulum
	};
	
	public Mode mode = Mode.Pendulum;
	public AudioClip ChangeValueAudioClip;
	public int scoreFrom = 100;
	public int scoreTo = -100;
	public int scoreStep = 10; // score change step amount
	public float changeScoreEvery = 1f; // seconds
	public bool isDisabled = true;
	
	private ItemCollectable collectableItem;
	private bool isInitialized = false;
	private bool wasInitiallyDisabled = true;
	private float accumElapsedTime = 0;
	private ScoreItem scoreItem; // last score item to have its value changed
	private int realScoreStep = -999;
	private int currentScoreStep;
	private bool swDisabled;
	
	void Awake() {
		realScoreStep = scoreStep;
		currentScoreStep = scoreStep;
		swDisabled = isDisabled;
		isInitialized = true;
	}
	
	void Start () {
		collectableItem = GetComponent<ItemCollectable>();
		collectableItem.numPoints = scoreFrom;
		// Points the step toward scoreTo. From 100 to -100 with step 10 the step becomes -10.
		// Mathf.Sign(0) is 1, so equal limits keep it positive.
		currentScoreStep = (int)(Mathf.Abs(currentScoreStep) * Mathf.Sign(scoreTo - scoreFrom));
		
		// Configure initial values
		accumElapsedTime = changeScoreEvery / 2.0f; // make it even so the cyle starts on the middle
		wasInitiallyDisabled = swDisabled;
	}
	
	//--------------------------------------------------------------------
	// Description:
	//	Execute the functionality after restoring the scene
	// Version:
	//	1.0
	//--------------------------------------------------------------------		
	public void OnRestore() {
		collectableItem = GetComponent<ItemCollectable>();
		collectableItem.numPoints = scoreFrom;
		
		swDisabled = wasInitiallyDisabled;
		accumElapsedTime = 0f;
		// Only restores the step after Awake has set realScoreStep.
		if (isInitialized) {
			currentScoreStep = realScoreStep;
			currentScoreStep = (int)(Mathf.Abs(currentScoreStep) * Mathf.Sign(scoreTo - scoreFrom));
		}
	}
	
	//--------------------------------------------------------------------
	// Description:
	//	Enables or disables the score changing
	// Version:
	//	1.0
	//--------------------------------------------------------------------
	public void SetDisabled(bool disabled) {
		swDisabled = disabled;	
	}
	
	//--------------------------------------------------------------------
	// Description:
	//	Called by Unity3D Engine, It's the game loop, needs to return before 1/60 seconds.
	// Version:
	//	1.0
	//--------------------------------------------------------------------	
	void Update () {
		if (swDisabled) return;			
		accumElapsedTime += Time.deltaTime;
		
		if (accumElapsedTime > changeScoreEvery) {
			// Subtracting keeps the leftover time, so the rate holds over frames. There is at most
			// one change per frame.
			accumElapsedTime -= changeScoreEvery;
			
			// Only the most recent score effect is kept on screen.
			if (scoreItem)
				Destroy(scoreItem.gameObject);
			
			// Limits are checked before the step is applied, so the value can pass a limit by up
			// to one step. From 100 toward -95 with step 10 it stops at -100.
			if (mode == Mode.Decrement) UpdateDecrementMode();
			if (mode == Mode.Pendulum) UpdatePendulumMode();			
			
			// Play the sound regarding the rate change
			if (this.audio != null) {
				this.audio.clip = ChangeValueAudioClip;
				this.audio.Play();
			}
			
			// Spawn a score effect showing the current value
			scoreItem = (ScoreItem)Instantiate(collectableItem.scoreEffect, gameObject.transform.position, gameObject.transform.rotation);
			
			// Set the value shown by the effect
			scoreItem.SetScoreItemValue(collectableItem.numPoints + currentScoreStep, 1f);
			
			// Keep the effect from moving vertically
			scoreItem.verticalVelocity = 0f;
			
			// Place the effect in front of the item
			scoreItem.transform.position = transform.position;
			// Translate works in the effect's own axes here.
			scoreItem.transform.Translate(new Vector3(0.0f, 0.0f, -20.0f));
			
			// Change score target				
			collectableItem.numPoints += currentScoreStep;

			// Keep last used score step to resume from this value latter
			if (currentScoreStep != 0) realScoreStep = currentScoreStep;
		}
	}
	
	
	//--------------------------------------------------------------------
	// Description:
	//	Updates the score when in decrement mode
	// Version:
	//	1.0
	//--------------------------------------------------------------------
	void UpdateDecrementMode()
	{
		if (currentScoreStep > 0 && collectableItem.numPoints >= scoreTo) {
			// Once zero, the value stays fixed until OnRestore sets the step again.
			currentScoreStep = 0;
		}
		if (currentScoreStep < 0 && collectableItem.numPoints <= scoreTo) {
			currentScoreStep = 0;
		}
	}
	
	
	//--------------------------------------------------------------------
	// Description:
	//	Updates the score when in pendulum mode
	// Version:
	//	1.0
	//--------------------------------------------------------------------
	void UpdatePendulumMode()
	{
		// Check if the limit is reached and the score step must be reverted 
		bool changed = false;
		if (currentScoreStep > 0 && collectableItem.numPoints >= Mathf.Max(scoreFrom, scoreTo)) {
			changed = true;
		}
		if (currentScoreStep < 0 && collectableItem.numPoints <= Mathf.Min(scoreFrom, scoreTo)) {
			changed = true;
		}
		if (changed) {
			// Bounces between the smaller and larger limit, such as 100 down to -100 and back.
			currentScoreStep = currentScoreStep * -1;
		}
	}
	
	//--------------------------------------------------------------------
	// Description:
	//	Called by Unity3D when the object is about to be destroyed
	// Version:
	//	1.0
	//--------------------------------------------------------------------	
	void OnDestroy() {
		//delete the last instantiated score item
		if (scoreItem) {
			Destroy(scoreItem.gameObject);
		}
	}
}
