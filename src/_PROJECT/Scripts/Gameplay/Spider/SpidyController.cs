using UnityEngine;

// The player controller of Spidy on "Player Spidy": its state machine, input, web shooting, life and respawn.
public class SpidyController : MonoBehaviour {
	/// <summary>
	/// Dispatched to Spidy's own object, so script listeners on other objects never hear it.
	/// </summary>
	public const string DidCollide = "DidCollide";

	// Inspector values of Spidy's fall, climbing on the web and swinging.
	[System.Serializable]
	public class SpidyMovement {
		public float maxFallSpeed;
		public float webClimbSpeedUp;
		public float webClimbSpeedDown;
		public float swingImpulse;
		public float swingImpulseWebLengthFactor;
		public float swingImpulseWeightSpidyVelocityDir;
		public float swingImpulseWeightLeftAnalogStickDir;
		public float swingMaxImpulseAceleration;
		public float swingMaximumVelocity;
		public float swingImpulseCentrifugalForce;
	}

	// Inspector and runtime values of Spidy's jump.
	[System.Serializable]
	public class SpidyJumping {
		public float lastButtonTime;
	}

	internal FiniteStateMachine<SpidyController> stateMachine = new FiniteStateMachine<SpidyController>();

	public Pad pad;
	public SpiderWebController webController;
	public SpawnPointManager spawnPointsManager;
	public SpidyMovement movement = new SpidyMovement();
	public SpidyJumping jump = new SpidyJumping();
	public JumpTypes jumpType;

	public int CurrentLifePoints;
	public bool canControl;
	public bool canShotWeb;
	public float maxVelocityChange;
	public float joystickDeathZoneWeb;
	public Vector3 webLaunchrDir;
	public float climbVelocity;
	public bool unlinkedFromWebInThisFrame;
	public float timeWithoutControl;
	public float timeHanging;
	public float timeSinceLastKill;

	public int isUnderWater;
	public float waterImpulse;
	public AudioSource bubbleAudioSource;

	public bool isSuperSpeedActivated;
	public AudioClip AudioClipSuperSpeed;
	public bool isJetPackActivated;
	public bool cheatEnableJetPack;
	public bool godMode;

	public bool isLandingFromJump;
	public float landingVelocity;

	public GameObject pushingObj;
	public GameObject priorityShotObj;

	public GameObject fallGroundDust;
	public GameObject fallGroundWater;

	public Renderer m_spidySubobjSkmr;
	public Material materialOnRespawn;
	public bool swRestoreRespawnMaterial;
	public bool bEnableFirstRespawn;

	public bool isLevelFinished;
	public GameObject FXPerfectStageEffectPrefab;
	public Vector3 perfectStageEffectPos;

	private const float RunSpeed = 20f;
	private const float JumpSpeed = 30f;

	private Rigidbody body;
	private SpidyAnimation spidyAnimation;
	private LaserSight laser;
	private EMoveDirection moveDirection = EMoveDirection.RIGHT;
	private DeathTypes deathType = DeathTypes.FALL;
	private bool respawning;
	private bool caught;
	private bool jumping;
	private bool wasGrounded = true;
	private float airVelocityY;
	private int lifePointsOnRespawn;
	private GameObject lastDamageSource;
	private float lastDamageTime;
	private bool wasOnWeb;
	private float ownDrag;
	private float ownAngularDrag;

	void Awake() {
		body = rigidbody;
		spidyAnimation = GetComponent<SpidyAnimation>();
		laser = GetComponent<LaserSight>();
		// Always taken from this object, whatever the inspector holds.
		webController = GetComponent<SpiderWebController>();
		// The inspector's life value at Awake, which every respawn restores.
		lifePointsOnRespawn = CurrentLifePoints;
		canShotWeb = true;
		canControl = true;
		// Script listeners: each hears only the messages sent to this object.
		MessageDispatcher<MessageArgs>.AddListener("InstantKillEvent", OnInstantKill);
		MessageDispatcher<MessageArgs>.AddListener("SpidyController.DenyControl", OnDenyControl);
		MessageDispatcher<MessageArgs>.AddListener("SpidyController.AllowControl", OnAllowControl);
	}

