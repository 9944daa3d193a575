using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// NPCs in a level with Spidy, part 1: the bat, the big alien fish, the path fish, the carnivorous plants and the
// launching NPCs with their projectiles. Each NPC is built as a level scene holds it, after the level is loaded.
public class NpcPart1Tests
{
	/// <summary>
	/// With a null parent, the local position is the world position.
	/// </summary>
	static GameObject Obj(string name, Transform parent, Vector3 local, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		go.transform.parent = parent;
		go.transform.localPosition = local;
		return go;
	}

	static T Collider<T>(GameObject go, bool trigger) where T : Collider
	{
		T col = go.AddComponent<T>();
		col.isTrigger = trigger;
		return col;
	}

	// Placeholder clips named as the code plays them.
	static Animation Clips(GameObject go, float length, WrapMode mode, params string[] names)
	{
		// Several calls on one object add to the same Animation.
		Animation anim = go.animation ?? go.AddComponent<Animation>();
		foreach (string name in names)
			anim.AddClip(new AnimationClip { name = name, length = length, wrapMode = mode }, name);
		return anim;
	}

	// An animation event: the clip calls `function` on its object at `time`.
	static void Event(Animation anim, string clip, string function, float time)
	{
		anim.GetClip(clip).AddEvent(new AnimationEvent { functionName = function, time = time });
	}

	static void Sounds(GameObject go, params string[] names)
	{
		go.AddComponent<SoundCatalog>().audioClips = Array.ConvertAll(names, n => new AudioClip(n, 1f));
	}

	// A launcher trigger of `radius` under the NPC, which it tells to attack; the NPC fires at Spidy the launcher's prefab
	// of a projectile that kills on contact.
	static LauncherProjectile Launcher(Transform npc, string name, float radius)
	{
		GameObject go = Obj(name, npc, Vector3.zero);
		Collider<SphereCollider>(go, true).radius = radius;
		LauncherProjectile launcher = go.AddComponent<LauncherProjectile>();
		launcher.LaunchFSMachine = true;
		launcher.startPosition = go.transform;
		launcher.velocity = 40;
		launcher.generationRadious = 3f;
		// The shot destroys itself on the hit, so none is left once Spidy is stunned. Without
		// gravity it flies straight.
		GameObject shot = new GameObject("Projectile", typeof(SphereCollider), typeof(Rigidbody), typeof(InflilctDamageOnContact));
		shot.rigidbody.useGravity = false;
		shot.GetComponent<InflilctDamageOnContact>().destroySelf = true;
		shot.AddComponent<Projectile>().lifeTime = 5;
		// The template is kept by Engine.Asset; the tests expect Projectiles() to find none before
		// a shot.
		Engine.Asset(shot);
		launcher.projectilePrefab = shot;
		return launcher;
	}

	/// <summary>
	/// Every live projectile: the fired copies of a launcher's prefab.
	/// </summary>
	static GameObject[] Projectiles()
	{
		return Array.ConvertAll((Projectile[])GameObject.FindObjectsOfType(typeof(Projectile)), p => p.gameObject);
	}

	// Spidy walks by the stick until he passes x, then stops.
	static void WalkTo(SpidyController spidy, float x)
	{
		bool right = x > spidy.transform.position.x;
		Engine.Hold(right ? "Right" : "Left");
		// Spidy stops once he crosses x in the direction he started, or after 500 frames. An x
		// equal to his position walks him left.
		for (int i = 0; i < 500 && (spidy.transform.position.x < x) == right; i++)
			Engine.Frame();
		Engine.Hold();
		// Five frames let him come to rest before the checks.
		Engine.Frames(5);
	}

	// The states a machine goes through over some frames.
	static List<string> States(Func<Type> current, int frames)
	{
		var states = new List<string> { current().Name };
		for (int i = 0; i < frames; i++)
		{
			Engine.Frame();
			// Only a change from the last entry is added. A state held many frames is listed once,
			// and one entered and left within a frame is missed.
			if (current().Name != states[states.Count - 1])
				states.Add(current().Name);
		}
		return states;
	}

