using UnityEngine;

// The player controller of Spidy on "Player Spidy": its state machine, input, web shooting, life and respawn.
public class SpidyController : MonoBehaviour
{
	public const string DidCollide = "DidCollide";

	// Inspector values of Spidy's fall, climbing on the web and swinging.
	[System.Serializable]
	public class SpidyMovement
	{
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
	public class SpidyJumping
	{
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

	public bool IsOnAir()
	{
		throw new System.NotImplementedException();
	}

	public bool IsGrounded()
	{
		throw new System.NotImplementedException();
	}

	public bool IsJumping()
	{
		throw new System.NotImplementedException();
	}

	public bool IsMoving()
	{
		throw new System.NotImplementedException();
	}

	public bool IsInSlipperyFloor()
	{
		throw new System.NotImplementedException();
	}

	public EMoveDirection GetMovementDirection()
	{
		throw new System.NotImplementedException();
	}

	public Vector3 GetVelocity()
	{
		throw new System.NotImplementedException();
	}

	public float GetSpeed()
	{
		throw new System.NotImplementedException();
	}

	public void ResetVelocity()
	{
		throw new System.NotImplementedException();
	}

	public void AddVelocity(Vector3 velocity)
	{
		throw new System.NotImplementedException();
	}

	public void SetCanControl(bool canControl)
	{
		throw new System.NotImplementedException();
	}

	public void SetCaught(bool caught)
	{
		throw new System.NotImplementedException();
	}

	public Vector3 CalculateWebShotDirection()
	{
		throw new System.NotImplementedException();
	}

	public void ManagePriorityShot()
	{
		throw new System.NotImplementedException();
	}

	public Vector3 LaunchPosition()
	{
		throw new System.NotImplementedException();
	}

	public Vector3 GetDummyPivot()
	{
		throw new System.NotImplementedException();
	}

	public void OnEnterWater()
	{
		throw new System.NotImplementedException();
	}

	public void OnExitWater()
	{
		throw new System.NotImplementedException();
	}

	public void SetDeathType(DeathTypes deathType)
	{
		throw new System.NotImplementedException();
	}

	public DeathTypes GetDeathType()
	{
		throw new System.NotImplementedException();
	}

	public void LaunchSpidyDeadEffect()
	{
		throw new System.NotImplementedException();
	}

	public bool GetRespawning()
	{
		throw new System.NotImplementedException();
	}

	public void SetRespawning(bool respawning)
	{
		throw new System.NotImplementedException();
	}

	public void OnSpidyRespawn()
	{
		throw new System.NotImplementedException();
	}

	public void OnDeath()
	{
		throw new System.NotImplementedException();
	}

	public void LevelFinished(Vector3 pos)
	{
		throw new System.NotImplementedException();
	}

	public void CheatNextCheckpoint()
	{
		throw new System.NotImplementedException();
	}
}