	void Start() {
		// These overwrite any pad or spawn manager set in the inspector.
		pad = Globals.game.GetPad();
		spawnPointsManager = Globals.game.spawnPointManager;
		stateMachine.Configure(this, Singleton<Ground_BhvSpidy>.Instance);
		Respawn();
	}

	void OnDestroy() {
		MessageDispatcher<MessageArgs>.RemoveListener("InstantKillEvent", OnInstantKill);
		MessageDispatcher<MessageArgs>.RemoveListener("SpidyController.DenyControl", OnDenyControl);
		MessageDispatcher<MessageArgs>.RemoveListener("SpidyController.AllowControl", OnAllowControl);
	}

	void Update() {
		// The pause, tip, challenge and statistics screens have the pad.
		if (pad.GetMode() != Pad.GAMEMODE)
			return;
		// Play starts (the challenge screen's OK) with his first respawn; R or the pad's ReSpawn respawns him as a death does.
		if (bEnableFirstRespawn) {
			bEnableFirstRespawn = false;
			Respawn();
		}
		if (pad.GetGameButtonDown(ButtonType.ReSpawn))
			Kill();
		timeSinceLastKill += Time.deltaTime;
		// It can go a little below zero; control returns in the frame it reaches zero or less.
		if (timeWithoutControl > 0)
			timeWithoutControl -= Time.deltaTime;
		if (swRestoreRespawnMaterial) {
			// Swaps the two materials, so materialOnRespawn then holds the replaced one and a
			// second swap puts it back.
			Material tmpMaterial = m_spidySubobjSkmr.material;
			m_spidySubobjSkmr.material = materialOnRespawn;
			materialOnRespawn = tmpMaterial;
			swRestoreRespawnMaterial = false;
		}

		// A landing is told to the state that runs: with the vertical speed Spidy fell at.
		isLandingFromJump = false;
		bool grounded = IsGrounded();
		if (grounded && !wasGrounded) {
			isLandingFromJump = jumping;
			// airVelocityY is the previous frame's vertical speed; falling at -12 gives a
			// landingVelocity of 12.
			landingVelocity = -airVelocityY;
			jumping = false;
			stateMachine.OnEvent(ESpidyEvent.DidLand, airVelocityY);
		}
		// Stored after the landing check, so the next frame compares against this one.
		wasGrounded = grounded;
		airVelocityY = body.velocity.y;

		// Off the web he is himself again: upright, his own drag, on his plane.
		bool onWeb = webController.IsLinked();
		if (!onWeb) {
			if (wasOnWeb) {
				transform.rotation = Quaternion.identity;
				body.drag = ownDrag;
				body.angularDrag = ownAngularDrag;
				// |= keeps his other constraints.
				body.constraints |= RigidbodyConstraints.FreezePositionZ;
			}
			// Saved only while he is off the web, so values changed while on it are never kept.
			ownDrag = body.drag;
			ownAngularDrag = body.angularDrag;
		}
		wasOnWeb = onWeb;

		stateMachine.Update();

		System.Type state = stateMachine.GetCurrentStateType();
		if (state == typeof(Ground_BhvSpidy) && canControl && !caught && timeWithoutControl <= 0 && !unlinkedFromWebInThisFrame) {
			Vector3 stick = pad.LeftGameAnalog();
			if (stick.x > 0.05f)
				moveDirection = EMoveDirection.RIGHT;
			else if (stick.x < -0.05f)
				moveDirection = EMoveDirection.LEFT;
			// In the air with no direction held, the forces on him (wind, a vortex) have his speed.
			if (grounded || Mathf.Abs(stick.x) > 0.05f) {
				// Moves the speed toward stick × 20, capped per frame; e.g. stick 1, speed 5 and
				// maxVelocityChange 4 give +4.
				float change = Mathf.Clamp(stick.x * RunSpeed - body.velocity.x, -maxVelocityChange, maxVelocityChange);
				body.AddForce(new Vector3(change, 0, 0), ForceMode.VelocityChange);
			}

			if (grounded && pad.GetGameButtonDown(ButtonType.Jump)) {
				jumping = true;
				jumpType = JumpTypes.NONE;
				// Sets the vertical speed to exactly 30; falling at -3 adds 33.
				body.AddForce(new Vector3(0, JumpSpeed - body.velocity.y, 0), ForceMode.VelocityChange);
				stateMachine.ChangeState(Singleton<Jump_BhvSpidy>.Instance);
				spidyAnimation.LaunchAJump();
			}
			// The sight shows while Aim is held; the web goes on its release.
			else if (pad.GetGameButton(ButtonType.Aim)) {
				AimLaserSight();
			}
			else if (pad.GetGameButtonUp(ButtonType.Aim)) {
				// webLaunchrDir keeps the direction set in the last frame Aim was held.
				stateMachine.ChangeState(Singleton<WebAim_BhvSpidy>.Instance);
			}
		}
		// Cleared after the control block, so a flag set during stateMachine.Update blocks only
		// this frame's ground input.
		unlinkedFromWebInThisFrame = false;
	}