	// A big alien fish at `at` and its zone (x 30 to 90, y 0 to 40), both restored when Spidy respawns: the fish with its
	// launcher, shooting every half second, and a child trigger that changes it to `idState`.
	static BigAlienFish BigFish(Vector3 at, float launcherRadius, float changeRadius, BigAlienFish.State idState)
	{
		BigAlienFish fish = null;
		Engine.Build(() =>
		{
			GameObject go = Obj("BigAlienFish", null, at, typeof(Rigidbody), typeof(RestorableTransform), typeof(ObjectClass));
			Collider<SphereCollider>(go, false).radius = 2f;
			go.rigidbody.useGravity = false;
			go.rigidbody.drag = 2f;
			go.GetComponent<RestorableTransform>().restoreTransform = true;
			go.GetComponent<ObjectClass>().classType = ObjectClassType.NPC;
			Sounds(go, "Sound_NPC_BigAlienFish_Idle", "Sound_NPC_BigAlienFish_Walk", "Sound_NPC_BigAlienFish_Shoot", "Sound_NPC_BigAlienFish_AlternateShoot");
			Clips(go, 1f, WrapMode.Loop, "Idle");
			Clips(go, 1f, WrapMode.Once, "BigAlienFish_Attack", "BigAlienFish_Turn", "Attack_Alternative");
			Launcher(go.transform, "Launcher", launcherRadius).cadence = 0.5f;
			GameObject change = Obj("ChangeState", go.transform, Vector3.zero);
			Collider<SphereCollider>(change, true).radius = changeRadius;
			change.AddComponent<NPCChangeState>().idState = (int)idState;
			fish = go.AddComponent<BigAlienFish>();
			fish.speed = 40f;

			// The zone is centred at (60, 20) and is 60 by 40, so x 30 to 90 and y 0 to 40.
			GameObject zone = Obj("FishZone", null, new Vector3(60, 20, 0), typeof(RestorableTransform), typeof(ObjectClass));
			Collider<BoxCollider>(zone, true).size = new Vector3(60, 40, 10);
			zone.GetComponent<RestorableTransform>().restoreTransform = true;
			zone.GetComponent<ObjectClass>().classType = ObjectClassType.Trigger;
			zone.AddComponent<BigAlienFishShootOnTrigger>().ItemsToActivate[0].prop = fish;
		});
		return fish;
	}

	// A carnivorous plant, as a level holds it: a kinematic body with the head's collider on top,
	// the solid mouth at its left with its centre, and the animated model whose "SpitOut" clip ends in its event.
	static CarnivorePlant Plant(Vector3 at)
	{
		CarnivorePlant plant = null;
		Engine.Build(() =>
		{
			GameObject go = Obj("CarnivorePlant", null, at, typeof(Rigidbody));
			go.rigidbody.isKinematic = true;
			BoxCollider head = Collider<BoxCollider>(go, false);
			// The head spans 7.5 to 10.5 high, above the mouth, so a fruit dropped from 13 lands
			// on it.
			head.center = new Vector3(0, 9, 0);
			head.size = new Vector3(3, 3, 3);
			// The mouth faces Spidy's side and is solid, so he walks into it rather than through
			// it.
			GameObject mouth = Obj("Mouth", go.transform, new Vector3(-2.5f, 4, 0));
			Collider<BoxCollider>(mouth, false).size = new Vector3(2, 3, 2);
			GameObject model = Obj("Model", go.transform, Vector3.zero, typeof(CarnivorePlantSpitOut));
			Clips(model, 1f, WrapMode.Loop, "Idle", "AlarmI");
			Clips(model, 1f, WrapMode.Once, "Trans01", "Trans03", "Attack00", "Attack01", "Attack02", "Attack03", "Attack04", "SpitOut");
			Event(model.animation, "SpitOut", "SpitOut", 0.9f);
			Sounds(go, "Sound_NPC_CarnivorousPlant_Idle", "Sound_NPC_CarnivorousPlant_IdleToAlert", "Sound_NPC_CarnivorousPlant_Alert",
				"Sound_NPC_CarnivorousPlant_AlertToIdle", "Sound_NPC_CarnivorousPlant_Attack", "Sound_NPC_CarnivorousPlant_SpitOut",
				"Sound_NPC_CarnivorousPlant_AnyToHiding", "Sound_NPC_CarnivorousPlant_Hiding");
			plant = go.AddComponent<CarnivorePlant>();
			plant.attackRange = 8f;
			plant.alertRange = 20f;
			plant.hidingTime = 1f;
			plant.trowingSpeed = 30f;
			plant.mouth = mouth.transform;
			plant.mouthCenter = Obj("MouthCenter", mouth.transform, Vector3.zero).transform;
		});
		return plant;
	}

