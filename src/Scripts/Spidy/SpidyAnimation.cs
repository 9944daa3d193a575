/*
 * Picks and cross-fades the character's body animation each frame from the movement controller's
 * current state, its ground, air and slippery flags, velocity, active power-up and jump type.
 * Start caches the sibling controllers and records a base walk speed. Update then dispatches on
 * the current state type to one of the Update helpers, each of which selects an AnimationState,
 * sometimes rescales its speed, and cross-fades only if that clip is not already playing.
 * Directional clips carry an "I" suffix for left and a "D" suffix for right, built by
 * ComposeAnimName. While "Respawn" plays, Update does nothing, not even the facial blend.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/Spidy/Animation controller")]
public class SpidyAnimation : MonoBehaviour {

	public float	walkAnimationSpeedModifier	= 1.0f;
	public float	runAnimationSpeedModifier	= 1.0f;
	public float	jumpAnimationSpeedModifier	= 1.0f;
	public float	jumpLandAnimationSpeedModifier	= 1.0f;
	
	public float	hangTimeUntilFallingAnimation = 0.05f;
	
	/// <summary>
	/// Cycles 1 to 6 to pick WebIdle_01 to WebIdle_06 in turn; idxIdle below does the same for
	/// Idle_01 to Idle_07.
	/// </summary>
	private int idxWebIdle	= 1;
	private int idxIdle		= 1;
	/// <summary>
	/// Speed of the WalkSlowD clip read once at start; walk and slide speeds are scaled relative to
	/// it.
	/// </summary>
	private float baseAnimSpeed;
	
	private SpidyController		spidyController = null;
	private SpiderWebController webController =	null;
	private PowerUpController	pUpController = null;
	
	private EMoveDirection moveDir;
	
	/// <summary>
	/// Holds the last web idle clip chosen, so a new one is picked only after it finishes.
	/// </summary>
	private string webIdleAnimName;
	private string idleAnimName;

	public void Start() {
		// All three are fetched from the same GameObject, and Update and its helpers dereference
		// them without null checks.
		spidyController	= GetComponent<SpidyController>();
		webController	= GetComponent<SpiderWebController>();
		pUpController	= GetComponent<PowerUpController>();
		
		InitializeAnimations();
	}
	
	public void Update()
	{
		if (animation.IsPlaying("Respawn")) return;
		
		moveDir	= spidyController.GetMovementDirection();
		
		// Each branch compares the runtime type of the current state with the type of a singleton
		// or a new instance of that state class. Level-finished and any unmatched state pick no
		// body clip, so whatever is playing continues.
		System.Type stateType = spidyController.stateMachine.GetCurrentStateType();
		if( stateType == Singleton<HangOnWeb_BhvSpidy>.Instance.GetType() ) {
			UpdateLinkedToWeb();
		}
		else if( stateType == Singleton<Ground_BhvSpidy>.Instance.GetType() ) {
			// Within the ground state, being airborne is checked first, and a slippery floor wins
			// over normal movement.
			if ( spidyController.IsOnAir() ){
				UpdateOnAir();
			}
			else if(spidyController.IsInSlipperyFloor()) {
				UpdateSlippery();
			}
			else if( spidyController.IsMoving() ) {		
				UpdateMoving();
			}
			else {
				UpdateIdle();
			}
		}
		else if( stateType == Singleton<Jump_BhvSpidy>.Instance.GetType() ) {
			UpdateOnAir();
		}
		else if( stateType == new ClimbWeb_BhvSpidy().GetType() ) {
			UpdateLinkedToWeb();
		}
		else if( stateType == new WebLaunch_BhvSpidy().GetType() ) {
			UpdateWebLaunch();
		}
		else if( stateType == Singleton<WebAim_BhvSpidy>.Instance.GetType() ) {
			UpdateWebLaunch();
		}
		else if (stateType == new Stunned_BhvSpidy().GetType() ) {
			UpdateStunned();
		}
		else if( stateType == new LevelFinished_BhvSpidy().GetType() ) {
		}

		// Let facial controller blend the facial animation on top of base body animation:
		if (SpidyFacialAnimation.Instance != null) {
			// Runs after the body clip is chosen, so the facial layer is blended over this frame's
			// selection.
			SpidyFacialAnimation.Instance.BlendAnm(animation);
		}
	}
	
	public void UpdateStunned() {
		if (animation.IsPlaying("Respawn")) return;
		
		AnimationState anim;
		// Generic impacts share the Death_ImpactUp clip, and any unlisted death type falls back to
		// FallFloor.
		DeathTypes	deathType = spidyController.GetDeathType();
		switch (deathType)
		{
			case DeathTypes.FALL:
				anim = animation["FallFloor"];
				break;
			case DeathTypes.IMPACT_GENERIC:
				anim = animation["Death_ImpactUp"];
				break;
			case DeathTypes.IMPACTD:
				anim = animation["Death_ImpactD"];
				break;				
			case DeathTypes.IMPACTI:
				anim = animation["Death_ImpactI"];
				break;		
			case DeathTypes.IMPACTDOWN:
				anim = animation["Death_ImpactDwn"];
				break;
			case DeathTypes.IMPACTUP:
				anim = animation["Death_ImpactUp"];
				break;
			case DeathTypes.TOXIC:
				anim = animation["Death_Toxic"];
				break;
			case DeathTypes.UNDERWATER:
				anim = animation["Death_Bubble"];
				break;
			case DeathTypes.WATERCONTACT:
				anim = animation["Death_Water"];
				break;
			default:
				anim = animation["FallFloor"];
				break;
		}
		
		// Cross-fading only when the clip is not already playing keeps it from restarting every
		// frame.
		if (!animation.IsPlaying(anim.name)) {
			animation.CrossFade(anim.name, 0.10f);
		}
	}
	
	private void UpdateWebLaunch() {
		
		// For example, LEFT gives "ShootI". No blend time is passed, so CrossFade uses its default
		// fade length.
		AnimationState anim = animation[ComposeAnimName("Shoot", moveDir)];
		if (!animation.IsPlaying(anim.name)) {
			animation.CrossFade(anim.name);
		}
	}
	
	private void UpdateLinkedToWeb() {
		
		AnimationState anim;
		float blendTime = 0.15f;
		if (animation.IsPlaying("Respawn")) return;
		
		// Clip speed follows the climb rate: a climbVelocity of 0.26 at a deltaTime of 0.02 gives
		// 0.26 / 0.02 / 13 = 1.0 for WebUp. Descending divides by 15 instead.
		if (spidyController.climbVelocity > 0) {
			anim = animation["WebUp"];
			anim.speed = Mathf.Abs(spidyController.climbVelocity) / Time.deltaTime / 13;
		}else if (spidyController.climbVelocity < 0) {
			anim = animation["WebDown"];
			anim.speed = Mathf.Abs(spidyController.climbVelocity) / Time.deltaTime / 15;
		}
		else if(spidyController.GetVelocity().x > 20.0f) {
			if(pUpController.GetCurrentPowerUpType() == PowerUpType.AmazingJump) {
				anim = animation["WebSwing_AJumpD"];
				blendTime = 0.50f;
			}
			else {
				anim = animation["WebSwingD"];
				blendTime = 0.50f;
			}
		}
		else if(spidyController.GetVelocity().x < -20.0f) {
			if(pUpController.GetCurrentPowerUpType() == PowerUpType.AmazingJump) {
				anim = animation["WebSwing_AJumpI"];
				blendTime = 0.50f;
			}
			else {
				anim = animation["WebSwingI"];
				blendTime = 0.50f;
			}
		}
		else {
			// Once the current web idle clip ends, the next one in sequence is chosen. After
			// WebIdle_06 the index wraps to 1. While one is still playing the method returns
			// early.
			if ( !animation.IsPlaying(webIdleAnimName) ) {
				webIdleAnimName = "WebIdle_0" + idxWebIdle;
				anim = animation[webIdleAnimName];
				idxWebIdle++;
				if (idxWebIdle > 6) idxWebIdle = 1;
			} else {
				return;
			}
		}
	
		if (!animation.IsPlaying(anim.name)) {
			animation.CrossFade(anim.name, blendTime);
		}
	}
	
	private void UpdateSlippery() {

		if (animation.IsPlaying("Respawn")) return;
		
		AnimationState anim;
		// Direction comes from the rigidbody's x velocity, and zero counts as left. With v = -21
		// and a base speed of 1, SlidingI plays at 1 * 21 / 10.5 = 2.0.
		float localSpeed = rigidbody.velocity.x;
		if (localSpeed > 0.0f) {	
			anim = animation["SlidingD"];
		} else {
			anim = animation["SlidingI"];
		}
		
		anim.speed = baseAnimSpeed * Mathf.Abs(localSpeed) / 10.5f;
		if (!animation.IsPlaying(anim.name)) {
			animation.CrossFade(anim.name, 0.10f);
		}
	}
	
	private void UpdateMoving() {
		
		if (animation.IsPlaying("Respawn")) return;
		
		AnimationState anim;

		// Pushing an object overrides the power-up walk variants.
		if(spidyController.pushingObj){
			anim = animation[ComposeAnimName("Push_Object", moveDir)];
		}
		else {
			if(pUpController.GetCurrentPowerUpType() == PowerUpType.SuperSpeed) {
				anim = animation[ComposeAnimName("WalkSlow_SSpeed", moveDir)];
			}
			else {
				if(pUpController.GetCurrentPowerUpType() == PowerUpType.Buoyancy) {
					anim = animation[ComposeAnimName("WalkSlow_Buoyancy", moveDir)];
				}
				else {
					anim = animation[ComposeAnimName("WalkSlow", moveDir)];
				}
			}
		}
		
		// Playback scales with controller speed against 10.5. A speed of 5.25 plays at half the
		// base speed.
		anim.speed = baseAnimSpeed * (spidyController.GetSpeed() / 10.5f);
		if (!animation.IsPlaying(anim.name)) {
			animation.CrossFade(anim.name, 0.10f);
		}
	}
	
	/// <summary>
	/// Starts the take-off ("A") phase of a jump for the current jump type. Jetpack and bubble
	/// jumps return without changing the clip.
	/// </summary>
	public void LaunchAJump()
	{
		AnimationState anim;		
		switch(spidyController.jumpType) {
			case JumpTypes.AJUMP :
				anim = animation[ComposeAnimName("Jump_AJumpA", moveDir)];
				break;
			case JumpTypes.SJUMP :
				anim = animation[ComposeAnimName("Jump_SJumpA", moveDir)];
				break;
			case JumpTypes.JETPACK :
				return;
			case JumpTypes.BUBBLE :
				return;
			default :
				anim = animation[ComposeAnimName("JumpA", moveDir)];
				break;
		}
		
		if (!animation.IsPlaying(anim.name)) {
			animation.CrossFade(anim.name);
		}
	}
	
	/// <summary>
	/// Plays the rising ("B") phase. For normal, super and amazing jumps it waits until no A or B
	/// clip of that jump type is playing in either direction, so a direction change mid-jump does
	/// not cut the take-off short. With the JetPack power-up, the stick's x axis (dead zone 0.05)
	/// chooses a free-move clip instead.
	/// </summary>
	private void BJumpControl() {
		
		AnimationState anim;
	
		if(pUpController.GetCurrentPowerUpType() == PowerUpType.JetPack) {
			if (spidyController.pad.LeftGameAnalog().x > 0.05f) {
				anim = animation["FreeMoveRight_JetPack"];
			}
			else if (spidyController.pad.LeftGameAnalog().x < -0.05f) {
				anim = animation["FreeMoveLeft_JetPack"];
			}
			else {
				anim = animation["FreeMoveUp_JetPack"];
			}
		}
		else if (spidyController.jumpType == JumpTypes.SJUMP)
		{
			if (animation.IsPlaying("Jump_SJumpAI") == false && 
				animation.IsPlaying("Jump_SJumpAD") == false &&
				animation.IsPlaying("Jump_SJumpBI") == false &&
				animation.IsPlaying("Jump_SJumpBD") == false)
			{
				anim = animation[ComposeAnimName("Jump_SJumpB", moveDir)];
			}
			else	{
				return;
			}
		}
		else if (spidyController.jumpType == JumpTypes.AJUMP)
		{
			if (animation.IsPlaying("Jump_AJumpAI") == false && 
				animation.IsPlaying("Jump_AJumpAD") == false &&
				animation.IsPlaying("Jump_AJumpBI") == false &&
				animation.IsPlaying("Jump_AJumpBD") == false)
			{
				anim = animation[ComposeAnimName("Jump_AJumpB", moveDir)];
			}
			else	{
				return;
			}
		}
		else
		{
			if (animation.IsPlaying("JumpAI") == false && 
				animation.IsPlaying("JumpAD") == false &&
				animation.IsPlaying("JumpBI") == false && 
				animation.IsPlaying("JumpBD") == false)
			{
				anim = animation[ComposeAnimName("JumpB", moveDir)];
			}
			else
			{
				return;
			}
		}
		
		if (!animation.IsPlaying(anim.name)) {
			animation.CrossFade(anim.name, 0.10f);
		}
	}
	
	private void BubbleControl() {
		
		AnimationState anim;
		
		float minAxisDelta = 0.05f;
		
		// Both stick axes inside the 0.05 dead zone give Idle_Bubble. Otherwise the dominant axis
		// decides: a stick at (0.3, -0.6) has the larger |y| with y below -0.05, so
		// FreeMoveDown_Bubble plays.
		if (Mathf.Abs(spidyController.pad.LeftGameAnalog().x) < minAxisDelta && Mathf.Abs(spidyController.pad.LeftGameAnalog().y) < minAxisDelta) {
			anim = animation["Idle_Bubble"];
		}
		else if (Mathf.Abs(spidyController.pad.LeftGameAnalog().x) > Mathf.Abs(spidyController.pad.LeftGameAnalog().y)) {
			if (spidyController.pad.LeftGameAnalog().x > minAxisDelta) {
				anim = animation["FreeMoveRight_Bubble"];
			}
			else if (spidyController.pad.LeftGameAnalog().x < -minAxisDelta) {
				anim = animation["FreeMoveLeft_Bubble"];
			}
			else {
				return;
			}
		}
		else {
			if (spidyController.pad.LeftGameAnalog().y > minAxisDelta) {
				anim = animation["FreeMoveUp_Bubble"];
			}
			else if (spidyController.pad.LeftGameAnalog().y < -minAxisDelta) {
				anim = animation["FreeMoveDown_Bubble"];
			}
			else {
				return;
			}
		}

		// Transition to new anim:
		if (!animation.IsPlaying(anim.name)) {
			animation.CrossFade(anim.name, 0.10f);
		}
	}
	
	private void UpdateOnAir()
	{
		if (animation.IsPlaying("Respawn")) return;

		// Clips for entering water (while still underwater) and for leaving it are allowed to
		// finish before any air clip takes over.
		if(spidyController.isUnderWater > 0 && animation.IsPlaying("In_Bubble")) return;
		if(animation.IsPlaying("Out_Bubble")) return;
		
		// Exploring jump speed
		if( pUpController.GetCurrentPowerUpType() == PowerUpType.Bubble ) {
			BubbleControl();
		}
		else if(spidyController.GetVelocity().y < 0.0f) {
			AnimationState anim;
			if(pUpController.GetCurrentPowerUpType() == PowerUpType.JetPack) {
				if (spidyController.pad.LeftGameAnalog().x > 0.05f) {
					anim = animation["FreeMoveRight_JetPack"];
				}
				else if (spidyController.pad.LeftGameAnalog().x < -0.05f) {
					anim = animation["FreeMoveLeft_JetPack"];
				}
				else {
					anim = animation["FreeMoveDown_JetPack"];
				}
			}
			else {
				// Fall is started once and then left alone until it ends.
				if (!animation.IsPlaying("Fall") && 
					!animation.IsPlaying("Respawn")) anim = animation["Fall"];
				else return;
			}
			if (!animation.IsPlaying(anim.name)) {
				animation.CrossFade(anim.name, 0.10f);
			}
		}
		else {
			BJumpControl();
		}
	}
	
	private void UpdateIdle()
	{
		// An ongoing landing ("C") clip for any jump type is never interrupted by idle or landing
		// selection.
		if (!animation.IsPlaying(ComposeAnimName("JumpC", moveDir)) &&
			!animation.IsPlaying(ComposeAnimName("Jump_SJumpC", moveDir)) &&
			!animation.IsPlaying(ComposeAnimName("Jump_AJumpC", moveDir))) {
		
			// Landing handler
			if(spidyController.isLandingFromJump) {
				// The landing clip follows the power-up, but under AmazingJump the amazing landing
				// plays only if the jump itself was of that type.
				AnimationState	anim;
				if(pUpController.GetCurrentPowerUpType() == PowerUpType.SuperJump) {
					anim = animation[ComposeAnimName("Jump_SJumpC", moveDir)];
				}
				else if(pUpController.GetCurrentPowerUpType() == PowerUpType.AmazingJump) {					
					if(spidyController.jumpType == JumpTypes.AJUMP)	anim = animation[ComposeAnimName("Jump_AJumpC", moveDir)];
					else											anim = animation[ComposeAnimName("JumpC", moveDir)];
				}
				else {
					anim = animation[ComposeAnimName("JumpC", moveDir)];
				}
				animation.CrossFade(anim.name, 0.10f);
				// The jump type is cleared once the landing clip starts, so later jumps begin from
				// NONE.
				spidyController.jumpType = JumpTypes.NONE;
			}
			else if (!animation.IsPlaying(idleAnimName)) {
				// Idle priority runs underwater, then jetpack, buoyancy, super speed, and finally
				// a cycle through Idle_01 to Idle_07 with a direction suffix that wraps after 7.
				if (spidyController.isUnderWater > 0) {
					idleAnimName = "Idle_Bubble";
				}else if (spidyController.isJetPackActivated) {
					idleAnimName = "Idle_JetPack";
				} else if (pUpController.GetCurrentPowerUpType() == PowerUpType.Buoyancy) {
					idleAnimName = ComposeAnimName("Idle_Buoyancy", moveDir);
				} else if (pUpController.GetCurrentPowerUpType() == PowerUpType.SuperSpeed) {
					idleAnimName = ComposeAnimName("Idle_SSpeed", moveDir);
				} else {
					idleAnimName = ComposeAnimName("Idle_0" + idxIdle, moveDir);
					idxIdle++;
					if (idxIdle > 7) idxIdle = 1;
				}
				animation.CrossFade(idleAnimName);
			}
		}
	}
	
	private string ComposeAnimName(string animName, EMoveDirection direction)
	{
		// ("WalkSlow", RIGHT) gives "WalkSlowD". Any direction other than LEFT or RIGHT returns
		// the name unchanged.
		switch(direction)
		{
			case EMoveDirection.LEFT:
				return animName + "I";
			case EMoveDirection.RIGHT:
				return animName + "D";
			default:
				return animName;
		}
	}
	
	private void InitializeAnimations()
	{
		// All clips are stopped first. The WalkSlowD clip must exist, because its speed becomes
		// the reference for later scaling.
		animation.Stop();

		baseAnimSpeed = animation["WalkSlowD"].speed;
	}
	
	// API
	private void SetupAnimation(string name, WrapMode wrapMode, float speedModifier, int layer)
	{
		AnimationState	anim = animation[name];
		anim.wrapMode = wrapMode;
		// The modifier multiplies the current speed, so repeated calls compound: speed 1 with a
		// modifier of 1.5 applied twice becomes 2.25.
		anim.speed *= speedModifier;
		anim.layer = layer;
	}
	
	public void LaunchAnimEnterWater(){
		animation.CrossFade("In_Bubble");
	}
	
	public void LaunchAnimExitWater(){
		animation.CrossFade("Out_Bubble");
	}
	
	public void LaunchAnimJetPackCaught(){
		animation.CrossFade("In_JetPack");
	}
	
	public void LaunchRespawnAnim(){
		// Play starts the clip at once rather than fading. While it runs, Update and most helpers
		// return early, though the other Launch methods can still replace it.
		animation.Play("Respawn");
	}
}