	// A web hooked in this frame's Updates is seen here, so that a cut before the next Update is seen as its end.
	void LateUpdate() {
		wasOnWeb |= webController.IsLinked();
	}

	// The laser sight shows where a web shot now would go.
	void AimLaserSight() {
		// A right stick beyond 0.4 aims directly; below that, the up-and-ahead default is used.
		webLaunchrDir = pad.RightGameAnalog().magnitude > 0.4f ? pad.RightGameAnalog().normalized : CalculateWebShotDirection();
		laser.activate();
		RaycastHit hit;
		laser.startPosition = LaunchPosition();
		// The ray reaches the web's max launch length on terrain and NPC layers; with no hit, the
		// sight ends at full length.
		laser.drawPointOfContact = Physics.Raycast(LaunchPosition(), webLaunchrDir, out hit, webController.SpiderWebMaxLaunchLength, Layers.GetThreadLayerMask());
		laser.endPosition = laser.drawPointOfContact ? hit.point : LaunchPosition() + webLaunchrDir * webController.SpiderWebMaxLaunchLength;
	}

	void OnCollisionEnter(Collision collision) {
		MessageDispatcher<MessageArgs>.DispatchTo(DidCollide, gameObject, new MessageArgs(this, 0f));
	}

	// Sent by the web's dummy while Spidy hangs: he met something on the way.
	void OnCollideInWeb(Collision collision) {
		stateMachine.OnEvent(ESpidyEvent.DidLand, collision);
	}

	// SpidyDamage and the web's OnCollideDummyWeb both report a contact: it is counted once.
	void ReceiveDamageByContact(DamageInfo damageInfo) {
		// Time.time is the same all through a frame, so only repeats within one frame are dropped.
		if (damageInfo.damageSource == lastDamageSource && Time.time == lastDamageTime)
			return;
		lastDamageSource = damageInfo.damageSource;
		lastDamageTime = Time.time;
		if (!godMode)
			CurrentLifePoints = damageInfo.instantKill ? 0 : CurrentLifePoints - damageInfo.damagePoints;
		stateMachine.OnEvent(ESpidyEvent.ReceiveDamageFromContact, damageInfo);
	}

	void OnInstantKill(string message, MessageArgs args) {
		Kill();
	}

	void OnDenyControl(string message, MessageArgs args) {
		SetCanControl(false);
	}

	void OnAllowControl(string message, MessageArgs args) {
		SetCanControl(true);
	}

	void Kill() {
		// A new Stunned instance is made on each kill; OnDeath compares only its type.
		if (respawning || godMode)
			return;
		CurrentLifePoints = 0;
		LaunchSpidyDeadEffect();
		stateMachine.ChangeState(new Stunned_BhvSpidy());
	}

	// Back at the current checkpoint with the world as it was when he passed it.
	void Respawn() {
		SpawnPoint spawnPoint = spawnPointsManager.GetCurrent();
		webController.DestroyAllWebs();
		transform.position = spawnPoint.transform.position;
		isUnderWater = 0;
		ResetVelocity();
		spawnPoint.RestoreAllItemsCollected();
		spawnPointsManager.RestoreAllTransforms();
		spawnPointsManager.RestoreAllCameraScrollings();
		spawnPointsManager.ResetAllRespawnSources();
		spawnPointsManager.ResetAllRestorableTransformRespawn();
		spawnPointsManager.ResetAllTriggers();
		// Life goes back to the Awake value, and clearing respawning lets a kill work again.
		CurrentLifePoints = lifePointsOnRespawn;
		deathType = DeathTypes.FALL;
		respawning = false;
		timeSinceLastKill = 0;
		spidyAnimation.LaunchRespawnAnim();
	}

