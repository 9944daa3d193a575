// NPCs, part 2: each as a level scene holds it, with Spidy of the host's level scene; then the rules they rest on.
using System;
using System.Collections.Generic;
using Host;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Each test builds its objects inside Engine.Build, then steps frames and checks the type names of
/// the NPCs' current states, their playing clips, their audio clips and their positions.
/// </summary>
public class NpcPart2Tests
{
	/// <summary>
	/// The position is set after parenting and is a world position. Under a parent still at the
	/// origin it equals the local offset, so moving the parent later carries the child along.
	/// </summary>
	static GameObject Obj(string name, Transform parent, Vector3 at, params Type[] components)
	{
		GameObject go = Scenes.Obj(name, parent, components);
		go.transform.position = at;
		return go;
	}

	static GameObject Box(string name, Transform parent, Vector3 at, Vector3 size, bool trigger, params Type[] components)
	{
		// The collider is added and sized before the other components, so they are added to an
		// object that already has its sized collider.
		GameObject go = Obj(name, parent, at, typeof(BoxCollider));
		((BoxCollider)go.collider).size = size;
		go.collider.isTrigger = trigger;
		foreach (Type t in components)
			go.AddComponent(t);
		return go;
	}

	// An NPC as its prefab holds it: an Animation with a placeholder clip of 1 s for each name its code plays, a SoundCatalog
	// with the sounds it plays, then its own components. Children built at the origin take their local place.
	static GameObject Npc(string name, Vector3 at, string clips, string sounds, params Type[] components)
	{
		GameObject go = Obj(name, null, at, typeof(Animation), typeof(SoundCatalog));
		// Names are split on single spaces, so "Idle Jump" gives two clips, each registered under
		// its own name.
		foreach (string clip in clips.Split(' '))
			go.animation.AddClip(new AnimationClip { name = clip, length = 1f }, clip);
		// The catalog keeps the sounds in the order given; the tests compare audio.clip.name with
		// these names.
		go.GetComponent<SoundCatalog>().audioClips = Array.ConvertAll(sounds.Split(' '), Scenes.Clip);
		foreach (Type t in components)
			go.AddComponent(t);
		return go;
	}

	// An NPC walking the path of its iTweenPath (which it switches off to walk the path itself).
	static GameObject Walker(string name, string clips, string sounds, params Vector3[] nodes)
	{
		// The walker is built at the origin, so children added to it afterwards take their offsets
		// as local ones.
		GameObject go = Npc(name, Vector3.zero, clips, sounds, typeof(iTweenPath), typeof(ITweenUtility));
		// The first node is the path start, which Track expects a walker to jump back to.
		go.GetComponent<iTweenPath>().nodes = new List<Vector3>(nodes);
		return go;
	}

	// An NPC that the checkpoints restore when Spidy respawns.
	static void Restorable(GameObject npc)
	{
		npc.AddComponent<RestorableTransform>().restoreTransform = true;
		npc.AddComponent<ObjectClass>().classType = ObjectClassType.NPC;
	}

	// A scene holding only what NPCs look up: "Player Spidy", a body far to the left.
	static GameObject Bare()
	{
		Engine.Reset();
		GameObject spidy = null;
		// Spidy stands at x -50, left of every NPC and zone the rule tests build at x 10 or more.
		Engine.Build(() => spidy = Obj("Player Spidy", null, new Vector3(-50, 3, 0), typeof(CapsuleCollider), typeof(Rigidbody)));
		spidy.tag = "Player";
		// With no gravity he stays at the height he is put at; the rule tests move him only by
		// setting his position.
		spidy.rigidbody.useGravity = false;
		return spidy;
	}

	/// <summary>
	/// Checks done before each frame, so it runs no frame when done already holds and at most
	/// `frames` frames otherwise. It reports nothing, so callers assert afterwards to catch a run
	/// that timed out.
	/// </summary>
	static void Until(Func<bool> done, int frames)
	{
		for (int i = 0; i < frames && !done(); i++)
			Engine.Frame();
	}

	/// <summary>
	/// The result is the class name of the current state, such as "IdleState".
	/// </summary>
	static string State<T>(FiniteStateMachine<T> fsm) { return fsm.GetCurrentStateType().Name; }

	static bool Stunned(SpidyController spidy) { return State(spidy.stateMachine) == "Stunned_BhvSpidy"; }

	// Spidy dies in a death zone where he stands, then respawns at the checkpoint.
	static void Die(SpidyController spidy)
	{
		// The respawn count is taken first, so the wait below ends on the first respawn after this
		// death.
		int respawns = Globals.mapInfoData.numRespawns;
		GameObject zone = null;
		// A 1x1x1 trigger zone is centred on Spidy, so he stands inside it on the next physics
		// step.
		Engine.Build(() => zone = Box("DeathZone", null, spidy.transform.position, Vector3.one, true, typeof(DeathTrigger)));
		Engine.Frames(2);
		// The zone is removed before the respawn, so it cannot catch him again wherever he comes
		// back.
		Object.Destroy(zone);
		// Waits at most 100 frames for the count of respawns to change.
		Until(() => Globals.mapInfoData.numRespawns != respawns, 100);
		// Two more frames pass before callers check what the respawn restored.
		Engine.Frames(2);
	}