	// A launching NPC on the ground at x: its idle and attack clips (the attack calls CallLaunchProjectile halfway),
	// its sounds, and its launcher trigger that tells it to attack.
	static NPCBase LaunchingNpc(Type type, float x, Quaternion facing, string[] clips, params string[] sounds)
	{
		NPCBase npc = null;
		Engine.Build(() =>
		{
			GameObject go = Obj(type.Name, null, new Vector3(x, 0, 0));
			go.transform.rotation = facing;
			Clips(go, 1f, WrapMode.Loop, clips[0]);
			Clips(go, 1f, WrapMode.Once, clips[1]);
			// A hedgehog's prefab holds its left attack whichever way it faces; its idle state times itself by that clip.
			if (type == typeof(Hedgehog))
				Clips(go, 1f, WrapMode.Once, "AttackI");
			Event(go.animation, clips[1], "CallLaunchProjectile", 0.5f);
			Sounds(go, sounds);
			Launcher(go.transform, "Launcher", 10f).transform.localPosition = new Vector3(0, 2, 0);
			npc = (NPCBase)go.AddComponent(type);
		});
		return npc;
	}

	/// <summary>
	/// The machine is on each NPC type, not on NPCBase, so each is cast.
	/// </summary>
	static Func<Type> LauncherState(NPCBase npc)
	{
		if (npc is Hedgehog)
			return () => ((Hedgehog)npc).fsm.GetCurrentStateType();
		if (npc is CarnivorousPlantCaves)
			return () => ((CarnivorousPlantCaves)npc).fsm.GetCurrentStateType();
		return () => ((NPC_Idle_Launch)npc).fsm.GetCurrentStateType();
	}

	static string SpidyState(SpidyController spidy)
	{
		return spidy.stateMachine.GetCurrentStateType().Name;
	}

	[Fact]
	public void TheBatWakesForSpidyGrabsAndKillsHimThenOnlyEatsFruit()
	{
		SpidyController spidy = Level.Play();
		Bat bat = null;
		Engine.Build(() =>
		{
			GameObject go = Obj("Bat", null, new Vector3(40, 5, 0));
			Collider<SphereCollider>(go, true).radius = 2f;
			Obj("FruitNode", Obj("NPC_Bat", go.transform, Vector3.zero).transform, new Vector3(0, -1, 0));
			Sounds(go, "Sound_NPC_Batjocker_Sleep", "Sound_NPC_Batjocker_SleepToWakeUp", "Sound_NPC_Batjocker_WakeUp", "Sound_NPC_Batjocker_WakeUpToSleep",
				"Sound_NPC_Batjocker_PickUpFruit", "Sound_NPC_Batjoker_EatFruit", "Sound_NPC_Batjocker_EatFruitToSleep");
			Clips(go, 1f, WrapMode.Loop, "BatSleeping", "BatWakeUp", "BatEating");
			Clips(go, 1f, WrapMode.Once, "BatSleepingToWakeUp", "BatWakeUpToSleeping", "Attack", "BatPickUp", "BatGoSleep");
			bat = go.AddComponent<Bat>();
			// The alert range is 15 around the bat at (40, 5): x 27 is inside it, x 20 outside.
			bat.alertRange = 15f;
			bat.timeEating = 1f;
		});
		Func<Type> state = () => bat.stateMachine.GetCurrentStateType();
		Engine.Frames(5);
		Assert.Equal("SleepState", state().Name);
		Assert.True(bat.animation.IsPlaying("BatSleeping"));
		Assert.Equal("Sound_NPC_Batjocker_Sleep", bat.audio.clip.name);

		// Near, it wakes; away, it sleeps again.
		WalkTo(spidy, 27f);
		Assert.Equal(new[] { "SleepToWakeUpState", "WakeUpState" }, States(state, 60));
		WalkTo(spidy, 20f);
		Assert.Equal(new[] { "WakeUpToSleepState", "SleepState" }, States(state, 60));

		// Awake, it grabs Spidy who walks into it, and kills him at the end of its attack.
		WalkTo(spidy, 27f);
		Engine.Frames(60);
		Engine.Hold("Right");
		for (int i = 0; i < 100 && state().Name != "PickUpFruitState"; i++)
			Engine.Frame();
		Engine.Hold();
		Assert.False(spidy.canControl);
		Engine.Frames(20);
		// While held, Spidy hangs on the bat's fruit node with a kinematic body.
		Assert.Equal(bat.transform.Find("NPC_Bat/FruitNode"), spidy.transform.parent);
		Assert.True(spidy.rigidbody.isKinematic);
		Assert.Equal(new[] { "PickUpFruitState", "SleepState" }, States(state, 40));
		Engine.Frame();
		Assert.Equal("Stunned_BhvSpidy", SpidyState(spidy));
		Assert.True(spidy.animation.IsPlaying("Death_ImpactUp"));
		Assert.Null(spidy.transform.parent);
		Assert.True(bat.spidyKilled);

		// Respawned, Spidy no longer wakes it.
		Engine.Frames(60);
		Assert.True(spidy.transform.position.x < 5f);
		WalkTo(spidy, 30f);
		Engine.Frames(30);
		Assert.Equal("SleepState", state().Name);

		// A fruit falling into it is eaten, and it sleeps again.
		GameObject fruit = new GameObject("Prop_SmallFruit01", typeof(SphereCollider), typeof(Rigidbody));
		fruit.transform.position = new Vector3(40, 9, 0);
		Assert.Equal(new[] { "SleepState", "PickUpFruitState", "EatFruitState", "EatFruitToSleepState", "SleepState" }, States(state, 250));
		// Unity's == reports a destroyed object as null, so the fruit was eaten.
		Assert.True(fruit == null);
	}