	public bool IsOnAir() {
		return !IsGrounded();
	}

	public bool IsGrounded() {
		RaycastHit hit;
		// Casts down from his center to 0.2 past the collider's half height, on terrain only; a
		// collider 2 high checks 1.2.
		return Physics.Raycast(transform.position, Vector3.down, out hit, collider.bounds.extents.y + 0.2f, 1 << Layers.Terrain);
	}

	public bool IsJumping() {
		return jumping;
	}

	public bool IsMoving() {
		// Above 1 unit/s horizontally; vertical speed does not count.
		return Mathf.Abs(body.velocity.x) > 1f;
	}

	// No floor of the game's levels is slippery.
	public bool IsInSlipperyFloor() {
		return false;
	}

	public EMoveDirection GetMovementDirection() {
		return moveDirection;
	}

	public Vector3 GetVelocity() {
		return body.velocity;
	}

	public float GetSpeed() {
		return body.velocity.magnitude;
	}

	public void ResetVelocity() {
		body.velocity = Vector3.zero;
	}

	public void AddVelocity(Vector3 velocity) {
		body.AddForce(velocity, ForceMode.VelocityChange);
	}

	public void SetCanControl(bool canControl) {
		this.canControl = canControl;
	}

	public void SetCaught(bool caught) {
		this.caught = caught;
	}

	// Up and ahead: a shot with the button searches its cone around this direction.
	public Vector3 CalculateWebShotDirection() {
		// (±1, 1, 0) normalized, e.g. about (0.707, 0.707, 0) facing right.
		return new Vector3(moveDirection == EMoveDirection.RIGHT ? 1 : -1, 1, 0).normalized;
	}

	// A priority object within reach takes the shot.
	public void ManagePriorityShot() {
		// Overrides webLaunchrDir only while priorityShotObj is set.
		if (priorityShotObj != null)
			webLaunchrDir = (priorityShotObj.transform.position - LaunchPosition()).normalized;
	}

	public Vector3 LaunchPosition() {
		return transform.position;
	}

	public Vector3 GetDummyPivot() {
		return transform.position;
	}

	public void OnEnterWater() {
		spidyAnimation.LaunchAnimEnterWater();
	}

	public void OnExitWater() {
		spidyAnimation.LaunchAnimExitWater();
	}

	public void SetDeathType(DeathTypes deathType) {
		this.deathType = deathType;
	}

	public DeathTypes GetDeathType() {
		return deathType;
	}

	public void LaunchSpidyDeadEffect() {
		timeSinceLastKill = 0;
		if (SpidyFacialAnimation.Instance != null)
			SpidyFacialAnimation.Instance.OnShock();
	}

	public bool GetRespawning() {
		return respawning;
	}

	public void SetRespawning(bool respawning) {
		this.respawning = respawning;
	}

	// The end of a stun: alive, he goes on where he is; with no life left OnDeath follows.
	public void OnSpidyRespawn() {
		// With 0 life or less, respawning stays set so that OnDeath respawns him.
		if (CurrentLifePoints > 0)
			respawning = false;
	}

	// A death trigger kills him; after the stun of a death, he respawns.
	public void OnDeath() {
		// While stunned and respawning, Kill returns at once, so OnDeath then does nothing.
		if (respawning && stateMachine.GetCurrentStateType() != typeof(Stunned_BhvSpidy))
			Respawn();
		else
			Kill();
	}

	public void LevelFinished(Vector3 pos) {
		perfectStageEffectPos = pos;
		stateMachine.ChangeState(Singleton<LevelFinished_BhvSpidy>.Instance);
	}

	/// <summary>
	/// Moves to the next checkpoint without a respawn, so items, triggers and life stay as they
	/// are.
	/// </summary>
	public void CheatNextCheckpoint() {
		spawnPointsManager.SetNext();
		transform.position = spawnPointsManager.GetCurrent().transform.position;
		ResetVelocity();
	}
}