	// J37
	[Fact]
	public void AWokenDormilonSleepsAgainWhenSpidyRespawns()
	{
		SpidyController spidy = Level.Play();
		Dormilon sloth = null;
		Engine.Build(() =>
		{
			// The sloth stands at (30, 3, 0) with a 4x6x4 box around it.
			GameObject go = Npc("Sloth", new Vector3(30, 3, 0), "sleep wake scratch gosleep",
				"Sound_NPC_SlothSleeping_Snoring Sound_NPC_Sloth_HeadImpact Sound_NPC_Sloth_Scratch", typeof(BoxCollider));
			((BoxCollider)go.collider).size = new Vector3(4, 6, 4);
			Restorable(go);
			sloth = go.AddComponent<Dormilon>();
			// The head is placed in world space at (30, 5, 0), two above the body's centre, where
			// the rock will strike.
			sloth.head = Obj("Head", go.transform, new Vector3(30, 5, 0), typeof(SphereCollider)).transform;
			sloth.sleepingAnimation = "sleep";
			sloth.wakeUpAnimation = "wake";
			sloth.scratchAnimation = "scratch";
			sloth.goSleepAnimation = "gosleep";
			// The rect spans x from -35 to 165 and y from -100 to 100; holding Left takes Spidy
			// past x -35 and out of sight.
			sloth.awareOfSipdyBounds = new Rect(-35, -100, 200, 200);
		});
		// The rock starts 3 to the right of the head and flies left at 50 per second, so it
		// reaches the head within a few frames and wakes the sloth.
		GameObject rock = Obj("Rock", null, new Vector3(33, 5, 0), typeof(SphereCollider), typeof(Rigidbody));
		rock.tag = "EnemyHitter";
		rock.rigidbody.useGravity = false;
		rock.rigidbody.velocity = new Vector3(-50, 0, 0);
		Engine.Frames(80);
		Object.Destroy(rock);
		// Spidy is in sight: it would scratch on; out of it past the first loop, it ends the loop it is in.
		Assert.Equal("Scratching", State(sloth.fsm));
		Engine.Frames(15);
		Level.Hold("Left", 15);
		Assert.Equal("Scratching", State(sloth.fsm));
		// Dying makes the checkpoints restore the sloth, which the test expects to be sleeping
		// again with its snoring clip.
		Die(spidy);
		Assert.Equal("Sleeping", State(sloth.fsm));
		Assert.True(sloth.animation.IsPlaying("sleep"));
		Assert.Equal("Sound_NPC_SlothSleeping_Snoring", sloth.audio.clip.name);
	}

	// J38
	[Fact]
	public void AHangingSlothSwingsItsKillingArmWhenSpidyComesNear()
	{
		SpidyController spidy = Level.Play();
		HangingSloth sloth = null;
		Engine.Build(() =>
		{
			// The sloth is built at the origin, so every bone and box below takes its offset as a
			// local one before the whole rig is moved.
			GameObject go = Npc("HangingSloth", Vector3.zero, "Idle Attack", "Sound_NPC_Sloth_Sing Sound_NPC_Sloth_Complain");
			Transform arm = go.transform;
			// The chain is split on '/' so bone names keep their spaces; each bone is made a child
			// of the one before, ending at the upper arm.
			foreach (string bone in "SlothHanging/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm".Split('/'))
				arm = Obj(bone, arm, Vector3.zero).transform;
			// The killing boxes are built solid, not triggers; the test expects them to stay solid
			// while the sloth is idle.
			Box("TriggerKiller01", arm, new Vector3(0, -6, 0), new Vector3(2, 4, 4), false, typeof(DeathTrigger));
			Transform hand = Obj("Bip01 R Hand", Obj("Bip01 R Forearm", arm, Vector3.zero).transform, Vector3.zero).transform;
			Box("TriggerKiller02", hand, new Vector3(0, -10, 0), new Vector3(2, 4, 4), false, typeof(DeathTrigger));
			// After the move to (20, 12, 0) this 4x10x10 trigger sits at (14, 5, 0), spanning x 12
			// to 16 and y 0 to 10, in Spidy's way as he walks right.
			Box("ChangeState", go.transform, new Vector3(-6, -7, 0), new Vector3(4, 10, 10), true, typeof(NPCChangeState)).GetComponent<NPCChangeState>().idState = 1;
			sloth = go.AddComponent<HangingSloth>();
			// Setting the position last carries every child: the killers end at (20, 6, 0) and
			// (20, 2, 0).
			go.transform.position = new Vector3(20, 12, 0);
		});
		Engine.Frames(5);
		Assert.Equal("IdleState", State(sloth.stateMachine));
		Assert.Equal("Sound_NPC_Sloth_Sing", sloth.audio.clip.name);
		Assert.False(sloth.deathtrigger[0].collider.isTrigger || sloth.deathtrigger[1].collider.isTrigger);
		Engine.Hold("Right");
		Until(() => Stunned(spidy), 100);
		Engine.Hold();
		Assert.True(Stunned(spidy));
		Assert.Equal("AttackState", State(sloth.stateMachine));
		Assert.True(sloth.animation.IsPlaying("Attack"));
		Assert.Equal("Sound_NPC_Sloth_Complain", sloth.audio.clip.name);
		// While attacking, both killing boxes are expected to be triggers, which is how the arm
		// kills Spidy.
		Assert.True(sloth.deathtrigger[0].collider.isTrigger && sloth.deathtrigger[1].collider.isTrigger);
		Engine.Frames(60);
		// Sixty frames on, Spidy is expected back at (0, 3, 0) and the arm solid again.
		Assert.Equal(Vector3.up * 3, spidy.transform.position);
		Assert.Equal("IdleState", State(sloth.stateMachine));
		Assert.False(sloth.deathtrigger[0].collider.isTrigger || sloth.deathtrigger[1].collider.isTrigger);
	}