	[Fact]
	public void TheBigFishPursuesAndShootsSpidyInItsZoneUntilHeLeavesOrRespawns()
	{
		SpidyController spidy = Level.Play();
		// Spidy within 14 switches the fish to AlternateShoot, and within 8 its launcher fires.
		BigAlienFish fish = BigFish(new Vector3(75, 20, 0), 8f, 14f, BigAlienFish.State.AlternateShoot);
		Func<Type> state = () => fish.fsm.GetCurrentStateType();
		Engine.Frames(5);
		Assert.Equal("IdleState", state().Name);

		// In the zone, Spidy is pursued; out of it, the fish stops at the zone's edge.
		WalkTo(spidy, 33f);
		// At x 33 Spidy is inside the zone, so the fish pursues him and its force points left
		// toward him.
		Assert.Equal("ShootState", state().Name);
		Assert.True(fish.constantForce.force.x < 0f);
		WalkTo(spidy, 5f);
		Engine.Frames(100);
		Vector3 held = fish.transform.position;
		Engine.Frames(20);
		Assert.True(Vector3.Distance(held, fish.transform.position) < 0.5f);
		// It holds at the zone's left edge, x 30, give or take its radius of 2.
		Assert.InRange(held.x, 26f, 32f);
		Assert.Equal("ShootState", state().Name);
		// Outside its launcher's reach, the fish fires nothing.
		Assert.Empty(Projectiles());

		// Near, it attacks the other way, then shoots him.
		Engine.Hold("Right");
		for (int i = 0; i < 200 && state().Name == "ShootState"; i++)
			Engine.Frame();
		Engine.Hold();
		Assert.Equal("AlternateShootState", state().Name);
		Assert.Equal("Sound_NPC_BigAlienFish_AlternateShoot", fish.audio.clip.name);
		Assert.Equal(new[] { "AlternateShootState", "ShootState" }, States(state, 60).GetRange(0, 2));
		Engine.Hold("Right");
		for (int i = 0; i < 100 && Projectiles().Length == 0; i++)
			Engine.Frame();
		Engine.Hold();
		Assert.NotEmpty(Projectiles());
		Assert.Equal("Sound_NPC_BigAlienFish_Shoot", fish.audio.clip.name);
		for (int i = 0; i < 100 && SpidyState(spidy) != "Stunned_BhvSpidy"; i++)
			Engine.Frame();
		Assert.Equal("Stunned_BhvSpidy", SpidyState(spidy));

		// His respawn puts the fish back, idle.
		Engine.Frames(60);
		Assert.True(spidy.transform.position.x < 5f);
		Assert.Equal("IdleState", state().Name);
		// The fish is restored to where it was built. With Spidy out of the zone, it has not moved
		// 50 frames later.
		Assert.Equal(new Vector3(75, 20, 0), fish.transform.position);
		Engine.Frames(50);
		Assert.Equal(new Vector3(75, 20, 0), fish.transform.position);
	}

