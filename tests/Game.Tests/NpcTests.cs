/*
 * Runs two enemy scripts through the engine loop: a damage receiver is struck by thrown rocks
 * until its lives run out, and look-at scripts are checked to keep turning toward the object named
 * as the player. Each test resets the world, builds its objects inside Engine.Build, then advances
 * frames before asserting.
 */
using UnityEngine;
using Xunit;

public class NpcTests
{
	static void Hit(Vector3 at)
	{
		// Spawns a gravity-free sphere tagged EnemyHitter 1.4 units on the +x side of the target,
		// moving at -10 along x so it travels into the target during the three frames, then
		// removes it so the next hit starts fresh.
		GameObject rock = new GameObject("Rock");
		rock.tag = "EnemyHitter";
		rock.transform.position = at + new Vector3(1.4f, 0, 0);
		rock.AddComponent<SphereCollider>();
		rock.AddComponent<Rigidbody>().useGravity = false;
		rock.rigidbody.velocity = new Vector3(-10, 0, 0);
		Engine.Frames(3);
		Object.DestroyImmediate(rock);
	}

	[Fact]
	public void ADamageReceiverFallsAsARagdollAfterItsLastLife()
	{
		Engine.Reset();
		GenericNPCDamageReceiver npc = null;
		Engine.Build(() =>
		{
			GameObject go = new GameObject("Bug");
			go.AddComponent<BoxCollider>();
			npc = go.AddComponent<GenericNPCDamageReceiver>();
			npc.life = 2;
		});
		Hit(Vector3.zero);
		Assert.True(npc.alive);
		Assert.Null(npc.rigidbody);
		Hit(Vector3.zero);
		Assert.False(npc.alive);
		Assert.False(npc.rigidbody.isKinematic);
		Assert.Equal(Layers.IgnoreCollisions, npc.gameObject.layer);
		Assert.True(npc.rigidbody.velocity.y > 0f);
	}

	[Fact]
	public void LookAtPlayerKeepsPointingAtItsTarget()
	{
		Engine.Reset();
		GameObject player = null, eye = null, side = null;
		Engine.Build(() =>
		{
			player = new GameObject("Player Spidy");
			player.transform.position = new Vector3(10, 0, 0);
			eye = new GameObject("Eye");
			eye.AddComponent<LookAtPlayer>();
			// One that points its right axis at him, to his left.
			side = new GameObject("Side");
			side.transform.position = new Vector3(-10, 0, 0);
			side.AddComponent<LookAtPlayer>().lookAtAxis = LookAtPlayer.Axis.Right;
		});
		Engine.Frames(2);
		Assert.True(Vector3.Distance(eye.transform.forward, Vector3.right) < 0.01f);
		Assert.True(Vector3.Distance(side.transform.right, Vector3.right) < 0.01f);
		// From (-10,0,0) the side object's right axis must now aim along (10,10,0), hence the
		// normalized (1,1,0); the eye at the origin must aim straight up.
		player.transform.position = new Vector3(0, 10, 0);
		Engine.Frames(10);
		Assert.True(Vector3.Distance(eye.transform.forward, Vector3.up) < 0.01f);
		Assert.True(Vector3.Distance(side.transform.right, new Vector3(1, 1, 0).normalized) < 0.01f);
	}
}