	// J39
	[Fact]
	public void ADragonflyJumpsWhenSpidyTouchesIt()
	{
		SpidyController spidy = Level.Play();
		Dragonfly fly = null;
		Engine.Build(() =>
		{
			// The dragonfly at (12, 4, 0) has a trigger box, so Spidy walking right passes into
			// it.
			GameObject go = Npc("Dragonfly", new Vector3(12, 4, 0), "Idle Jump", "Sound_NPC_DragonFly_Idle Sound_NPC_DragonFly_Jump", typeof(BoxCollider));
			go.collider.isTrigger = true;
			fly = go.AddComponent<Dragonfly>();
		});
		Engine.Frames(5);
		Assert.Equal("IdleState", State(fly.stateMachine));
		Engine.Hold("Right");
		Until(() => State(fly.stateMachine) != "IdleState", 100);
		Engine.Hold();
		Assert.Equal("JumpState", State(fly.stateMachine));
		Assert.True(fly.animation.IsPlaying("Jump"));
		Assert.Equal("Sound_NPC_DragonFly_Jump", fly.audio.clip.name);
		// After 55 frames it is expected to be idle again with its Idle clip playing.
		Engine.Frames(55);
		Assert.Equal("IdleState", State(fly.stateMachine));
		Assert.True(fly.animation.IsPlaying("Idle"));
	}

	// A flying bug hovering at `at`, hurting on contact.
	static T Bug<T>(string name, Vector3 at) where T : FlyingBugBase
	{
		// Each bug gets a sphere collider, a rigidbody and damage on contact before its own
		// component is added.
		GameObject go = Npc(name, at, "Idle", "Sound_NPC_FlyingBug_Idle Sound_NPC_FlyingBug_Walk", typeof(SphereCollider), typeof(Rigidbody), typeof(InflilctDamageOnContact));
		// Without gravity and with a drag of 1, the bug hovers where it is put until something
		// pushes it.
		go.rigidbody.useGravity = false;
		go.rigidbody.drag = 1f;
		T bug = go.AddComponent<T>();
		bug.speed = 30f;
		return bug;
	}

	// The zone (x 10 to 50, y 1 to 31) where the bugs attack, the second one after `delay` s.
	static FlyBugsAttackOnTrigger Zone(FlyingBugBase bug, FlyingBugBase delayed, float delay)
	{
		// A box of 40x30x20 centred at (30, 16, 0) gives the ranges x 10 to 50 and y 1 to 31.
		FlyBugsAttackOnTrigger zone = Box("BugsZone", null, new Vector3(30, 16, 0), new Vector3(40, 30, 20), true).AddComponent<FlyBugsAttackOnTrigger>();
		// The first entry has no DelayTime set, so it keeps its default; only the second gets the
		// delay.
		zone.ItemsToActivate = new[] { new FlyBugsAttackOnTrigger.TOACTIVATE { prop = bug }, new FlyBugsAttackOnTrigger.TOACTIVATE { prop = delayed, DelayTime = delay } };
		return zone;
	}

	// J40
	[Fact]
	public void FlyingBugsChaseAndHurtSpidyInsideTheirZone()
	{
		SpidyController spidy = Level.Play();
		HarmfulMosquito mosquito = null;
		WearyFly fly = null;
		Engine.Build(() =>
		{
			// Both bugs start inside the zone: (40, 20) and (45, 25).
			mosquito = Bug<HarmfulMosquito>("Mosquito", new Vector3(40, 20, 0));
			fly = Bug<WearyFly>("WearyFly", new Vector3(45, 25, 0));
			Zone(mosquito, fly, 1f);
		});
		Engine.Hold("Right");
		Until(() => State(mosquito.fsm) != "IdleState", 100);
		Engine.Hold();
		Assert.Equal("WalkState", State(mosquito.fsm));
		Assert.Equal("Sound_NPC_FlyingBug_Walk", mosquito.audio.clip.name);
		// With a delay of 1 s, the fly is expected still idle after 40 frames and walking 15
		// frames later.
		Engine.Frames(40);
		Assert.Equal("IdleState", State(fly.fsm));
		Engine.Frames(15);
		Assert.Equal("WalkState", State(fly.fsm));
		Until(() => Stunned(spidy), 200);
		Assert.True(Stunned(spidy));
		// Respawned out of the zone: they fly home.
		Until(() => !Stunned(spidy), 50);
		Engine.Frames(5);
		// A positive dot product means the force pushes each bug toward the point it started from.
		Assert.True(Vector3.Dot(mosquito.constantForce.force, new Vector3(40, 20, 0) - mosquito.transform.position) > 0f);
		Assert.True(Vector3.Dot(fly.constantForce.force, new Vector3(45, 25, 0) - fly.transform.position) > 0f);
		Engine.Frames(150);
		// After 150 frames the forces are expected to be zero, the bugs having reached home.
		Assert.Equal(Vector3.zero, mosquito.constantForce.force);
		Assert.Equal(Vector3.zero, fly.constantForce.force);
	}