	[Fact]
	public void ThePathFishSwimsItsPathBackAndForthAndShootsSpidyBelow()
	{
		SpidyController spidy = Level.Play();
		BigAlienFish_Path fish = null;
		Engine.Build(() =>
		{
			GameObject go = Obj("BigAlienFish_Path", null, Vector3.zero, typeof(ITweenUtility));
			// Three nodes: right along y 20, then up at x 80. Going back over the same path it
			// heads down, then left, then right again.
			go.AddComponent<iTweenPath>().nodes = new List<Vector3> { new Vector3(20, 20, 0), new Vector3(80, 20, 0), new Vector3(80, 30, 0) };
			Sounds(go, "Sound_NPC_BigAlienFish_Shoot");
			Launcher(go.transform, "AlienFish_Trigger_Shoot", 15f).cadence = 1f;
			fish = go.AddComponent<BigAlienFish_Path>();
			fish.velocity = 10f;
		});
		// It starts at the first node.
		Assert.Equal(new Vector3(20, 20, 0), fish.transform.position);
		Assert.False(fish.GetComponent<ITweenUtility>().enabled);

		// Along the path and back, facing the way it swims.
		var heading = new List<Vector3>();
		for (int i = 0; i < 400; i++)
		{
			Engine.Frame();
			Vector3 right = fish.transform.right;
			right = new Vector3(Mathf.Round(right.x), Mathf.Round(right.y), 0);
			if (heading.Count == 0 || heading[heading.Count - 1] != right)
				heading.Add(right);
		}
		Assert.Equal(new[] { Vector3.right, Vector3.up, Vector3.down, Vector3.left, Vector3.right }, heading);
		Assert.Empty(Projectiles());

		// Spidy below it is shot.
		Engine.Hold("Right");
		for (int i = 0; i < 300 && Projectiles().Length == 0; i++)
			Engine.Frame();
		Engine.Hold();
		Assert.Equal("Sound_NPC_BigAlienFish_Shoot", fish.audio.clip.name);
		for (int i = 0; i < 100 && SpidyState(spidy) != "Stunned_BhvSpidy"; i++)
			Engine.Frame();
		Assert.Equal("Stunned_BhvSpidy", SpidyState(spidy));
	}

	[Fact]
	public void TheCarnivorousPlantAttacksSwallowsAndSpitsSpidyHidesFromAFruitAndTurnsToHim()
	{
		SpidyController spidy = Level.Play();
		// Alert range is 20 and attack range 8, from x 30. Spidy at 14 is 16 away (alert), at 23
		// is 7 away (attack), and at 5 is 25 away (idle).
		CarnivorePlant plant = Plant(new Vector3(30, 0, 0));
		Func<Type> state = () => plant.stateMachine.GetCurrentStateType();
		Animation anim = plant.animationCatalog;
		Engine.Frames(5);
		Assert.Equal("Idle", state().Name);
		Assert.True(anim.IsPlaying("Idle"));

		// Alert when Spidy comes near, idle when he goes away.
		WalkTo(spidy, 14f);
		Assert.Equal(new[] { "IdleToAlert", "Alert" }, States(state, 60));
		Assert.True(anim.IsPlaying("AlarmI"));
		WalkTo(spidy, 5f);
		Assert.Equal(new[] { "AlertToIdle", "Idle" }, States(state, 60));

		// Closer, it attacks; walking into its mouth, he is swallowed, then spat out when the clip ends.
		WalkTo(spidy, 14f);
		Engine.Frames(60);
		WalkTo(spidy, 23f);
		Assert.Equal("Attack", state().Name);
		Engine.Frame();
		Assert.True(anim.IsPlaying("Attack02"));
		Engine.Hold("Right");
		for (int i = 0; i < 100 && state().Name == "Attack"; i++)
			Engine.Frame();
		Engine.Hold();
		Assert.Equal("ChewingAndSpitting", state().Name);
		Assert.True(anim.IsPlaying("SpitOut"));
		Assert.False(spidy.canControl);
		Assert.Equal(plant.mouthCenter, spidy.transform.parent);
		for (int i = 0; i < 100 && state().Name == "ChewingAndSpitting"; i++)
		{
			Engine.Frame();
			if (state().Name == "ChewingAndSpitting")
				Assert.Equal(plant.mouthCenter.position, spidy.transform.position);
		}
		Assert.Equal("Attack", state().Name);
		Assert.Null(spidy.transform.parent);
		Assert.True(spidy.canControl);
		Assert.False(spidy.collider.isTrigger);
		Assert.True(spidy.rigidbody.useGravity);
		// Spidy is spat out to the left at the throwing speed of 30, with his physics given back.
		Assert.True(spidy.rigidbody.velocity.x < -20f);
		Engine.Frames(60);
		Assert.True(spidy.transform.position.x < 20f);
		Assert.Equal("Alert", state().Name);

		// A fruit falling fast on its head makes it hide for a while.
		GameObject fruit = new GameObject("Fruit", typeof(SphereCollider), typeof(Rigidbody), typeof(Fruit));
		fruit.tag = "EnemyHitter";
		fruit.transform.position = new Vector3(30, 13, 0);
		fruit.rigidbody.velocity = new Vector3(0, -30, 0);
		Assert.Equal(new[] { "Alert", "AnyToHiding", "Hiding", "Idle", "IdleToAlert" }, States(state, 120));

		// It turns to face Spidy on its other side.
		spidy.transform.position = new Vector3(45, 3, 0);
		Engine.Frames(150);
		Assert.True(Vector3.Distance(plant.transform.rotation * Vector3.left, Vector3.right) < 0.01f);
	}

