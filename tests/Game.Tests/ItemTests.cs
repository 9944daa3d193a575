/*
 * Checks level objects against a running forest level: Play starts it with Spidy at the
 * checkpoint, each test builds its objects through Engine.Build so their fields are set before
 * Awake as in a scene, then moves Spidy with Level.Hold or Level.Press, or steps Engine frames,
 * and reads what changed. Inactive objects registered with Engine.Asset serve as prefabs that
 * scripts copy, and their copies are found by name with the (Clone) suffix. Score, HUD and
 * floating numbers come from Globals.game and from the digit objects of each number; counters such
 * as collected items and respawns come from Globals.mapInfoData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Items, hazards and triggers of a level, each built as a level scene holds it, with Spidy walking into them.
public class ItemTests
{
	// Records the named events sent to its object.
	public class Ear : MonoBehaviour
	{
		public readonly List<string> heard = new List<string>();

		public Ear Listen(params string[] names)
		{
			// Hear is added once per name, so a name given twice would be recorded twice; Listen
			// returns the Ear so it can be added and set listening in one expression.
			foreach (string name in names)
				MessageDispatcher<MessageArgs>.AddListener(name, Hear);
			return this;
		}

		/// <summary>
		/// Only the event name is kept and the arguments are dropped, so tests compare lists of
		/// names in arrival order.
		/// </summary>
		void Hear(string name, MessageArgs args) { heard.Add(name); }
	}

	// Spidy in a forest level at its first checkpoint (x 0, feet on the ground at y 0); the score does not drain by the second.
	static SpidyController Play(Action inScene = null)
	{
		SpidyController spidy = Level.Play(0, inScene);
		// With no drain, GetScore stays the sum of what was collected, so the exact totals below
		// hold however many frames pass.
		Globals.game.gameScoreInfo.scoreLostBySecond = 0;
		return spidy;
	}

	// A prefab asset: out of the scene (no messages, no physics), its copies come out active.
	static GameObject Prefab(string name, params Type[] types)
	{
		GameObject go = new GameObject(name);
		go.active = false;
		foreach (Type type in types)
			go.AddComponent(type);
		Engine.Asset(go);
		return go;
	}

	// An object at a local position under parent (or in the world), with the components; inside a build.
	static GameObject Make(string name, Vector3 at, Transform parent, params Type[] types)
	{
		GameObject go = new GameObject(name, types);
		// The parent goes on before localPosition because the parent setter keeps the world pose;
		// the position set after is then relative to the parent, or to the world when parent is
		// null.
		go.transform.parent = parent;
		go.transform.localPosition = at;
		return go;
	}

	// A box collider of the given size, a trigger if asked.
	static GameObject Shape(GameObject go, Vector3 size, bool trigger)
	{
		// An existing box collider is reused, so a second Shape on the same object resizes it
		// rather than adding another.
		BoxCollider box = go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return go;
	}

	// A scene object with its box collider and the script, set up before its Awake as a scene holds it.
	static T Box<T>(Vector3 at, Vector3 size, bool trigger, Action<T> setUp = null) where T : Component
	{
		T script = null;
		Engine.Build(() =>
		{
			// The object is named after the script type, for example DeathTrigger, and has its
			// collider before the script is added.
			script = Shape(Make(typeof(T).Name, at, null), size, trigger).AddComponent<T>();
			if (setUp != null)
				setUp(script);
		});
		return script;
	}

	// A gem (a sphere of radius 1) worth points, with its floating number and bonus prefabs, and what setUp adds.
	internal static ItemCollectable Gem(Vector3 at, int points, Action<GameObject> setUp = null)
	{
		ItemCollectable item = null;
		Engine.Build(() =>
		{
			GameObject go = Make("Gem", at, null, typeof(SphereCollider), typeof(ItemCollectable));
			((SphereCollider)go.collider).radius = 1f;
			item = go.GetComponent<ItemCollectable>();
			item.numPoints = points;
			// Each gem gets its own score-number and bonus prefabs, which are the copies that
			// Scored and the bonus counts find later.
			item.scoreEffect = Prefab("ScoreEffect", typeof(ScoreItem)).GetComponent<ScoreItem>();
			item.scoreBonusEffect = Prefab("ScoreBonusEffect", typeof(ScoreBonusItem)).GetComponent<ScoreBonusItem>();
			if (setUp != null)
				setUp(go);
		});
		return item;
	}

	// The small gem a dispenser sprays: a body of its own.
	static ItemCollectable Drop(bool gravity)
	{
		GameObject drop = Prefab("Drop", typeof(SphereCollider), typeof(Rigidbody), typeof(ItemCollectable));
		// Drops with gravity fall after a fan spray; the canon tests pass false so their shots do
		// not fall.
		drop.rigidbody.useGravity = gravity;
		drop.GetComponent<ItemCollectable>().numPoints = 10;
		return drop.GetComponent<ItemCollectable>();
	}

	// A body that falls (or hangs, kinematic) at a place.
	static Rigidbody Rock(string name, Vector3 at, bool kinematic, params Type[] types)
	{
		Rigidbody rock = null;
		Engine.Build(() =>
		{
			GameObject go = Make(name, at, null, typeof(SphereCollider), typeof(Rigidbody));
			go.layer = Layers.Terrain;
			rock = go.rigidbody;
			rock.isKinematic = kinematic;
			foreach (Type type in types)
				go.AddComponent(type);
		});
		return rock;
	}

	// Killed as a hazard kills him, then back at the checkpoint after the stun.
	static void Die(SpidyController spidy)
	{
		// The kill goes straight to Spidy as a message; the loop then steps up to 60 frames while
		// GetRespawning is true, so Die returns once he is back or after 60 frames.
		MessageDispatcher<MessageArgs>.DispatchTo("InstantKillEvent", spidy.gameObject, new MessageArgs(null, 0f));
		for (int i = 0; i < 60 && spidy.GetRespawning(); i++)
			Engine.Frame();
	}

	// Spidy carries an active power-up of the type (nothing in src activates one).
	static void Carry(SpidyController spidy, PowerUpType type)
	{
		// The power-up is set already activated, so no pickup is needed; PowerUpType.None gives an
		// active power-up of no type.
		spidy.GetComponent<PowerUpController>().currentPowerUp = new PowerUpBase { powerUpType = type, bActivated = true, duration = 100f, timeLeft = 100f };
	}

	// The text of a number NumberFactory built: its digit copies "0N_GUI_c(Clone)" in order.
	static string Shown(Transform number)
	{
		// Index 7 is the c of the name, so digit objects 01_GUI_4(Clone), 02_GUI_,(Clone) and
		// 03_GUI_5(Clone) read as "4,5".
		return new string(number.Cast<Transform>().Select(d => d.name[7]).ToArray());
	}

	// The numbers floating in the level (under "Instances").
	static string[] Floating()
	{
		// Only children of Instances whose first child has _GUI_ in its name count as numbers,
		// which skips other spawned objects.
		return Globals.game.instancesTransform.Cast<Transform>().Where(t => t.GetChildCount() > 0 && t.GetChild(0).name.Contains("_GUI_"))
			.Select(Shown).ToArray();
	}

	// The score on the HUD, digits only.
	static string Hud()
	{
		// The number is the last child of TotalScore, and non-digits are dropped, so a shown
		// "40,000" would read as "40000".
		Transform number = GameObject.Find("TotalScore").transform.Cast<Transform>().Last();
		return new string(Shown(number).Where(char.IsDigit).ToArray());
	}

	// The points of each collection, in order.
	static int[] Scored()
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(ScoreItem)).Cast<ScoreItem>().Select(s => s.scoreValue).ToArray();
	}

	static GameObject[] Named(string name)
	{
		// Only exact names match, so a copy must be asked for with its suffix, as in
		// "Drop(Clone)".
		return UnityEngine.Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().Where(g => g.name == name).ToArray();
	}

	// ---- J22: collect items and score ----

	[Fact]
	public void WalkingIntoAGemScoresItAddsEnergyShowsItsNumberAndCountsItTillARespawnBringsItBack()
	{
		SpidyController spidy = Play();
		ItemCollectable gem = Gem(new Vector3(6, 3, 0), 40000);
		gem.numEnergyPoints = 5;
		int energy = Globals.game.energyBar.GetCurrentEnergy();
		Level.Hold("Right", 20);
		// The collected gem compares equal to null, as a destroyed Unity object does.
		Assert.True(gem == null);
		Assert.Equal(40000, Globals.game.gameScoreInfo.GetScore());
		Assert.Equal("40000", Hud());
		Assert.Equal(energy + 5, Globals.game.energyBar.GetCurrentEnergy());
		// Its floating number shows the sign and a thousands comma.
		Assert.Equal(new[] { "+40,000" }, Floating());
		Assert.Equal(1, Globals.mapInfoData.numCollectedItems);
		Assert.Equal(1, Globals.mapInfoData.numHighValueCollectedItems);
		// The respawn puts the gem back where it was built and takes it off both counts.
		Die(spidy);
		Assert.Equal(new Vector3(6, 3, 0), Named("Gem").Single().transform.position);
		Assert.Equal(0, Globals.mapInfoData.numCollectedItems);
		Assert.Equal(0, Globals.mapInfoData.numHighValueCollectedItems);
	}

	[Fact]
	public void TenGemsInARowChainTheirPointsAndBringTheBonusesAndTrophy03()
	{
		// An x2 multiplier further on in the checkpoint's section, that the level's maximum score counts in but Spidy does not reach.
		Play(() => Gem(new Vector3(60, 3, 0), 0, go => go.AddComponent<MultiplierScoreItem>().multiplier = 2));
		for (int i = 0; i < 10; i++)
			Gem(new Vector3(4 + 2 * i, 3, 0), 100);
		Level.Hold("Right", 70);
		// The expected points fit each gem scoring 1.5 times the one before plus its own 100, cut
		// to a whole number: 475 × 1.5 + 100 = 812.5 gives 812; the ten add up to 31976.
		Assert.Equal(new[] { 100, 250, 475, 812, 1318, 2077, 3215, 4922, 7483, 11324 }, Scored());
		// Two bonus numbers appear for the ten gems, and the total adds bonuses of 5000 and 25000
		// to the chain's 31976.
		Assert.Equal(2, UnityEngine.Object.FindObjectsOfType(typeof(ScoreBonusItem)).Length);
		Assert.Equal(31976 + 5000 + 25000, Globals.game.gameScoreInfo.GetScore());
		// achievements.txt gets a line "2", which the test takes as the trophy's entry.
		Assert.Contains("2", File.ReadAllLines("achievements.txt"));
	}

	[Fact]
	public void TheChainAndItsCountRestartOnAChangeOfSignAndAfterAPause()
	{
		Play();
		// The first three gems sit 2 apart, then comes a gap of 14 before five more 2 apart.
		int[] points = { 100, -100, -100, 100, 100, 100, 100, 100 };
		float[] xs = { 4, 6, 8, 22, 24, 26, 28, 30 };
		for (int i = 0; i < points.Length; i++)
			Gem(new Vector3(xs[i], 3, 0), points[i]);
		Level.Hold("Right", 80);
		// The -100 after 100 starts over at -100 because the sign changed, the next chains to -100
		// × 1.5 - 100 = -250, and the gem at 22 after the gap starts over at 100; the last five
		// then chain as in the ten-gem test.
		Assert.Equal(new[] { 100, -100, -250, 100, 250, 475, 812, 1318 }, Scored());
		ScoreBonusItem bonus = (ScoreBonusItem)UnityEngine.Object.FindObjectsOfType(typeof(ScoreBonusItem)).Single();
		// The one bonus sits at x 30, the fifth gem of that last chain; the two shorter chains
		// earn none.
		Assert.Equal(30f, bonus.transform.position.x);
	}

	[Fact]
	public void AVariableGemCountsDownOnlyOnceItsTriggerIsTouched()
	{
		Play();
		// The trigger is a child at local x -18, so in the world it is at x 8, well before the gem
		// at 26; once it is touched the gem counts from 1000 down to 500 by 100 every 0.1 s.
		ItemCollectable gem = Gem(new Vector3(26, 3, 0), 0, go =>
		{
			VariableScoreItem variable = go.AddComponent<VariableScoreItem>();
			variable.mode = VariableScoreItem.Mode.Decrement;
			variable.scoreFrom = 1000;
			variable.scoreTo = 500;
			variable.scoreStep = 100;
			variable.changeScoreEvery = 0.1f;
			Shape(Make("GemTrigger", new Vector3(-18, 0, 0), go.transform, typeof(GemVariableTrigger)), new Vector3(2, 10, 10), true);
		});
		Engine.Frames(20);
		// Twenty frames with Spidy still at the checkpoint leave the value at scoreFrom.
		Assert.Equal(1000, gem.numPoints);
		// Once it counts, the number it shows is what it is worth.
		Level.Hold("Right", 20);
		Engine.Frames(3);
		Assert.True(gem.numPoints < 1000);
		// The one ScoreItem is the number the counting gem shows, and it equals numPoints.
		Assert.Equal(new[] { gem.numPoints }, Scored());
		Level.Hold("Right", 70);
		// By the time Spidy reaches the gem it has counted down to scoreTo, so the score is 500.
		Assert.Equal(500, Globals.game.gameScoreInfo.GetScore());
	}

	[Fact]
	public void ARespawnRestartsAPendulumGemFromItsFirstValueEvenAfterItTurned()
	{
		SpidyController spidy = Play();
		// The trigger at local -24 sits at world x 6; with the mode left at its default the value
		// moves between scoreFrom 100 and scoreTo -100 by 100.
		ItemCollectable gem = Gem(new Vector3(30, 3, 0), 0, go =>
		{
			VariableScoreItem variable = go.AddComponent<VariableScoreItem>();
			variable.scoreFrom = 100;
			variable.scoreTo = -100;
			variable.scoreStep = 100;
			Shape(Make("GemTrigger", new Vector3(-24, 0, 0), go.transform, typeof(GemVariableTrigger)), new Vector3(2, 10, 10), true);
		});
		Level.Hold("Right", 20);
		Engine.Frames(120);
		// After 120 more frames the expected value is 0, between the two ends.
		Assert.Equal(0, gem.numPoints);
		Die(spidy);
		Engine.Frames(60);
		// The respawn brings numPoints back to scoreFrom.
		Assert.Equal(100, gem.numPoints);
	}

	[Fact]
	public void AMultiplierShowsItsFactorAndMultipliesTheNextGems()
	{
		Play();
		// A gem worth 0 carrying a multiplier of 3 comes first, so the next two score 100 × 3 =
		// 300 and, chained, 250 × 3 = 750.
		Gem(new Vector3(4, 3, 0), 0, go => go.AddComponent<MultiplierScoreItem>().multiplier = 3);
		Gem(new Vector3(6, 3, 0), 100);
		Gem(new Vector3(8, 3, 0), 100);
		Engine.Frames(2);
		// The multiplier shows its factor as a floating x3 before Spidy moves.
		Assert.Contains("x3", Floating());
		Level.Hold("Right", 25);
		Assert.Equal(new[] { 300, 750 }, Scored());
	}

	// ---- J23: dispensers, intermittent and harmful items, fruit ----

	[Fact]
	public void ADispenserSpraysItsGemsInAFanFromItsOriginAndARespawnRemovesThem()
	{
		SpidyController spidy = Play();
		// The dispenser rides on a gem at (6,3,0), and its Origin child is 12 above it, so the
		// drops start from (6,15,0).
		Gem(new Vector3(6, 3, 0), 100, go =>
		{
			ItemsDispenser dispenser = go.AddComponent<ItemsDispenser>();
			dispenser.itemsNumber = 3;
			dispenser.itemsType = Drop(true);
			dispenser.timeBetweenItems = 0.1f;
			dispenser.impulseForce = 10f;
			dispenser.generationRadious = 2f;
			dispenser.generationAngle = 180f;
			Make("Origin", new Vector3(0, 12, 0), go.transform);
		});
		Engine.Hold("Right");
		// Right is held only until the first drop exists, for at most 30 frames, and then let go.
		for (int i = 0; i < 30 && Named("Drop(Clone)").Length == 0; i++)
			Engine.Frame();
		Engine.Hold();
		// Sorted by vertical speed, the three drops are expected straight down, straight right and
		// straight up, each of magnitude 10, the impulseForce: a 180° fan from -y through +x to
		// +y, all out in the same frame.
		Vector3[] speeds = Named("Drop(Clone)").Select(d => d.rigidbody.velocity).OrderBy(v => v.y).ToArray();
		Assert.Equal(3, speeds.Length);
		Assert.True(Vector3.Distance(speeds[0], new Vector3(0, -10, 0)) < 1f);
		Assert.True(Vector3.Distance(speeds[1], new Vector3(10, 0, 0)) < 1f);
		Assert.True(Vector3.Distance(speeds[2], new Vector3(0, 10, 0)) < 1f);
		Die(spidy);
		Engine.Frame();
		// One frame after the respawn no dropped copy remains.
		Assert.Empty(Named("Drop(Clone)"));
	}

	[Fact]
	public void ACanonDispenserShootsItsGemsOneByOne()
	{
		Play();
		Gem(new Vector3(4, 3, 0), 100, go =>
		{
			ItemsDispenser dispenser = go.AddComponent<ItemsDispenser>();
			dispenser.GenType = TGenerationType.Canon;
			dispenser.itemsNumber = 3;
			dispenser.itemsType = Drop(false);
			dispenser.timeBetweenItems = 0.2f;
			// Drops without gravity fired from 20 above the gem stay in the scene, so every shot
			// is counted.
			Make("Origin", new Vector3(0, 20, 0), go.transform);
		});
		Level.Hold("Right", 8);
		var counts = new List<int>();
		for (int i = 0; i < 4; i++)
		{
			counts.Add(Named("Drop(Clone)").Length);
			Engine.Frames(12);
		}
		// Sampled every 12 frames, one more shot appears each time until the three of itemsNumber
		// are out.
		Assert.Equal(new[] { 1, 2, 3, 3 }, counts);
	}

	[Fact]
	public void ADispensedGemWithACatchDelayIsCaughtOnlyAfterIt()
	{
		Play();
		Gem(new Vector3(4, 3, 0), 100, go =>
		{
			ItemsDispenser dispenser = go.AddComponent<ItemsDispenser>();
			dispenser.GenType = TGenerationType.Canon;
			dispenser.itemsNumber = 1;
			dispenser.itemsType = Drop(false);
			dispenser.itemsCatchDelayTime = 0.5f;
			dispenser.timeBetweenItems = 0.1f;
			// The Origin at local (4,0,0) puts the drop at (8,3,0), on Spidy's walk.
			Make("Origin", new Vector3(4, 0, 0), go.transform);
		});
		Level.Hold("Right", 40);
		// The drop is still there after Spidy walks right past it, so it was not caught while its
		// delay ran.
		Assert.Single(Named("Drop(Clone)"));
		Level.Hold("Left", 20);
		Assert.Empty(Named("Drop(Clone)"));
		// Walking back catches it: 100 for the gem and 10 for the drop make 110.
		Assert.Equal(110, Globals.game.gameScoreInfo.GetScore());
	}

	[Fact]
	public void AnIntermittentGemBlinksItsColliderAndMeshesOnItsTimer()
	{
		Play();
		ItemCollectable gem = Gem(new Vector3(20, 3, 0), 100, go =>
		{
			IntermitentItem blink = go.AddComponent<IntermitentItem>();
			blink.showHideEveryTime_Event1 = 0.3f;
			blink.showHideEveryTime_Event2 = 0.2f;
			Make("Mesh", Vector3.zero, go.transform, typeof(MeshRenderer));
		});
		MeshRenderer mesh = gem.GetComponentInChildren<MeshRenderer>();
		var seen = new List<bool>();
		for (int i = 0; i < 3; i++)
		{
			Engine.Frames(10);
			// Collider and mesh switch together, so they agree at every sample.
			Assert.Equal(gem.collider.enabled, mesh.enabled);
			seen.Add(mesh.enabled);
		}
		// Samples ten frames apart are expected shown, hidden, shown.
		Assert.Equal(new[] { true, false, true }, seen);
	}

	[Fact]
	public void AHarmfulGemIsCollectedWhileSafeAndHurtsSpidyWhileHarmful()
	{
		SpidyController spidy = Play();
		// The first harmful gem waits 10 s before it changes, so it is still safe when collected;
		// the second changes after 0.1 s and holds its next state for 10 s.
		Gem(new Vector3(6, 3, 0), 100, go => go.AddComponent<HarmfulItem>().delayTime = 10f);
		Gem(new Vector3(14, 3, 0), 100, go =>
		{
			HarmfulItem harm = go.AddComponent<HarmfulItem>();
			harm.showHideEveryTime_State1 = 0.1f;
			harm.showHideEveryTime_State2 = 10f;
		});
		Level.Hold("Right", 40);
		// Only the first gem scores; the second kills Spidy instead of being collected.
		Assert.Equal(new[] { 100 }, Scored());
		Assert.True(spidy.GetRespawning());
	}

	[Fact]
	public void IntermittentAndHarmfulGemsComeBackShownAndSafeAtARespawn()
	{
		SpidyController spidy = Play();
		ItemCollectable blinking = Gem(new Vector3(40, 3, 0), 100, go =>
		{
			IntermitentItem blink = go.AddComponent<IntermitentItem>();
			blink.delayTime = 1f;
			blink.showHideEveryTime_Event1 = 0.1f;
			blink.showHideEveryTime_Event2 = 10f;
			Make("Mesh", Vector3.zero, go.transform, typeof(MeshRenderer));
		});
		ItemCollectable harmful = Gem(new Vector3(50, 3, 0), 100, go =>
		{
			HarmfulItem harm = go.AddComponent<HarmfulItem>();
			harm.delayTime = 1f;
			harm.showHideEveryTime_State1 = 0.1f;
			harm.showHideEveryTime_State2 = 10f;
			Make("Mesh", Vector3.zero, go.transform, typeof(MeshRenderer));
		});
		Engine.Frames(60);
		// After 60 frames the blinking gem's collider is expected off and the harmful gem's
		// collider solid rather than a trigger.
		Assert.False(blinking.collider.enabled);
		Assert.False(harmful.collider.isTrigger);
		Die(spidy);
		// The respawn shows both again and puts the harmful gem back to a safe trigger with its
		// damage script off.
		Assert.True(blinking.collider.enabled && blinking.GetComponentInChildren<MeshRenderer>().enabled);
		Assert.True(harmful.collider.isTrigger && harmful.GetComponentInChildren<MeshRenderer>().enabled);
		Assert.False(harmful.GetComponent<InflilctDamageOnContact>().enabled);
	}

	// A fruit hanging at its source, which hangs a new one there a second after one is released.
	static RespawnSource FruitTree(Vector3 at)
	{
		// The fruit prefab hangs kinematic on the Terrain layer with a radius of 1;
		// KinematicOnThreadHit is what lets a web hit release it.
		GameObject fruit = Prefab("Fruit", typeof(SphereCollider), typeof(Rigidbody), typeof(Fruit), typeof(KinematicOnThreadHit));
		fruit.layer = Layers.Terrain;
		fruit.rigidbody.isKinematic = true;
		((SphereCollider)fruit.collider).radius = 1f;
		RespawnSource source = null;
		Engine.Build(() =>
		{
			source = Make("FruitSource", at, null, typeof(RespawnSource)).GetComponent<RespawnSource>();
			source.sourcePrefab = fruit.transform;
			source.respawnCooldown = 0.5f;
			source.eventDrivenCreation = true;
			source.eventDrivenDestruction = true;
		});
		return source;
	}

	[Fact]
	public void AFruitHitByAWebFallsAndComesBackFromItsSource()
	{
		Play();
		RespawnSource tree = FruitTree(new Vector3(12, 15, 0));
		Engine.Frames(2);
		// The source has made its first fruit as a child within two frames.
		Fruit fruit = tree.GetComponentInChildren<Fruit>();
		// X fires the web; the fruit it hits is no longer kinematic and falls below y 14.
		Level.Press("X", 40);
		Assert.False(fruit.rigidbody.isKinematic);
		Assert.True(fruit.transform.position.y < 14f);
		Engine.Frames(30);
		Assert.Equal(2, tree.GetComponentsInChildren<Fruit>().Length);
		// A second fruit then hangs at the source's own position, and the fallen one is still
		// counted among its children.
		Assert.Equal(tree.transform.position, tree.GetComponentsInChildren<Fruit>()[1].transform.position);
	}

	[Fact]
	public void AFruitTouchedBySpidyAtItsSourceComesBackFromIt()
	{
		Play();
		RespawnSource tree = FruitTree(new Vector3(8, 3, 0));
		Level.Hold("Right", 20);
		Engine.Frames(50);
		// Spidy walks into the fruit at (8,3,0), and 50 frames later the source holds two fruits.
		Assert.Equal(2, tree.GetComponentsInChildren<Fruit>().Length);
	}

	[Fact]
	public void AFruitSourceComesBackOnTheCreationMessageSetForIt()
	{
		Play();
		RespawnSource tree = FruitTree(new Vector3(30, 15, 0));
		// The trigger's own events are cleared and its only third receiver gets Tree.Grow, the
		// source's creation message, so the new fruit comes from that message; the tree at
		// (30,15,0) is off Spidy's walk.
		tree.creationMessageName = "Tree.Grow";
		Box<TriggerEnterEvent>(new Vector3(8, 3, 0), new Vector3(2, 10, 10), true, e =>
		{
			e.eventNameToLauchToThisObject = "";
			e.eventNameToLauchToOtherObject = "";
			e.thirdReceivers = new[] { new TriggerEnterEvent.ThirdReceiver { eventName = "Tree.Grow", component = tree.gameObject } };
		});
		Engine.Frames(30);
		Level.Hold("Right", 20);
		Assert.Equal(2, tree.GetComponentsInChildren<Fruit>().Length);
	}

	// ---- J24: water and buoyancy ----

	static GravityTriggered Water(Action<GravityTriggered> setUp = null)
	{
		// The water is a solid box, not a trigger, 10 × 20 × 20 centred at (20,10,0): x 15 to 25
		// and y 0 to 20, so its top is at y 20.
		return Box<GravityTriggered>(new Vector3(20, 10, 0), new Vector3(10, 20, 20), false, setUp);
	}

	[Fact]
	public void WithTheBubbleSpidyDivesWithASplashAndGetsHisBodyBackOnLeaving()
	{
		SpidyController spidy = Play();
		Carry(spidy, PowerUpType.Bubble);
		Water(water => water.WaterEffect = Prefab("FX_Splash"));
		float mass = spidy.rigidbody.mass;
		Level.Hold("Right", 45);
		Assert.False(spidy.rigidbody.useGravity);
		// In the water with the bubble he has no gravity, mass 2 and a capsule radius of 2, and he
		// is counted under water.
		Assert.Equal(2f, spidy.rigidbody.mass);
		Assert.Equal(2f, ((CapsuleCollider)spidy.collider).radius);
		Assert.Equal(1, spidy.isUnderWater);
		Assert.False(spidy.GetRespawning());
		GameObject splash = Named("FX_Splash(Clone)").Single();
		// The splash is expected 2.27 below the water's top at y 20.
		Assert.Equal(20f - 2.27f, splash.transform.position.y, 3);
		// Moving him to x 40 takes him out of the water, and gravity, mass and the 1.5 radius come
		// back.
		spidy.transform.position = new Vector3(40, 3, 0);
		Engine.Frames(2);
		Assert.True(spidy.rigidbody.useGravity);
		Assert.Equal(mass, spidy.rigidbody.mass);
		Assert.Equal(1.5f, ((CapsuleCollider)spidy.collider).radius);
	}

	/// <summary>
	/// No power-up and no permission dies; allowDiving alone lets him dive without the bubble; the
	/// Buoyancy power-up floats him with buoyancy off in the water; allowBuoyancy alone also floats
	/// him.
	/// </summary>
	[Theory]
	[InlineData(PowerUpType.None, false, false, "dies")]
	[InlineData(PowerUpType.None, true, false, "dives")]
	[InlineData(PowerUpType.Buoyancy, false, false, "floats")]
	[InlineData(PowerUpType.None, false, true, "floats")]
	public void InWaterSpidyDivesWithTheBubbleFloatsWithBuoyancyOrDies(PowerUpType powerUp, bool diving, bool buoyancy, string fate)
	{
		SpidyController spidy = Play();
		Carry(spidy, powerUp);
		Water(water =>
		{
			water.allowDiving = diving;
			water.allowBuoyancy = buoyancy;
		});
		spidy.transform.position = new Vector3(20, 3, 0);
		Engine.Frames(5);
		// Dying sets respawning, floating means rising faster than 1, and only diving turns
		// gravity off.
		Assert.Equal(fate == "dies", spidy.GetRespawning());
		Assert.Equal(fate == "floats", spidy.rigidbody.velocity.y > 1f);
		Assert.Equal(fate != "dives", spidy.rigidbody.useGravity);
		Engine.Frames(60);
		// The asserts take 2 as the respawn count a level start leaves, plus one for the death.
		Assert.Equal(fate == "dies" ? 3 : 2, Globals.mapInfoData.numRespawns);
		Assert.False(spidy.GetRespawning());
	}

	[Fact]
	public void WaterSplashesAndSlowsOtherBodiesAndRemovesWaterDrops()
	{
		Play();
		Water(water => water.WaterEffect = Prefab("FX_Splash"));
		// The rock drops into the water at x 18 and the water drop at x 22, both from y 25.
		Rigidbody rock = Rock("Rock", new Vector3(18, 25, 0), false);
		Rigidbody drop = Rock("Proyectile_WaterDrop(Clone)", new Vector3(22, 25, 0), false, typeof(DestroyEvent));
		Engine.Frames(60);
		// The water gives the rock mass 8 and drag 0.4, destroys the body named as a water drop,
		// and splashes once for each body.
		Assert.Equal(8f, rock.mass);
		Assert.Equal(0.4f, rock.drag);
		Assert.True(drop == null);
		Assert.Equal(2, Named("FX_Splash(Clone)").Length);
	}

	[Fact]
	public void ABuoyancyJetPushesSpidyUpAndKillsHimWithoutTheBuoyancyPowerUp()
	{
		SpidyController spidy = Play();
		Carry(spidy, PowerUpType.Buoyancy);
		// The jet spans x 8 to 12 and y 0 to 20 and adds 10 up as a velocity change.
		Box<BuoyancyTriggered>(new Vector3(10, 10, 0), new Vector3(4, 20, 10), true, jet =>
		{
			jet.m_velocity = new Vector3(0, 10, 0);
			jet.m_forceMode = ForceMode.VelocityChange;
		});
		Level.Hold("Right", 25);
		// With Buoyancy he is pushed to more than 20 up and lives; back at the start without it,
		// the same jet kills him.
		Assert.True(spidy.rigidbody.velocity.y > 20f);
		Assert.False(spidy.GetRespawning());
		spidy.transform.position = new Vector3(0, 3, 0);
		Carry(spidy, PowerUpType.None);
		Level.Hold("Right", 25);
		Assert.True(spidy.GetRespawning());
	}

	// ---- J25: death trigger ----

	[Fact]
	public void ADeathTriggerKillsSpidyWhoRespawnsAtTheCheckpoint()
	{
		SpidyController spidy = Play();
		// The trigger spans x 7 to 9, on Spidy's walk to the right.
		Box<DeathTrigger>(new Vector3(8, 3, 0), new Vector3(2, 10, 10), true);
		Level.Hold("Right", 20);
		Assert.True(spidy.GetRespawning());
		Engine.Frames(30);
		Assert.False(spidy.GetRespawning());
		// He comes back at the checkpoint, (0,3,0), and the respawn count rises from 2 to 3.
		Assert.Equal(new Vector3(0, 3, 0), spidy.transform.position);
		Assert.Equal(3, Globals.mapInfoData.numRespawns);
	}

	// ---- J26: lift and spring ----

	[Fact]
	public void ALiftCarriesGroundedSpidyUp()
	{
		SpidyController spidy = Play();
		Transform platform = null;
		Engine.Build(() =>
		{
			// The platform is 1 high centred at y -0.5, so its top lies at y 0, level with the
			// ground; its trigger child sits 3 above its centre.
			GameObject go = Shape(Make("Lift", new Vector3(10, -0.5f, 0), null), new Vector3(6, 1, 10), false);
			go.layer = Layers.Terrain;
			platform = go.transform;
			TriggeredLift lift = Shape(Make("LiftTrigger", new Vector3(0, 3, 0), platform), new Vector3(6, 4, 10), true).AddComponent<TriggeredLift>();
			// The lift moves 10 up over 1 s once triggered.
			lift.displacement = new Vector2(0, 10);
			lift.displacementTime = 1f;
		});
		Level.Hold("Right", 25);
		Engine.Frames(25);
		Assert.True(platform.position.y > 3f);
		// Spidy's centre rides 3.5 above the platform's centre: 0.5 up to its top plus the 3 from
		// his feet to his centre.
		Assert.Equal(platform.position.y + 3.5f, spidy.transform.position.y, 2);
	}

	[Fact]
	public void ASpringThrowsSpidyUpVibratesThePadAndSendsItsEvent()
	{
		SpidyController spidy = Play();
		// The pad's recorded vibration is zeroed first, so a value above 0 afterwards comes from
		// the spring.
		XInputDotNetPure.GamePad.SetVibration(XInputDotNetPure.PlayerIndex.One, 0f, 0f);
		GameObject third = null;
		Spring spring = Box<Spring>(new Vector3(8, 3, 0), new Vector3(2, 6, 10), true, s =>
		{
			s.velocity = 50f;
			third = Make("Third", Vector3.zero, null);
			// The third receiver is a plain object with no components, named only to get the
			// spring's event.
			s.thirdReceivers = new[] { new Spring.ThirdReceiver { component = third } };
		});
		// Ears go on after the build, on the spring, Spidy and the third object, and each must
		// hear SpringJumperActivated exactly once.
		Ear[] ears = { spring.gameObject.AddComponent<Ear>(), spidy.gameObject.AddComponent<Ear>(), third.AddComponent<Ear>() };
		foreach (Ear ear in ears)
			ear.Listen("SpringJumperActivated");
		Level.Hold("F7", 20);	// the pad's right bumper walks him right
		// A spring velocity of 50 is expected to give him more than 40 up.
		Assert.True(spidy.rigidbody.velocity.y > 40f);
		Assert.True(XInputDotNetPure.GamePad.vibration[0, 0] > 0f);
		Assert.All(ears, ear => Assert.Equal(new[] { "SpringJumperActivated" }, ear.heard));
	}

	// ---- J27: event and trigger scripts ----

	[Fact]
	public void ATriggerSendsItsEnterAndExitEventsToItselfToSpidyAndToItsThirdReceivers()
	{
		SpidyController spidy = Play();
		GameObject third = null;
		TriggerEnterEvent enter = Box<TriggerEnterEvent>(new Vector3(8, 3, 0), new Vector3(2, 10, 10), true, e =>
		{
			third = Make("Third", Vector3.zero, null);
			e.thirdReceivers = new[] { new TriggerEnterEvent.ThirdReceiver { component = third } };
			TriggerExitEvent exit = e.gameObject.AddComponent<TriggerExitEvent>();
			exit.thirdReceivers = new[] { new TriggerExitEvent.ThirdReceiver { component = third } };
		});
		string[] names = { "OnThisTriggerEnterEvent", "OnOtherTriggerEnterEvent", "OnThirdTriggerEnterEvent",
			"OnThisTriggerExitEvent", "OnOtherTriggerExitEvent", "OnThirdTriggerExitEvent" };
		// Each receiver may hear only its own pair: the trigger the This events, Spidy the Other
		// events, the third object the Third events, each enter before exit as he walks through.
		Ear[] ears = { enter.gameObject.AddComponent<Ear>().Listen(names), spidy.gameObject.AddComponent<Ear>().Listen(names), third.AddComponent<Ear>().Listen(names) };
		Level.Hold("Right", 40);
		Assert.Equal(new[] { "OnThisTriggerEnterEvent", "OnThisTriggerExitEvent" }, ears[0].heard);
		Assert.Equal(new[] { "OnOtherTriggerEnterEvent", "OnOtherTriggerExitEvent" }, ears[1].heard);
		Assert.Equal(new[] { "OnThirdTriggerEnterEvent", "OnThirdTriggerExitEvent" }, ears[2].heard);
	}

	[Fact]
	public void AKillingTriggerDestroysOnlyTheObjectItHitsWithItsEffectAndSound()
	{
		SpidyController spidy = Play();
		// FX_Crush is the rock's destroy effect and carries the AudioSource that plays the crack;
		// FX_Trigger is the trigger's own effect.
		GameObject effect = Prefab("FX_Crush", typeof(AudioSource));
		AudioClip crack = new AudioClip("Crack", 1f);
		Box<TriggerEnterEvent>(new Vector3(20, 5, 0), new Vector3(4, 4, 10), true, e =>
		{
			// The trigger sends nothing to itself and InstantKillEvent to whatever enters it.
			e.eventNameToLauchToThisObject = "";
			e.eventNameToLauchToOtherObject = "InstantKillEvent";
			e.FXOnDestroy = Prefab("FX_Trigger");
		});
		// The first rock falls from y 10 into the trigger at y 3 to 7 and is destroyed; the second
		// is kinematic at (30,15,0) and never enters.
		DestroyEvent[] rocks = { Rock("Rock", new Vector3(20, 10, 0), false, typeof(DestroyEvent)).GetComponent<DestroyEvent>(),
			Rock("Rock", new Vector3(30, 15, 0), true, typeof(DestroyEvent)).GetComponent<DestroyEvent>() };
		foreach (DestroyEvent rock in rocks)
		{
			rock.destroyEffect = effect;
			rock.destroySFX = crack;
			rock.gameObject.AddComponent<AudioSource>();
		}
		Engine.Frames(50);
		Assert.True(rocks[0] == null);
		Assert.True(rocks[1] != null);
		// Spidy stays at the checkpoint, so the trigger never kills him.
		Assert.False(spidy.GetRespawning());
		// One FX_Trigger copy and one FX_Crush copy, playing the crack clip, appear for the one
		// destroyed rock.
		Assert.Single(Named("FX_Trigger(Clone)"));
		AudioSource sound = Named("FX_Crush(Clone)").Single().audio;
		Assert.True(sound.isPlaying);
		Assert.Equal(crack, sound.clip);
	}

	[Fact]
	public void AnimationAndPathTriggersStartTheirTargetsAfterTheirDelays()
	{
		Play();
		Animation[] props = new Animation[2];
		SplineController path = null;
		Engine.Build(() =>
		{
			for (int i = 0; i < 2; i++)
			{
				// Both props share a 5 s Fall clip and do not play it by themselves.
				props[i] = Make("Prop" + i, new Vector3(30, 10, 0), null, typeof(Animation)).animation;
				AnimationClip clip = new AnimationClip();
				clip.name = "Fall";
				clip.length = 5f;
				props[i].AddClip(clip, "Fall");
				props[i].clip = clip;
				props[i].playAutomatically = false;
			}
			GameObject root = Make("Path", new Vector3(30, 20, 0), null);
			Make("Node1", Vector3.zero, root.transform);
			Make("Node2", new Vector3(10, 0, 0), root.transform);
			path = Make("Bat", new Vector3(30, 20, 0), null, typeof(SplineController)).GetComponent<SplineController>();
			// The path runs from Node1 at (30,20,0) to Node2 10 to its right over 1 s and does not
			// start by itself.
			path.SplineRoot = root;
			path.AutoStart = false;
			path.Duration = 1f;
		});
		// The two triggers share one box at x 8; the first prop has no delay, while the second
		// prop and the path wait 0.4 s.
		Box<ActivateAnimationOnTrigger>(new Vector3(8, 3, 0), new Vector3(2, 10, 10), true, trigger => trigger.ItemsToActivate = new[] {
			new ActivateAnimationOnTrigger.TOACTIVATE { prop = props[0] }, new ActivateAnimationOnTrigger.TOACTIVATE { prop = props[1], DelayTime = 0.4f } });
		Box<ActivatePathsOnTrigger>(new Vector3(8, 3, 0), new Vector3(2, 10, 10), true, trigger => trigger.ItemsToActivate = new[] {
			new ActivatePathsOnTrigger.TOACTIVATE { prop = path, DelayTime = 0.4f } });
		Level.Hold("Right", 20);
		Assert.True(props[0].isPlaying);
		Assert.False(props[1].isPlaying);
		// Right after the walk only the undelayed prop plays and the bat has not moved; 30 frames
		// later the delayed ones have started.
		Assert.Equal(30f, path.transform.position.x);
		Engine.Frames(30);
		Assert.True(props[1].isPlaying);
		Assert.True(path.transform.position.x > 30f);
	}

	[Fact]
	public void AnimationAndPathTriggersStartEachTargetOnceEvenWithAnEntryUnassigned()
	{
		Play();
		Animation[] props = new Animation[2];
		SplineController[] paths = new SplineController[2];
		Engine.Build(() =>
		{
			for (int i = 0; i < 2; i++)
			{
				props[i] = Make("Prop" + i, new Vector3(30, 10, 0), null, typeof(Animation)).animation;
				AnimationClip clip = new AnimationClip();
				clip.name = "Fall";
				// Prop 0 and path 0 end in 0.3 s, prop 1 and path 1 last 5 s, so a second start of
				// the short ones would show as playing again or a move back from x 40.
				clip.length = i == 0 ? 0.3f : 5f;
				props[i].AddClip(clip, "Fall");
				props[i].clip = clip;
				props[i].playAutomatically = false;
				GameObject root = Make("Path" + i, new Vector3(30, 20 + i, 0), null);
				Make("Node1", Vector3.zero, root.transform);
				Make("Node2", new Vector3(10, 0, 0), root.transform);
				paths[i] = Make("Bat" + i, new Vector3(30, 20 + i, 0), null, typeof(SplineController)).GetComponent<SplineController>();
				paths[i].SplineRoot = root;
				paths[i].AutoStart = false;
				paths[i].Duration = i == 0 ? 0.3f : 5f;
			}
		});
		// The third entry of each trigger has no prop; it must be passed over while the others
		// still start.
		Box<ActivateAnimationOnTrigger>(new Vector3(8, 3, 0), new Vector3(2, 10, 10), true, trigger => trigger.ItemsToActivate = new[] {
			new ActivateAnimationOnTrigger.TOACTIVATE { prop = props[0] }, new ActivateAnimationOnTrigger.TOACTIVATE { prop = props[1], DelayTime = 0.4f },
			new ActivateAnimationOnTrigger.TOACTIVATE { DelayTime = 0.2f } });
		Box<ActivatePathsOnTrigger>(new Vector3(8, 3, 0), new Vector3(2, 10, 10), true, trigger => trigger.ItemsToActivate = new[] {
			new ActivatePathsOnTrigger.TOACTIVATE { prop = paths[0] }, new ActivatePathsOnTrigger.TOACTIVATE { prop = paths[1], DelayTime = 0.4f },
			new ActivatePathsOnTrigger.TOACTIVATE { DelayTime = 0.2f } });
		Level.Hold("Right", 20);
		Engine.Frames(60);
		Assert.False(props[0].isPlaying);
		Assert.True(props[1].isPlaying);
		// Path 0 has ended at its last node, 30 + 10 = 40.
		Assert.Equal(40f, paths[0].transform.position.x);
		Assert.True(paths[1].transform.position.x > 30f);
		Engine.Frames(7);
		Assert.False(props[0].isPlaying);
		// Seven frames on, prop 0 is still stopped and path 0 still at 40, so neither was started
		// twice.
		Assert.Equal(40f, paths[0].transform.position.x);
	}

	[Fact]
	public void AZoomAreaChangesTheCameraWhileSpidyIsInside()
	{
		SpidyController spidy = Play();
		// The area spans x 7 to 13 and y 0 to 20.
		Box<ZoomArea>(new Vector3(10, 10, 0), new Vector3(6, 20, 10), true, zoom => zoom.zoomLevel = 0.5f);
		Level.Hold("Right", 25);
		Engine.Frames(60);
		// Inside, the camera sits at z -50, and after he leaves it goes back to -100, so a zoom of
		// 0.5 halves the distance: -100 × 0.5 = -50.
		Assert.Equal(-50f, Camera.main.transform.position.z, 0);
		Level.Hold("Right", 20);
		Engine.Frames(60);
		Assert.Equal(-100f, Camera.main.transform.position.z, 0);
	}

	[Fact]
	public void ASceneLoaderFadesOutAndLoadsItsScene()
	{
		Play();
		CameraTransitionOverlay overlay = Camera.main.GetComponentInChildren<CameraTransitionOverlay>();
		// The loader's box is solid, not a trigger, so Spidy walks into it.
		Box<ScenaryLoaderOnTrigger>(new Vector3(8, 3, 0), new Vector3(2, 10, 10), false, loader => loader.sceneNameToLoad = "MainMenu");
		Level.Hold("Right", 20);
		// The overlay is fading but the scene is not loaded yet; it loads within 30 more frames.
		Assert.True(overlay.IsFading());
		Assert.NotEqual("MainMenu", Application.loadedLevelName);
		Engine.Frames(30);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void AWebHitReleasesARockThatIsDestroyedByItsTimer()
	{
		Play();
		Rigidbody rock = Rock("Rock", new Vector3(12, 15, 0), true, typeof(KinematicOnThreadHit), typeof(DestroyByTimer));
		DestroyByTimer timer = rock.GetComponent<DestroyByTimer>();
		// The timer starts disabled, so the hanging rock is still there after 40 frames.
		timer.startDisabled = true;
		timer.secondsToDestroy = 0.5f;
		timer.destroyEffect = Prefab("FX_Dust");
		Engine.Frames(40);
		Assert.True(rock != null);
		// The web hit makes the rock non-kinematic and starts the timer, which destroys it within
		// 20 frames and leaves one dust effect.
		Level.Press("X", 20);
		Assert.False(rock.isKinematic);
		Engine.Frames(20);
		Assert.True(rock == null);
		Assert.Single(Named("FX_Dust(Clone)"));
	}

	[Fact]
	public void AZoneDetectorListsWhatIsInsideIt()
	{
		SpidyController spidy = Play();
		// The zone's parentObject is the zone itself.
		ZoneTriggerDetector zone = Box<ZoneTriggerDetector>(new Vector3(8, 3, 0), new Vector3(2, 10, 10), true, z => z.parentObject = z.gameObject);
		Level.Hold("Right", 20);
		// While he is inside, the list holds only Spidy; after he walks out it is empty.
		Assert.Equal(new[] { spidy.gameObject }, zone.objectsInside);
		Level.Hold("Right", 20);
		Assert.Empty(zone.objectsInside);
	}

	[Fact]
	public void AKinematicListReleasesItsPropsAfterTheirDelays()
	{
		Play();
		// Both props are built non-kinematic; the list makes them kinematic before the trigger, as
		// the check after 5 frames expects.
		Rigidbody[] props = { Rock("Prop", new Vector3(30, 20, 0), false), Rock("Prop", new Vector3(40, 20, 0), false) };
		Box<KinematicItemsListOnTrigger>(new Vector3(8, 3, 0), new Vector3(2, 10, 10), true, list => list.ItemsToActivate = new[] {
			new KinematicItemsListOnTrigger.KILOT { prop = props[0].gameObject }, new KinematicItemsListOnTrigger.KILOT { prop = props[1].gameObject, DelayTime = 0.4f } });
		Engine.Frames(5);
		Assert.True(props[0].isKinematic && props[1].isKinematic);
		// The first prop, with no delay, is released when Spidy enters; the second only after its
		// 0.4 s, within 25 more frames.
		Level.Hold("Right", 20);
		Assert.False(props[0].isKinematic);
		Assert.True(props[1].isKinematic);
		Engine.Frames(25);
		Assert.False(props[1].isKinematic);
	}

	[Fact]
	public void AZoneAtTheCheckpointHoldsSpidyJustBackUntilHeLeavesIt()
	{
		SpidyController spidy = Play();
		// The zone is centred on the checkpoint and is 4 wide.
		Box<OnRespawnBlockedControlOnTrigger>(new Vector3(0, 3, 0), new Vector3(4, 10, 10), true);
		Level.Hold("Right", 20);
		// In the zone after the start he cannot move, so x stays 0.
		Assert.False(spidy.canControl);
		Assert.Equal(0f, spidy.transform.position.x);
		spidy.transform.position = new Vector3(20, 3, 0);
		Engine.Frames(50);
		// Out of the zone he gets control back, and walking back into it does not block him again:
		// he gets below x 3.
		Assert.True(spidy.canControl);
		Level.Hold("Left", 45);
		Assert.True(spidy.canControl);
		Assert.True(spidy.transform.position.x < 3f);
	}

	[Fact]
	public void ARestoreTriggerPutsABodyBackWhereItStarted()
	{
		Play();
		Rigidbody rock = Rock("Rock", new Vector3(30, 30, 0), false, typeof(RestorableTransform));
		rock.GetComponent<RestorableTransform>().restoreTransform = true;
		// The trigger spans y 8 to 12 under the rock falling from y 30; the rock's centre never
		// gets down to y 10, so it is put back before it passes the middle of the trigger.
		Box<RestoreTransformOnTrigger>(new Vector3(30, 10, 0), new Vector3(10, 4, 10), true);
		float lowest = 30f;
		for (int i = 0; i < 150; i++)
		{
			Engine.Frame();
			lowest = Mathf.Min(lowest, rock.transform.position.y);
		}
		Assert.True(lowest > 10f);
	}

	[Fact]
	public void ALaunchedKillCapsuleGrowsToReachSpidy()
	{
		SpidyController spidy = Play();
		AnimatedCapsuleCollider capsule = null;
		Engine.Build(() =>
		{
			// The capsule lies along x (direction 0), 20 long with radius 2, centred at x 20, so
			// its full shape covers x 10 to 30.
			GameObject go = Make("KillZone", new Vector3(20, 3, 0), null, typeof(CapsuleCollider), typeof(DeathTrigger), typeof(AnimatedCapsuleCollider));
			CapsuleCollider shape = (CapsuleCollider)go.collider;
			shape.isTrigger = true;
			shape.direction = 0;
			shape.height = 20f;
			shape.radius = 2f;
			capsule = go.GetComponent<AnimatedCapsuleCollider>();
			capsule.m_timeLenght = 0.5f;
		});
		spidy.transform.position = new Vector3(22, 3, 0);
		Engine.Frames(20);
		// Spidy at x 22 is inside that full shape yet still alive before Launch, so the collider
		// starts smaller and grows over m_timeLenght, 0.5 s, once launched.
		Assert.False(spidy.GetRespawning());
		capsule.Launch();
		Engine.Frames(20);
		Assert.True(spidy.GetRespawning());
	}
}