	// J41
	[Fact]
	public void ASawRolyRestsThenRollsItsPathKillingSpidy()
	{
		SpidyController spidy = Level.Play();
		SawRoly roly = null;
		Engine.Build(() =>
		{
			// The roly's path runs from x -30 to x 30, across the place Spidy stands.
			GameObject go = Walker("SawRoly", "Tired TiredToRolling RollingI RollingD RollingToTired", "", new Vector3(-30, 3, 0), new Vector3(30, 3, 0));
			// The saw is a 4x4x4 killing trigger centred on the roly, so it moves with it.
			Box("Saw", go.transform, Vector3.zero, new Vector3(4, 4, 4), true, typeof(DeathTrigger));
			roly = go.AddComponent<SawRoly>();
			// Two rolling cycles are one run out to x 30 and one run back to x -30.
			roly.cyclesRolling = 2;
			roly.loopsResting = 1;
			roly.velocity = 15;
			roly.RollAudio = Scenes.Clip("Roll");
			roly.RestAudio = Scenes.Clip("Rest");
		});
		// The list records each new state only when it differs from the last one recorded,
		// starting from RestState.
		var states = new List<string> { "RestState" };
		float right = -30;
		int deaths = 0;
		for (int i = 0; i < 400; i++)
		{
			// Spidy's stun is read before each frame so that a death counts once, on the frame he
			// becomes stunned.
			bool stunned = Stunned(spidy);
			Engine.Frame();
			right = Mathf.Max(right, roly.transform.position.x);
			if (State(roly.stateMachine) != states[states.Count - 1])
				states.Add(State(roly.stateMachine));
			if (State(roly.stateMachine) == "RollState")
				Assert.Same(roly.RollAudio, roly.audio.clip);
			if (!stunned && Stunned(spidy))
				deaths++;
		}
		// One rest, one roll of two cycles and one more rest in 400 frames.
		Assert.Equal(new[] { "RestState", "RestToRollState", "RollState", "RollToRestState", "RestState" }, states);
		// The furthest x reached must be exactly the far node, 30, and the roly must end back on
		// -30.
		Assert.Equal(30f, right);
		Assert.Equal(-30f, roly.transform.position.x);
		Assert.Same(roly.RestAudio, roly.audio.clip);
		// Run over on the way there and on the way back.
		Assert.Equal(2, deaths);
	}

	// A walker must walk facing where it goes (its model faces its right); a jump takes it to its path's start.
	static void Track(Transform[] walkers, float[] last, int[] legs, int frame)
	{
		for (int w = 0; w < walkers.Length; w++)
		{
			// dx is the step since the last frame; last is updated at once so the next frame
			// measures from here.
			float dx = walkers[w].position.x - last[w];
			last[w] = walkers[w].position.x;
			// A step of more than 2 counts as a jump and must land on the path's first node;
			// slower steps at these speeds stay well under 2.
			if (Mathf.Abs(dx) > 2f)
				Assert.Equal(walkers[w].GetComponent<iTweenPath>().nodes[0].x, last[w]);
			else if (dx != 0f)
			{
				// The step and the walker's right axis must share a sign: moving left from 45
				// toward 20 gives a negative dx, so right.x must be negative too.
				Assert.True(dx * walkers[w].right.x > 0f, walkers[w].name + " walks facing its way at frame " + frame);
				// Bit 1 marks a step to the right and bit 2 a step to the left, so 3 means the
				// walker went both ways; a walker standing still sets neither.
				legs[w] |= dx > 0f ? 1 : 2;
			}
		}
	}