	[Theory]
	[InlineData(typeof(Hedgehog), "IdleD", "AttackD", "Sound_NPC_Hedgehog_Iddle", "Sound_NPC_Hedgehog_Launch")]
	[InlineData(typeof(CarnivorousPlantCaves), "Idle", "Attack", "Sound_NPC_CarnivorousPlantCaves_Idle", "Sound_NPC_CarnivorousPlantCaves_Attack")]
	[InlineData(typeof(NPC_Idle_Launch), "Idle", "Attack", "Sound_NPC_IdleLaunch_idle", "Sound_NPC_Generic_Spit")]
	public void ALaunchingNpcWaitsThenAttacksSpidyInItsTriggerWithAProjectileThatKillsHim(Type type, string idle, string attack, string idleSound, string shotSound)
	{
		SpidyController spidy = Level.Play();
		NPCBase npc = LaunchingNpc(type, 30f, Quaternion.identity, new[] { idle, attack }, idleSound, shotSound);
		Func<Type> state = LauncherState(npc);
		// At x 15 Spidy is outside the launcher's radius of 10 around (30, 2).
		WalkTo(spidy, 15f);
		Engine.Frames(30);
		Assert.Equal("IdleState", state().Name);
		Assert.True(npc.animation.IsPlaying(idle));
		Assert.Equal(idleSound, npc.audio.clip.name);
		Assert.Empty(Projectiles());

		Engine.Hold("Right");
		for (int i = 0; i < 100 && state().Name == "IdleState"; i++)
			Engine.Frame();
		Engine.Hold();
		Assert.Equal("LaunchState", state().Name);
		Assert.True(npc.animation.IsPlaying(attack));
		for (int i = 0; i < 50 && Projectiles().Length == 0; i++)
			Engine.Frame();
		Assert.NotEmpty(Projectiles());
		Assert.Equal(shotSound, npc.audio.clip.name);
		for (int i = 0; i < 50 && SpidyState(spidy) != "Stunned_BhvSpidy"; i++)
			Engine.Frame();
		Assert.Equal("Stunned_BhvSpidy", SpidyState(spidy));
		// The projectile destroyed itself on hitting him.
		Assert.Empty(Projectiles());
		Engine.Frames(30);
		Assert.Equal("IdleState", state().Name);
	}

