using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DormilonTests
{
	static AnimationClip Clip(string name, float length)
	{
		return new AnimationClip { name = name, length = length };
	}

	[Fact]
	public void SnoresUntilAFastHitterStrikesThenScratchesAndSleepsAgain()
	{
		Engine.Reset();
		Dormilon sloth = null;
		Engine.Build(() =>
		{
			new GameObject("Player Spidy").transform.position = new Vector3(100, 0, 0);
			GameObject go = new GameObject("Sloth");
			go.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
			Animation anim = go.AddComponent<Animation>();
			foreach (string clip in new[] { "sleep", "wake", "scratch", "gosleep" })
				anim.AddClip(Clip(clip, 1f), clip);
			anim["sleep"].wrapMode = WrapMode.Loop;
			go.AddComponent<SoundCatalog>().audioClips = new[] { new AudioClip { name = "Sound_NPC_SlothSleeping_Snoring", length = 2f } };
			GameObject head = new GameObject("Head");
			head.AddComponent<SphereCollider>();
			head.transform.parent = go.transform;
			sloth = go.AddComponent<Dormilon>();
			sloth.head = head.transform;
			sloth.sleepingAnimation = "sleep";
			sloth.wakeUpAnimation = "wake";
			sloth.scratchAnimation = "scratch";
			sloth.goSleepAnimation = "gosleep";
			sloth.awareOfSipdyBounds = new Rect(-5, -5, 10, 10);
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
			if (now != states[states.Count - 1])
				states.Add(now);
		}
		Assert.Equal(new[] { "Sleeping", "WakingUp", "Scratching", "GoingToSleep", "Sleeping" }, states);
	}
}