	// J42
	[Fact]
	public void PathWalkersPatrolFacingTheirWayAndTheSpitterSpitsAtSpidy()
	{
		SpidyController spidy = Level.Play();
		SpitterTermiteSoldier spitter = null;
		Transform[] walkers = null;
		Engine.Build(() =>
		{
			// The spitter walks from x 45 to x 20 and back.
			GameObject go = Walker("Spitter", "Idle Walking Shooting", "Sound_NPC_SpitterTermite_Attack", new Vector3(45, 3, 0), new Vector3(20, 3, 0));
			// The event at 0.3 s into the 1 s Shooting clip calls CallLaunchProjectile on the
			// spitter.
			go.animation["Shooting"].clip.AddEvent(new AnimationEvent { time = 0.3f, functionName = "CallLaunchProjectile" });
			Restorable(go);
			// The spit: a capsule growing ahead of it; its launcher's reach, ahead too.
			GameObject spit = Obj("KillZone", go.transform, new Vector3(15, 0, 0), typeof(CapsuleCollider), typeof(DeathTrigger), typeof(AnimatedCapsuleCollider));
			CapsuleCollider capsule = (CapsuleCollider)spit.collider;
			// Direction 0 lays the capsule along the spitter's x axis, so its height of 30 reaches
			// from its centre to 30 along its right.
			capsule.direction = 0;
			capsule.height = 30;
			capsule.isTrigger = true;
			spit.GetComponent<AnimatedCapsuleCollider>().m_timeLenght = 0.5f;
			// The launcher's 30x10x10 box, centred 15 along its right, covers the same reach as
			// the spit.
			LauncherProjectile launcher = Box("Launcher", go.transform, new Vector3(15, 0, 0), new Vector3(30, 10, 10), true, typeof(LauncherProjectile)).GetComponent<LauncherProjectile>();
			launcher.LaunchFSMachine = true;
			launcher.startPosition = launcher.transform;
			spitter = go.AddComponent<SpitterTermiteSoldier>();
			GameObject jaws = Walker("SuperJaws", "Idle Walk", "", new Vector3(50, 20, 0), new Vector3(35, 20, 0));
			GameObject bug = Walker("WalkingBug", "Idle", "", new Vector3(90, 20, 0), new Vector3(80, 20, 0));
			Restorable(jaws);
			Restorable(bug);
			// The chained assignment gives all three walkers a velocity of 5.
			spitter.velocity = jaws.AddComponent<SuperJawsTermiteSoldier>().velocity = bug.AddComponent<WalkingBug>().velocity = 5f;
			walkers = new[] { go.transform, jaws.transform, bug.transform };
		});
		// Each starting x is the first node of that walker's path, in the same order as walkers.
		float[] last = { 45, 50, 90 };
		int[] legs = new int[3];
		int deaths = 0;
		float spat = 0f;
		for (int i = 0; i < 400; i++)
		{
			bool stunned = Stunned(spidy);
			Engine.Frame();
			Track(walkers, last, legs, i);
			// The largest capsule height seen over the run; above 25 means a spit grew close to
			// its full reach.
			spat = Mathf.Max(spat, ((CapsuleCollider)spitter.transform.Find("KillZone").collider).height);
			if (!stunned && Stunned(spidy))
				deaths++;
		}
		// Each of the three walkers must have stepped both ways.
		Assert.Equal(new[] { 3, 3, 3 }, legs);
		Assert.True(spat > 25f);
		// Spat at again after the respawn.
		Assert.True(deaths >= 2);
	}

	// The termite queen: her model, her damage sensor above her and her damage receiver of 3 lives.
	static TermiteQueen Queen(bool freezed)
	{
		// The queen walks from x 40 to x 20; built at the origin, her children take local offsets.
		GameObject go = Walker("TermiteQueen", "OnAlert OnAlertShot OnAlertHitting OnAlertFall Run Death",
			"Sound_NPC_TermiteQueen_OnAlert Sound_NPC_TermiteQueen_OnHit Sound_NPC_TermiteQueen_OnDeath Sound_NPC_TermiteQueen_Walk", new Vector3(40, 3, 0), new Vector3(20, 3, 0));
		Restorable(go);
		Obj("TermiteQueenMargie", go.transform, Vector3.zero);
		Obj("Head", go.transform, Vector3.zero, typeof(LookAtPlayer));
		// The sensor box sits 4 above her centre, spanning y 2 to 6 above her, where a falling
		// rock meets it before it meets her.
		Box("DamageSensor", go.transform, new Vector3(0, 4, 0), new Vector3(6, 4, 6), true, typeof(TermiteQueenDamageSensor));
		go.AddComponent<TermiteQueenDamageReceiver>().life = 3;
		TermiteQueen queen = go.AddComponent<TermiteQueen>();
		queen.freezed = freezed;
		queen.velocity = 5f;
		return queen;
	}

	// A stalactite falling from the height y onto what stands at x, bursting there.
	static GameObject Stalactite(float x, float y = 20, float speed = 0)
	{
		// With no speed given, the rock starts at rest and falls under its rigidbody's gravity.
		GameObject rock = Obj("Stalactite", null, new Vector3(x, y, 0), typeof(SphereCollider), typeof(Rigidbody), typeof(ExplodeOnContact));
		rock.rigidbody.velocity = Vector3.down * speed;
		rock.tag = "EnemyHitter";
		rock.GetComponent<ExplodeOnContact>().explosion = Obj("FX_StalactiteExplosion", null, Vector3.zero);
		// The explosion object is kept inactive; the tests count its copies, which Unity names
		// with "(Clone)" appended.
		rock.GetComponent<ExplodeOnContact>().explosion.active = false;
		return rock;
	}

	/// <summary>
	/// Only direct children are counted, not deeper ones.
	/// </summary>
	static int Count(Transform parent, string name)
	{
		int n = 0;
		foreach (Transform child in parent)
			n += child.name == name ? 1 : 0;
		return n;
	}

