/*
 * Builds sloth objects by hand, each a box body with a Head sphere, four one-second animation
 * clips and a snoring clip, and drives them with Engine frames while hitters fly at them. Objects
 * made inside Engine.Build have their fields set before the scripts' Awake, as in a scene, and
 * each test starts from Engine.Reset. The sloth's state machine is read back through
 * fsm.GetCurrentStateType, by type or by name. A faraway Spidy keeps the sloths from noticing him
 * until a test moves him close.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DormilonTests
{
	static AnimationClip Clip(string name, float length)
	{
		return new AnimationClip { name = name, length = length };
	}

	// A sloth at `at` with its head, its clips of 1 s and its snore; it sees Spidy 5 around it.
	static Dormilon Sloth(Vector3 at)
	{
		GameObject go = new GameObject("Sloth");
		go.transform.position = at;
		go.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
		Animation anim = go.AddComponent<Animation>();
		foreach (string clip in new[] { "sleep", "wake", "scratch", "gosleep" })
			anim.AddClip(Clip(clip, 1f), clip);
		// Only sleep loops; the other clips play once for their one second, which sets how long
		// the states between sleeps last.
		anim["sleep"].wrapMode = WrapMode.Loop;
		go.AddComponent<SoundCatalog>().audioClips = new[] { new AudioClip { name = "Sound_NPC_SlothSleeping_Snoring", length = 2f } };
		GameObject head = new GameObject("Head");
		head.AddComponent<SphereCollider>();
		// The parent is set first because the parent setter keeps the world position; setting
		// localPosition afterwards puts the head exactly at the sloth's centre.
		head.transform.parent = go.transform;
		head.transform.localPosition = Vector3.zero;
		Dormilon sloth = go.AddComponent<Dormilon>();
		sloth.head = head.transform;
		sloth.sleepingAnimation = "sleep";
		sloth.wakeUpAnimation = "wake";
		sloth.scratchAnimation = "scratch";
		sloth.goSleepAnimation = "gosleep";
		sloth.awareOfSipdyBounds = new Rect(-5, -5, 10, 10);
		return sloth;
	}

	// A fast rock strikes the sloth's head.
	static void Strike(Dormilon sloth)
	{
		GameObject rock = new GameObject("Rock");
		rock.tag = "EnemyHitter";
		rock.AddComponent<SphereCollider>();
		rock.AddComponent<Rigidbody>().useGravity = false;
		// The rock starts 3 to the right and flies left at 50; after three frames it is destroyed
		// at once so it cannot strike a second time.
		rock.transform.position = sloth.transform.position + new Vector3(3, 0, 0);
		rock.rigidbody.velocity = new Vector3(-50, 0, 0);
		Engine.Frames(3);
		Object.DestroyImmediate(rock);
	}

	[Fact]
	public void SnoresUntilAFastHitterStrikesThenScratchesAndSleepsAgain()
	{
		Engine.Reset();
		Dormilon sloth = null;
		Engine.Build(() =>
		{
			// Spidy at x 100 is far outside the sloth's bounds, so only a hitter can wake it.
			new GameObject("Player Spidy").transform.position = new Vector3(100, 0, 0);
			sloth = Sloth(Vector3.zero);
		});
		Engine.Frames(10);
		Assert.Equal(typeof(Behaviours.DormilonStates.Sleeping), sloth.fsm.GetCurrentStateType());
		Assert.True(sloth.animation.IsPlaying("sleep"));
		Assert.True(sloth.audio.isPlaying && sloth.audio.loop);
		Assert.Equal("Sound_NPC_SlothSleeping_Snoring", sloth.audio.clip.name);

		// A slow hitter does not wake it.
		GameObject slow = new GameObject("Slow");
		slow.tag = "EnemyHitter";
		slow.AddComponent<SphereCollider>();
		slow.AddComponent<Rigidbody>().useGravity = false;
		slow.transform.position = new Vector3(1.2f, 0, 0);
		// At a speed of 5 the hitter does not wake the sloth even after ten frames, while the rock
		// below at 50 does.
		slow.rigidbody.velocity = new Vector3(-5, 0, 0);
		Engine.Frames(10);
		Assert.Equal(typeof(Behaviours.DormilonStates.Sleeping), sloth.fsm.GetCurrentStateType());
		Object.DestroyImmediate(slow);

		GameObject rock = new GameObject("Rock");
		rock.tag = "EnemyHitter";
		rock.AddComponent<SphereCollider>();
		rock.AddComponent<Rigidbody>().useGravity = false;
		rock.transform.position = new Vector3(3, 0, 0);
		rock.rigidbody.velocity = new Vector3(-50, 0, 0);
		var states = new List<string> { "Sleeping" };
		for (int i = 0; i < 300; i++)
		{
			Engine.Frame();
			string now = sloth.fsm.GetCurrentStateType().Name;
			// Only changes are appended, so the list is the order of distinct states over the 300
			// frames.
			if (now != states[states.Count - 1])
				states.Add(now);
		}
		Assert.Equal(new[] { "Sleeping", "WakingUp", "Scratching", "GoingToSleep", "Sleeping" }, states);
	}

	[Fact]
	public void EachSlothScratchesItsOwnLoopsAndScratchesOnWhileSpidyIsNearIt()
	{
		Engine.Reset();
		GameObject spidy = null;
		Dormilon once = null, thrice = null;
		Engine.Build(() =>
		{
			spidy = new GameObject("Player Spidy");
			spidy.transform.position = new Vector3(300, 0, 0);
			// Both sloths are at least 140 away from Spidy at x 300, outside their bounds of 5
			// either side.
			once = Sloth(new Vector3(100, 0, 0));
			thrice = Sloth(new Vector3(160, 0, 0));
			thrice.loopsScratching = 3;
		});
		Engine.Frames(2);
		// Struck a little apart, they scratch at once, each for its own loops.
		Strike(once);
		Engine.Frames(15);
		Strike(thrice);
		int[] scratching = new int[2];
		for (int i = 0; i < 300; i++)
		{
			Engine.Frame();
			scratching[0] += once.fsm.GetCurrentStateType().Name == "Scratching" ? 1 : 0;
			scratching[1] += thrice.fsm.GetCurrentStateType().Name == "Scratching" ? 1 : 0;
		}
		// The ranges expect about three times as many Scratching frames for the sloth set to three
		// loops as for the other.
		Assert.InRange(scratching[0], 45, 60);
		Assert.InRange(scratching[1], 145, 160);
		// Struck earlier and with fewer loops, the first sloth is back asleep by the end.
		Assert.Equal("Sleeping", once.fsm.GetCurrentStateType().Name);

		// With Spidy beside it, it scratches on.
		spidy.transform.position = new Vector3(102, 0, 0);
		// At x 102 Spidy is 2 from the first sloth, inside its bounds, so after this strike it
		// keeps scratching through 250 frames.
		Strike(once);
		Engine.Frames(250);
		Assert.Equal("Scratching", once.fsm.GetCurrentStateType().Name);
	}
}
