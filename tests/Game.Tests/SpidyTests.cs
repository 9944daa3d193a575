/*
 * Plays a level and drives Spidy by key bindings, asserting on his behaviour state machine, web
 * controller, position, life points, animations and global score and respawn data. Level.Play
 * starts each test; Box adds extra colliders carrying given scripts inside Engine.Build, and
 * Hanging gives a shared start already hanging from a web. Many checks compare positions with
 * thresholds after fixed frame counts, so changing speeds or frame counts moves them.
 */
using System;
using UnityEngine;
using Xunit;

// Spidy in a level, by the keys of the host's bindings: walking, jumping, webs, damage, death and respawn.
public class SpidyTests
{
	static Type State(SpidyController spidy) { return spidy.stateMachine.GetCurrentStateType(); }

	static bool LaserShown()
	{
		// The laser counts as shown only while a line renderer named laser_LaserSight0 exists and
		// is enabled.
		return Array.Exists((LineRenderer[])GameObject.FindObjectsOfType(typeof(LineRenderer)), line => line.name == "laser_LaserSight0" && line.enabled);
	}

	static GameObject Box(string name, Vector3 position, Vector3 size, int layer, params Type[] components)
	{
		GameObject go = null;
		Engine.Build(() =>
		{
			go = new GameObject(name);
			// Collider size and extra components are set before position and layer, all within one
			// Engine.Build call.
			go.AddComponent<BoxCollider>().size = size;
			foreach (Type type in components)
				go.AddComponent(type);
			go.transform.position = position;
			go.layer = layer;
		});
		return go;
	}

	// Hanging from the ceiling by a web shot with X.
	static SpidyController Hanging()
	{
		SpidyController spidy = Level.Play();
		// Hanging expects the X shot from the level start to hook something above within 60
		// frames.
		Level.Press("X", 60);
		Assert.Equal(typeof(HangOnWeb_BhvSpidy), State(spidy));
		Assert.Equal(SpiderWebController.SpidyWebState.SpidyWebDraged, spidy.webController.State);
		return spidy;
	}

	[Fact]
	public void SpidyWalksJumpsLandsAndAFastFallStunsHim()
	{
		SpidyController spidy = Level.Play();
		Assert.True(spidy.animation.IsPlaying("Respawn"));
		Level.Hold("Right", 60);
		Assert.True(spidy.transform.position.x > 8f);
		Assert.Equal(EMoveDirection.RIGHT, spidy.GetMovementDirection());
		Assert.True(spidy.animation.IsPlaying("WalkSlowD"));
		Level.Hold("Left", 40);
		Assert.Equal(EMoveDirection.LEFT, spidy.GetMovementDirection());
		Engine.Frames(30);

		Level.Press("Return", 1);
		Assert.True(spidy.IsJumping());
		Engine.Frames(10);
		Assert.True(spidy.IsOnAir() && spidy.transform.position.y > 5f);
		// Steps frame by frame until he touches down, so the landing is checked the moment it
		// happens.
		while (spidy.IsOnAir())
			Engine.Frame();
		Assert.False(spidy.IsJumping());
		Assert.Equal(typeof(Ground_BhvSpidy), State(spidy));
		Engine.Frames(5);
		Assert.True(spidy.animation.IsPlaying("JumpCI"));

		// Frames faster than the physics steps: the frame after the jump, before he has moved, is no landing.
		Time.fixedDeltaTime = 0.04f;
		Engine.Frame();
		Level.Press("Return", 2);
		Assert.True(spidy.IsJumping() && spidy.IsOnAir());
		while (spidy.IsOnAir())
			Engine.Frame();
		Engine.Frames(5);
		Assert.True(spidy.animation.IsPlaying("JumpCI"));

		Level.Press("Return", 10);
		// Forcing a -100 downward speed makes the next landing hard enough to stun; a stun from
		// falling leaves his life at 100.
		spidy.rigidbody.velocity = new Vector3(0, -100f, 0);
		while (spidy.IsOnAir())
			Engine.Frame();
		Assert.Equal(typeof(Stunned_BhvSpidy), State(spidy));
		Engine.Frames(30);
		Assert.Equal(typeof(Ground_BhvSpidy), State(spidy));
		Assert.Equal(100, spidy.CurrentLifePoints);

		// In the air with no direction held, the wind carries him.
		Engine.Build(() =>
		{
			// The wind box is 40 by 80 by 10 and centred on him, so the jump stays inside it.
			GameObject wind = new GameObject("Wind");
			wind.transform.position = spidy.transform.position;
			wind.AddComponent<BoxCollider>().size = new Vector3(40f, 80f, 10f);
			wind.AddComponent<WindTriggered>().WindMagnitude = 18f;
		});
		float x = spidy.transform.position.x;
		Level.Press("Return", 60);
		Assert.True(spidy.transform.position.x > x + 5f);
	}