	// J43
	[Fact]
	public void StalactitesHurtTheTermiteQueenUntilSheDiesAndRespawnRestoresHer()
	{
		SpidyController spidy = Level.Play();
		TermiteQueen queen = null;
		Engine.Build(() =>
		{
			// A frozen queen stands at her start instead of walking, so a rock dropped at x 40
			// lands on her.
			queen = Queen(true);
			queen.FX_OnStalactiteHit = Obj("FX_OnStalactiteHit", null, Vector3.zero);
			queen.FX_OnStalactiteHit.active = false;
		});
		TermiteQueenDamageReceiver receiver = queen.GetComponent<TermiteQueenDamageReceiver>();
		GameObject margie = queen.transform.Find("TermiteQueenMargie").gameObject;
		Assert.True(queen.animation.IsPlaying("OnAlert"));
		// Each hit removes one life; after the third she is dead, and the test expects IsDamaged
		// to be false then.
		for (int hit = 1; hit <= 3; hit++)
		{
			GameObject rock = Stalactite(40);
			Until(() => rock == null, 80);
			Assert.Equal(3 - hit, receiver.life);
			Assert.Equal(hit < 3, queen.IsDamaged());
			// Fifty frames between rocks let her get over each hit before the next.
			Engine.Frames(50);
		}
		Assert.Equal(2, Count(Globals.game.instancesTransform, "FX_StalactiteExplosion(Clone)"));
		Assert.Equal(1, Count(Globals.game.instancesTransform, "FX_OnStalactiteHit(Clone)"));
		Assert.False(receiver.IsAlive());
		// Dead, she is expected moved to z -10000 with her model switched off.
		Assert.Equal(-10000f, queen.transform.position.z);
		Assert.False(margie.activeSelf);
		Die(spidy);
		Assert.True(receiver.IsAlive());
		Assert.Equal(3, receiver.life);
		// After Spidy's respawn she is expected at her first node with all 3 lives back.
		Assert.Equal(new Vector3(40, 3, 0), queen.transform.position);
		Assert.True(margie.activeSelf);
		Assert.True(queen.animation.IsPlaying("OnAlert"));
		Stalactite(40);
		Engine.Frames(80);
		Assert.Equal(2, receiver.life);
	}

	// J44
	[Fact]
	public void AnExplosiveMushroomKillsSpidyAndAFallingFruitMakesADragonflyJump()
	{
		SpidyController spidy = Level.Play();
		ExplosiveMushroom mushroom = null;
		Dragonfly fly = null;
		Engine.Build(() =>
		{
			// It stands on the ground, which does not set it off.
			GameObject go = Box("ExplosiveMushroom", null, new Vector3(10, 2, 0), new Vector3(2, 4, 2), true, typeof(Animation), typeof(AudioSource));
			go.animation.clip = new AnimationClip { name = "Explode", length = 1f };
			go.animation.playAutomatically = false;
			go.audio.clip = Scenes.Clip("Explosion");
			mushroom = go.AddComponent<ExplosiveMushroom>();
			mushroom.ExplosionFX = Obj("FX_Explosion", null, Vector3.zero);
			mushroom.ExplosionFX.active = false;
			GameObject dragonfly = Npc("Dragonfly", new Vector3(40, 20, 0), "Idle Jump", "Sound_NPC_DragonFly_Jump");
			// The trigger sits at world (40, 10, 0), spanning y 8 to 12, below the dragonfly at
			// height 20.
			NPCChangeState change = Box("ChangeState", dragonfly.transform, new Vector3(40, 10, 0), new Vector3(4, 4, 4), true, typeof(NPCChangeState)).GetComponent<NPCChangeState>();
			change.idState = 1;
			// Spidy is switched off as an activator, so only the listed fruit can set the jump
			// off.
			change.Spidy = false;
			change.Activators = new[] { Obj("Prop_SmallFruit01", null, Vector3.zero) };
			change.Activators[0].active = false;
			fly = dragonfly.AddComponent<Dragonfly>();
		});
		Engine.Frames(5);
		Assert.False(mushroom.animation.isPlaying);
		// The fruit bears the name Unity gives a copy of the activator and falls from y 16 into
		// the trigger under gravity.
		Obj("Prop_SmallFruit01(Clone)", null, new Vector3(40, 16, 0), typeof(SphereCollider), typeof(Rigidbody));
		Until(() => State(fly.stateMachine) != "IdleState", 50);
		Assert.Equal("JumpState", State(fly.stateMachine));
		Engine.Hold("Right");
		Until(() => Stunned(spidy), 100);
		Engine.Hold();
		Assert.True(Stunned(spidy));
		// Spidy reaching the mushroom is expected to play its Explode clip and its sound.
		Assert.True(mushroom.animation.IsPlaying("Explode") && mushroom.audio.isPlaying);
		Assert.NotNull(mushroom.transform.Find("FX_Explosion(Clone)"));
		Engine.Frames(30);
		Assert.Equal(Vector3.up * 3, spidy.transform.position);
	}

	// Rules