	// Rules: the plant's ranges from Spidy (inclusive) and its attack clip by his angle, low to high, on either side.
	[Theory]
	[InlineData(10f, 0f, "Attack", "Attack00")]
	[InlineData(10.5f, 0f, "IdleToAlert", null)]
	[InlineData(20f, 0f, "IdleToAlert", null)]
	[InlineData(20.5f, 0f, "Idle", null)]
	[InlineData(6f, 6f, "Attack", "Attack02")]
	[InlineData(-6f, 6f, "Attack", "Attack03")]
	[InlineData(-2f, 8f, "Attack", "Attack04")]
	public void ThePlantAlertsAndAttacksByDistanceWithTheClipOfSpidysAngle(float ahead, float below, string next, string clip)
	{
		SpidyController spidy = Level.Play();
		// The plant is placed `ahead` of Spidy and `below` him. (6, 6) puts it about 8.5 away,
		// within the attack range of 10.
		CarnivorePlant plant = Plant(spidy.transform.position + new Vector3(ahead, -below, 0));
		// This is set before the first frame runs and replaces Plant's 8.
		plant.attackRange = 10f;
		Engine.Frames(2);
		Assert.Equal(next, plant.stateMachine.GetCurrentStateType().Name);
		if (clip != null)
			Assert.True(plant.animationCatalog.IsPlaying(clip));
	}

	// Rule: a launcher that Spidy enters again restarts the attack of an NPC that is ready for it; the spitter is not
	// while it attacks.
	[Theory]
	[InlineData(typeof(NPC_Idle_Launch), false)]
	[InlineData(typeof(CarnivorousPlantCaves), true)]
	public void ALauncherEnteredAgainRestartsTheAttackOnlyOfAReadyNpc(Type type, bool restarts)
	{
		SpidyController spidy = Level.Play();
		NPCBase npc = LaunchingNpc(type, 30f, Quaternion.identity, new[] { "Idle", "Attack" });
		Func<Type> state = LauncherState(npc);
		// (22, 3) is about 8.1 from the launcher at (30, 2), inside its radius of 10. The origin
		// is 30 away, outside it.
		Vector3 inside = new Vector3(22, 3, 0);
		spidy.transform.position = inside;
		Engine.Frames(20);
		Assert.Equal("LaunchState", state().Name);
		spidy.transform.position = Vector3.zero;
		Engine.Frame();
		spidy.transform.position = inside;
		// After 36 frames a restarted attack is still running, while one not restarted is back in
		// IdleState.
		Engine.Frames(36);
		Assert.Equal(restarts ? "LaunchState" : "IdleState", state().Name);
	}

	[Fact]
	public void AHedgehogFacingLeftPlaysItsLeftClips()
	{
		SpidyController spidy = Level.Play();
		// Euler(0, 180, 0) faces it left, where its "I" clips play.
		NPCBase hedgehog = LaunchingNpc(typeof(Hedgehog), 30f, Quaternion.Euler(0, 180, 0), new[] { "IdleI", "AttackI" });
		Engine.Frames(2);
		Assert.True(hedgehog.animation.IsPlaying("IdleI"));
		spidy.transform.position = new Vector3(22, 3, 0);
		Engine.Frames(2);
		Assert.True(hedgehog.animation.IsPlaying("AttackI"));
	}

	// A big fish whose trigger tells it to shoot before it has a target holds still until Spidy enters its zone; then
	// it pursues him, and turns to him when he passes it.
	[Fact]
	public void ABigFishToldToShootBeforeItHasATargetWaitsForSpidyInItsZone()
	{
		SpidyController spidy = Level.Play();
		// Launcher radius 1 keeps the fish from firing. The change trigger of 30 reaches Spidy at
		// x 15 and tells it to shoot, but he is still left of the zone's edge at x 30.
		BigAlienFish fish = BigFish(new Vector3(40, 20, 0), 1f, 30f, BigAlienFish.State.Shoot);
		WalkTo(spidy, 15f);
		Assert.Equal("ShootState", fish.fsm.GetCurrentStateType().Name);
		Engine.Frames(20);
		Assert.Equal(new Vector3(40, 20, 0), fish.transform.position);

		WalkTo(spidy, 33f);
		Assert.True(fish.constantForce.force.x < 0f);
		Engine.Hold("Right");
		// Passing 5 beyond the fish makes it turn.
		for (int i = 0; i < 200 && spidy.transform.position.x < fish.transform.position.x + 5f; i++)
			Engine.Frame();
		Engine.Hold();
		Assert.True(fish.animation.IsPlaying("BigAlienFish_Turn"));
		Engine.Frames(30);
		Assert.True(Vector3.Distance(fish.transform.rotation * Vector3.left, Vector3.right) < 0.01f);
	}
}