	[Fact]
	public void AWebHooksTheCeilingAndSpidyClimbsSwingsAndLetsGo()
	{
		SpidyController spidy = Hanging();
		// The web mesh is kept so its length can be read before and after climbing.
		SpiderWebMesh web = spidy.webController.GetLastWeb();
		float length = web.GetLength();
		Level.Hold("Up", 20);
		Assert.True(web.GetLength() < length - 5f);
		length = web.GetLength();
		Level.Hold("Down", 20);
		Assert.True(web.GetLength() > length + 5f);
		float x = spidy.transform.position.x;
		Level.Hold("Right", 20);
		Assert.True(spidy.transform.position.x > x + 3f && spidy.GetVelocity().x > 0);
		// Letting go with Return puts him straight into the ground state with a free web, even
		// before he lands.
		Level.Press("Return", 1);
		Assert.Equal(typeof(Ground_BhvSpidy), State(spidy));
		Assert.Equal(SpiderWebController.SpidyWebState.SpidyWebFree, spidy.webController.State);
		Engine.Frames(100);
		Assert.False(spidy.IsOnAir());
		Assert.Equal(Quaternion.identity, spidy.transform.rotation);
		// Only the freeze-Z bit is tested, whatever other constraints are set.
		Assert.Equal(RigidbodyConstraints.FreezePositionZ, spidy.rigidbody.constraints & RigidbodyConstraints.FreezePositionZ);
		// Dropping from y 403 gives a fall long enough to stun.
		spidy.transform.position = new Vector3(spidy.transform.position.x, 403f, 0f);
		while (spidy.IsOnAir())
			Engine.Frame();
		Assert.Equal(typeof(Stunned_BhvSpidy), State(spidy));
	}

	[Fact]
	public void AnAimedShotIntoNothingFliesFreeAndFades()
	{
		SpidyController spidy = Level.Play();
		// At x -44 facing left the aim hits nothing, so the laser shows with no contact point.
		spidy.transform.position = new Vector3(-44f, 3f, 0f);
		Level.Hold("Left", 2);
		Engine.Frames(20);
		LaserSight laser = spidy.GetComponent<LaserSight>();
		// Holding C aims without leaving the ground state; the release switches to WebAim.
		Engine.Hold("C");
		Engine.Frames(10);
		Assert.Equal(typeof(Ground_BhvSpidy), State(spidy));
		Assert.True(LaserShown());
		Assert.False(laser.drawPointOfContact);
		Engine.Hold();
		Engine.Frame();
		Assert.Equal(typeof(WebAim_BhvSpidy), State(spidy));
		Engine.Frames(30);
		Assert.Equal(typeof(Ground_BhvSpidy), State(spidy));
		Assert.False(LaserShown());
		Assert.Equal(SpiderWebController.SpidyWebState.SpidyWebFree, spidy.webController.State);
		// The missed thread stays as a clone for a while and is gone 120 frames later.
		Assert.NotNull(GameObject.Find("Thread(Clone)"));
		Engine.Frames(120);
		Assert.Null(GameObject.Find("Thread(Clone)"));
	}

	[Fact]
	public void ACutterSplitsTheThreadUnlessTheWebIsUnbreakable()
	{
		// On the line of his web the cutter splits the thread in the frame after it hooks: Spidy is upright with his own drag.
		SpidyController spidy = Level.Play();
		Box("Cutter", new Vector3(18f, 21f, 0f), new Vector3(20f, 1f, 10f), 0, typeof(ThreadCutter));
		Level.Press("X", 40);
		Assert.Equal(SpiderWebController.SpidyWebState.SpidyWebFree, spidy.webController.State);
		Assert.Equal(typeof(Ground_BhvSpidy), State(spidy));
		Assert.Equal(Quaternion.identity, spidy.transform.rotation);
		Assert.Equal(0f, spidy.rigidbody.drag);

		// The power-up is created directly and activated on Spidy; with it on, the same shot
		// across the cutter stays hooked.
		PowerUpUnbreakableSpiderWeb unbreakable = new PowerUpUnbreakableSpiderWeb();
		Assert.True(unbreakable.Activate(spidy));
		Level.Press("X", 40);
		Assert.Equal(SpiderWebController.SpidyWebState.SpidyWebDraged, spidy.webController.State);
	}