	[Fact]
	public void ABugZoneKeepsItsDelayedBugsWhenSomethingElseLeavesAndHaltsThemWhenSpidyLeaves()
	{
		GameObject spidy = Bare();
		HarmfulMosquito mosquito = null;
		WearyFly fly = null;
		Engine.Build(() =>
		{
			mosquito = Bug<HarmfulMosquito>("Mosquito", new Vector3(40, 20, 0));
			fly = Bug<WearyFly>("WearyFly", new Vector3(45, 25, 0));
			// ReturnToOrigin is off, so halting the bugs must leave their forces at zero rather
			// than steering them home.
			Zone(mosquito, fly, 0.5f).ReturnToOrigin = false;
		});
		// Moving Spidy to (20, 3, 0) puts him inside the zone, x 10 to 50 and y 1 to 31.
		spidy.transform.position = new Vector3(20, 3, 0);
		Engine.Frames(2);
		Assert.Equal("WalkState", State(mosquito.fsm));
		// A rock flies up through the zone and out of it.
		Obj("Rock", null, new Vector3(20, 20, 0), typeof(SphereCollider), typeof(Rigidbody)).rigidbody.velocity = Vector3.up * 200;
		Engine.Frames(30);
		Assert.Equal("WalkState", State(fly.fsm));
		// At x -20 Spidy is left of x 10, outside the zone.
		spidy.transform.position = new Vector3(-20, 3, 0);
		Engine.Frames(2);
		Assert.Equal("IdleState", State(mosquito.fsm));
		Assert.Equal("IdleState", State(fly.fsm));
		Assert.Equal(Vector3.zero, fly.constantForce.force);
	}

	[Fact]
	public void ARestartingWalkerAndAStoppingOneWalkFacingTheirWayAfterARespawn()
	{
		Bare();
		SuperJawsTermiteSoldier jaws = null;
		SpitterTermiteSoldier spitter = null;
		Engine.Build(() =>
		{
			// The jaws walk right from x 10 to x 20 and start over from 10, a jump Track accepts.
			jaws = Walker("SuperJaws", "Idle Walk", "", new Vector3(10, 3, 0), new Vector3(20, 3, 0)).AddComponent<SuperJawsTermiteSoldier>();
			jaws.reStart = true;
			// The spitter walks left from x 40 to x 30 and stops there.
			spitter = Walker("Spitter", "Idle Walking Shooting", "", new Vector3(40, 3, 0), new Vector3(30, 3, 0)).AddComponent<SpitterTermiteSoldier>();
			spitter.stopAtTheEnd = true;
			jaws.velocity = spitter.velocity = 10f;
		});
		Transform[] walkers = { jaws.transform, spitter.transform };
		float[] last = { 10, 40 };
		int[] legs = new int[2];
		for (int i = 0; i < 40; i++)
		{
			Engine.Frame();
			Track(walkers, last, legs, i);
		}
		// The spitter rests at its end; the jaws started over once.
		Assert.Equal("IdleState", State(spitter.fsm));
		// At a speed of 10 it covers the 10 to its end well within 40 frames.
		Assert.InRange(spitter.transform.position.x, 30f, 31f);
		Assert.True(spitter.animation.IsPlaying("Idle"));
		// Respawns are called directly, as there is no checkpoint in this scene.
		jaws.OnRespawn();
		spitter.OnRespawn();
		for (int i = 40; i < 60; i++)
		{
			Engine.Frame();
			Track(walkers, last, legs, i);
		}
		// The jaws must have stepped only right and the spitter only left, with Track checking
		// they faced that way every frame.
		Assert.Equal(new[] { 1, 2 }, legs);
	}

	[Fact]
	public void AStoppedSpitterSpitsAgainAFrozenOneRespawnsWhereItStandsAndADelayedBugWaitsAgain()
	{
		GameObject spidy = Bare();
		SpitterTermiteSoldier spitter = null, frozen = null;
		WalkingBug bug = null;
		Engine.Build(() =>
		{
			spitter = Walker("Spitter", "Idle Walking Shooting", "", new Vector3(40, 3, 0), new Vector3(30, 3, 0)).AddComponent<SpitterTermiteSoldier>();
			spitter.stopAtTheEnd = true;
			spitter.velocity = 10f;
			// Its launcher's reach, 15 ahead of it once it rests at its end.
			LauncherProjectile launcher = Box("Launcher", spitter.transform, new Vector3(-15, 0, 0), new Vector3(10, 10, 10), true, typeof(LauncherProjectile)).GetComponent<LauncherProjectile>();
			launcher.LaunchFSMachine = true;
			launcher.startPosition = launcher.transform;
			// A cadence of 0.5 lets the launcher fire more than once while Spidy stays in its
			// reach.
			launcher.cadence = 0.5f;
			GameObject go = Walker("Frozen", "Idle Walking Shooting", "", new Vector3(40, 20, 0), new Vector3(30, 20, 0));
			// The frozen spitter is put at (70, 20, 0), away from its path, to show that a respawn
			// leaves it there.
			go.transform.position = new Vector3(70, 20, 0);
			frozen = go.AddComponent<SpitterTermiteSoldier>();
			frozen.freezed = true;
			bug = Walker("WalkingBug", "Idle", "", new Vector3(90, 3, 0), new Vector3(80, 3, 0)).AddComponent<WalkingBug>();
			bug.velocity = 5f;
			// The bug waits 0.5 s before setting off along its path.
			bug.delayTime = 0.5f;
		});
		Engine.Frames(40);
		Assert.Equal("IdleState", State(spitter.fsm));
		// By 40 frames the bug has begun walking left from x 90.
		Assert.True(bug.transform.position.x < 90f);

		// Spidy stays in its reach: it spits at him again and again.
		spidy.transform.position = new Vector3(15, 3, 0);
		int spits = 0;
		for (int i = 0; i < 150; i++)
		{
			// A spit counts when swShooting turns on during a frame.
			bool shooting = spitter.swShooting;
			Engine.Frame();
			spits += !shooting && spitter.swShooting ? 1 : 0;
		}
		Assert.True(spits >= 2);

		// A respawn leaves the frozen one where it stands; the bug waits its delay again.
		frozen.OnRespawn();
		bug.OnRespawn();
		Assert.Equal(new Vector3(70, 20, 0), frozen.transform.position);
		Engine.Frames(15);
		// Fifteen frames after the respawn the bug is expected still at its start, waiting its
		// delay again.
		Assert.Equal(90f, bug.transform.position.x);
		Engine.Frames(30);
		Assert.True(bug.transform.position.x < 90f);
	}