	[Fact]
	public void ARockHitByAThreadFallsAfterItsDelay()
	{
		SpidyController spidy = Level.Play();
		GameObject rock = Box("Rock", new Vector3(20f, 23f, 0f), new Vector3(10f, 4f, 10f), Layers.Terrain, typeof(Rigidbody), typeof(KinematicOnThreadHit));
		// The rock starts kinematic; the asserts expect it still in place right after the hit and
		// fallen below y 22 forty frames on, past its 0.5 delay.
		rock.rigidbody.isKinematic = true;
		rock.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
		rock.GetComponent<KinematicOnThreadHit>().activationTime = 0.5f;
		Level.Press("X", 25);
		Assert.Equal(rock, spidy.webController.GetLastWeb().HitInfo.collider.gameObject);
		Assert.True(rock.transform.position.y > 22.9f);
		Engine.Frames(40);
		Assert.True(rock.transform.position.y < 22f);

		// A hook with the kinematic-on-hit component and no body of its own takes the web too.
		Level.Press("Return", 60);
		// Removing the rock and moving Spidy back clears the way for the second shot.
		UnityEngine.Object.Destroy(rock);
		spidy.transform.position = new Vector3(0f, 3f, 0f);
		GameObject hook = Box("Hook", new Vector3(20f, 23f, 0f), new Vector3(10f, 4f, 10f), Layers.Terrain, typeof(KinematicOnThreadHit));
		Level.Press("X", 25);
		Assert.Equal(hook, spidy.webController.GetLastWeb().HitInfo.collider.gameObject);
	}

	[Fact]
	public void DamageCostsLifeAndAKillRespawnsSpidyAtTheCheckpointWithTheScoreTakenBack()
	{
		SpidyController spidy = Level.Play();
		GameObject thorn = Box("Thorn", new Vector3(12f, 3f, 0f), new Vector3(2f, 6f, 10f), 0, typeof(InflilctDamageOnContact));
		InflilctDamageOnContact damage = thorn.GetComponent<InflilctDamageOnContact>();
		// 20 points per contact and no kill: walking into it takes 100 down to the asserted 80
		// without a stun.
		damage.instantKill = false;
		damage.damagePoints = 20;
		Level.Hold("Right", 40);
		Assert.Equal(80, spidy.CurrentLifePoints);
		Assert.Equal(typeof(Ground_BhvSpidy), State(spidy));
		UnityEngine.Object.Destroy(thorn);

		// The 3000 points scored here are expected back at 0 after the respawn.
		Globals.game.gameScoreInfo.AddScore(3000);
		MessageDispatcher<MessageArgs>.DispatchTo("InstantKillEvent", spidy.gameObject, new MessageArgs(spidy, 0f));
		Assert.Equal(typeof(Stunned_BhvSpidy), State(spidy));
		Assert.Equal(Layers.DeadSpidy, spidy.gameObject.layer);
		Engine.Frames(40);
		Assert.Equal(typeof(Ground_BhvSpidy), State(spidy));
		// Ending up near x 0 is what the test takes as this level's checkpoint.
		Assert.True(Mathf.Abs(spidy.transform.position.x) < 1f);
		Assert.Equal(100, spidy.CurrentLifePoints);
		Assert.Equal(0, Globals.game.gameScoreInfo.totalScore);
		Assert.Equal(3, Globals.mapInfoData.numRespawns);
		Assert.True(spidy.animation.IsPlaying("Respawn"));
	}

	[Fact]
	public void APriorityObjectTakesTheShotAndAPushableObjectIsPushed()
	{
		SpidyController spidy = Level.Play();
		GameObject priority = Box("Hook", new Vector3(-20f, 25f, 0f), new Vector3(4f, 4f, 4f), Layers.Terrain, typeof(PriorityObjectTrigger));
		Engine.Frames(2);
		// The trigger component is expected to create a PriorityObject child that Spidy marks
		// within two frames.
		Assert.Equal(priority.transform.Find("PriorityObject").gameObject, spidy.priorityShotObj);
		Level.Press("X", 60);
		Assert.Equal(priority, spidy.webController.GetLastWeb().HitInfo.collider.gameObject);
		Level.Press("Return", 60);
		UnityEngine.Object.Destroy(priority);

		spidy.transform.position = new Vector3(0f, 3f, 0f);
		GameObject crate = Box("Crate", new Vector3(6f, 2f, 0f), new Vector3(4f, 4f, 4f), Layers.Terrain, typeof(Rigidbody), typeof(PushableObject));
		// Sixty frames let the crate settle before its x is recorded.
		Engine.Frames(60);
		float x = crate.transform.position.x;
		Level.Hold("Right", 20);
		Assert.Equal(crate.transform.Find("PushableObjectTrigger").gameObject, spidy.pushingObj);
		Assert.True(spidy.animation.IsPlaying("Push_ObjectD"));
		Assert.True(crate.transform.position.x > x + 1f);
	}