	[Fact]
	public void AWalkingTermiteQueenSlowsWhenHitIgnoresHitsWhileHurtAndFacesHerWayAfterRespawn()
	{
		Bare();
		TermiteQueen queen = null;
		Engine.Build(() => queen = Queen(false));
		TermiteQueenDamageReceiver receiver = queen.GetComponent<TermiteQueenDamageReceiver>();
		Transform[] walkers = { queen.transform };
		float[] last = { 40 };
		int[] legs = new int[1];
		Engine.Frame();
		Track(walkers, last, legs, 0);
		// Not frozen, the queen starts walking at once with her Run clip.
		Assert.Equal("WalkingState", State(queen.fsm));
		Assert.True(queen.animation.IsPlaying("Run"));
		Assert.False(queen.GetComponentInChildren<LookAtPlayer>().enabled);
		// A stalactite on the ignored layer falls through her sensor for nothing.
		Stalactite(queen.transform.position.x, 12, 60).layer = Layers.IgnoreCollisions;
		Engine.Frames(10);
		Assert.Equal(3, receiver.life);
		// One unit to her left, the way she walks, this rock meets her sensor.
		GameObject rock = Stalactite(queen.transform.position.x - 1, 12, 60);
		Until(() => rock == null, 20);
		Assert.Equal(2, receiver.life);
		// Hurt, her speed drops from 5 to 5 / 1.5, about 3.333, checked to three decimals.
		Assert.Equal(5f / 1.5f, queen.velocity, 3);
		Assert.True(queen.animation.IsPlaying("Death"));
		// Hurt, she feels no other hit until her clip is over, then walks on at her speed.
		rock = Stalactite(queen.transform.position.x - 1, 12, 60);
		Engine.Frames(10);
		Assert.NotNull(rock);
		Assert.Equal(2, receiver.life);
		Engine.Frames(40);
		Assert.Equal(5f, queen.velocity);
		Assert.True(queen.animation.IsPlaying("Run"));
		queen.OnRespawn();
		// Her start is x 40, so the next step is measured from there.
		last[0] = 40;
		for (int i = 0; i < 40; i++)
		{
			Engine.Frame();
			Track(walkers, last, legs, i);
		}
		// The respawn is expected to have restored her 3 lives.
		Assert.Equal(3, receiver.life);
	}

	[Fact]
	public void ASawRolyOfOneCycleRestsAtTheFarEndAndRollsBackFromThere()
	{
		Bare();
		SawRoly roly = null;
		Engine.Build(() =>
		{
			// The path has three nodes, x 0, 10 and 20, so one cycle runs from 0 to 20.
			roly = Walker("SawRoly", "Tired TiredToRolling RollingI RollingD RollingToTired", "", new Vector3(0, 3, 0), new Vector3(10, 3, 0), new Vector3(20, 3, 0)).AddComponent<SawRoly>();
			roly.cyclesRolling = 1;
			roly.loopsResting = 1;
			roly.velocity = 20;
		});
		Until(() => State(roly.stateMachine) == "RollToRestState", 200);
		// With one cycle, she is expected to rest at the far end, x 20, and not back at her start.
		Assert.Equal(20f, roly.transform.position.x);
		Assert.True(roly.animation.IsPlaying("RollingToTired"));
		Until(() => State(roly.stateMachine) == "RollState", 200);
		Assert.True(roly.animation.IsPlaying("RollingI"));
		Until(() => State(roly.stateMachine) != "RollState", 200);
		// She is expected to roll back to within 1 of her start, x 0, and rest there.
		Assert.InRange(roly.transform.position.x, 0f, 1f);
		Assert.Equal("RollToRestState", State(roly.stateMachine));
	}
}