	[Fact]
	public void EachStateAnswersItsEvents()
	{
		SpidyController spidy = Level.Play();
		// Landing speeds are negative downward: 3 above -maxFallSpeed stays on the ground and 1
		// above stuns, so the limit lies between.
		spidy.stateMachine.OnEvent(ESpidyEvent.DidLand, -spidy.movement.maxFallSpeed + 3f);
		Assert.Equal(typeof(Ground_BhvSpidy), State(spidy));
		spidy.stateMachine.OnEvent(ESpidyEvent.DidLand, -spidy.movement.maxFallSpeed + 1f);
		Assert.Equal(typeof(Stunned_BhvSpidy), State(spidy));
		Engine.Frames(30);
		Assert.Equal(2, Globals.mapInfoData.numRespawns);

		spidy.stateMachine.ChangeState(Singleton<Jump_BhvSpidy>.Instance);
		// With a null event value the jump state goes by landingVelocity: 81 stuns and 80 does
		// not.
		spidy.isLandingFromJump = true;
		spidy.landingVelocity = 81f;
		spidy.stateMachine.OnEvent(ESpidyEvent.DidLand, null);
		Assert.Equal(typeof(Stunned_BhvSpidy), State(spidy));
		Engine.Frames(30);
		spidy.stateMachine.ChangeState(Singleton<Jump_BhvSpidy>.Instance);
		spidy.landingVelocity = 80f;
		spidy.stateMachine.OnEvent(ESpidyEvent.DidLand, null);
		Assert.Equal(typeof(Ground_BhvSpidy), State(spidy));

		spidy.SendMessage("ReceiveDamageByContact", new DamageInfo(false, 50, null, Vector3.up));
		Assert.Equal(typeof(Ground_BhvSpidy), State(spidy));
		// The first 50-point hit leaves him on the ground; a second one a frame later, 100 in
		// total, stuns him.
		Engine.Frame();
		spidy.SendMessage("ReceiveDamageByContact", new DamageInfo(false, 50, null, Vector3.up));
		Assert.Equal(typeof(Stunned_BhvSpidy), State(spidy));
	}

	[Fact]
	public void TheWebStaysWithinItsLengthLimits()
	{
		SpidyController spidy = Hanging();
		SpiderWebController web = spidy.webController;
		Level.Hold("Up", 150);
		// Climbing for 150 frames must stop at the minimum length, allowing one unit of slack.
		Assert.InRange(web.GetLastWeb().GetLength(), web.SpiderWebMinLength, web.SpiderWebMinLength + 1f);
		// Down(100f) asks for far more than the remaining room, so the length is expected clamped
		// at the maximum, checked to one decimal.
		web.Down(100f);
		Assert.Equal(web.SpiderWebMaxLength, web.GetLastWeb().GetLength(), 1);
	}

	[Fact]
	public void HangingSpidyLandsOnTerrainAndDamageCutsHisThread()
	{
		SpidyController spidy = Hanging();
		// Lowering for 40 frames reaches the terrain below, which ends the hang.
		Level.Hold("Down", 40);
		Assert.Equal(typeof(Ground_BhvSpidy), State(spidy));
		Assert.Equal(SpiderWebController.SpidyWebState.SpidyWebFree, spidy.webController.State);

		Level.Press("X", 60);
		Assert.Equal(typeof(HangOnWeb_BhvSpidy), State(spidy));
		// Even a small hit cuts the thread while hanging.
		spidy.SendMessage("ReceiveDamageByContact", new DamageInfo(false, 10, null, Vector3.up));
		Assert.Equal(SpiderWebController.SpidyWebState.SpidyWebFree, spidy.webController.State);
		Assert.Equal(90, spidy.CurrentLifePoints);
	}

	[Fact]
	public void TheRightStickAndTheMouseTriggerShootWebsToo()
	{
		SpidyController spidy = Level.Play();
		float x = spidy.transform.position.x;
		// A short hold of I, the right stick here, shoots straight up: the link point matches his
		// starting x to whole units.
		Level.Hold("I", 2);
		Engine.Frames(60);
		Assert.Equal(typeof(HangOnWeb_BhvSpidy), State(spidy));
		Assert.Equal(x, spidy.webController.GetLinkPoint().x, 0);
		Level.Press("Return", 60);

		// The mouse at its rest, on the camera's own point: the web goes to the camera's x above.
		Level.Press("A", 60);
		Assert.Equal(typeof(HangOnWeb_BhvSpidy), State(spidy));
		Assert.Equal(Camera.main.transform.position.x, spidy.webController.GetLinkPoint().x, 0);
	}
}
