using System;
using UnityEngine;
using Xunit;

// Spidy in a level, by the keys of the host's bindings: walking, jumping, webs, damage, death and respawn.
public class SpidyTests
{
	static Type State(SpidyController spidy) { return spidy.stateMachine.GetCurrentStateType(); }

	static void Hold(string key, int frames)
	{
		Engine.Hold(key);
		Engine.Frames(frames);
		Engine.Hold();
	}

	static bool LaserShown()
	{
		return Array.Exists((LineRenderer[])GameObject.FindObjectsOfType(typeof(LineRenderer)), line => line.name == "laser_LaserSight0" && line.enabled);
	}

	static GameObject Box(string name, Vector3 position, Vector3 size, int layer, params Type[] components)
	{
		GameObject go = null;
		Engine.Build(() =>
		{
			go = new GameObject(name, components);
			go.AddComponent<BoxCollider>().size = size;
			go.transform.position = position;
			go.layer = layer;
		});
		return go;
	}

	// Hanging from the ceiling by a web shot with X.
	static SpidyController Hanging()
	{
		SpidyController spidy = Level.Play();
		Level.Press("X", 60);
		Assert.Equal(typeof(HangOnWeb_BhvSpidy), State(spidy));
		Assert.Equal(SpiderWebController.SpidyWebState.SpidyWebDraged, spidy.webController.State);
		return spidy;
	}

	[Fact]
	public void SpidyWalksJumpsLandsAndAFastFallStunsHim()
	{
		SpidyController spidy = Level.Play();
		Hold("Right", 30);
		Assert.True(spidy.transform.position.x > 8f);
		Assert.Equal(EMoveDirection.RIGHT, spidy.GetMovementDirection());
		Assert.True(spidy.animation.IsPlaying("WalkSlowD"));
		Hold("Left", 40);
		Assert.Equal(EMoveDirection.LEFT, spidy.GetMovementDirection());
		Engine.Frames(30);

		Level.Press("Return", 1);
		Assert.True(spidy.IsJumping());
		Engine.Frames(10);
		Assert.True(spidy.IsOnAir() && spidy.transform.position.y > 5f);
		while (spidy.IsOnAir())
			Engine.Frame();
		Assert.False(spidy.IsJumping());
		Assert.Equal(typeof(Ground_BhvSpidy), State(spidy));

		Level.Press("Return", 10);
		spidy.rigidbody.velocity = new Vector3(0, -100f, 0);
		while (spidy.IsOnAir())
			Engine.Frame();
		Assert.Equal(typeof(Stunned_BhvSpidy), State(spidy));
		Engine.Frames(30);
		Assert.Equal(typeof(Ground_BhvSpidy), State(spidy));
		Assert.Equal(100, spidy.CurrentLifePoints);
	}

	[Fact]
	public void AWebHooksTheCeilingAndSpidyClimbsSwingsAndLetsGo()
	{
		SpidyController spidy = Hanging();
		SpiderWebMesh web = spidy.webController.GetLastWeb();
		float length = web.GetLength();
		Hold("Up", 20);
		Assert.True(web.GetLength() < length - 5f);
		length = web.GetLength();
		Hold("Down", 20);
		Assert.True(web.GetLength() > length + 5f);
		float x = spidy.transform.position.x;
		Hold("Right", 20);
		Assert.True(spidy.transform.position.x > x && spidy.GetVelocity().x > 0);
		Level.Press("Return", 1);
		Assert.Equal(typeof(Ground_BhvSpidy), State(spidy));
		Assert.Equal(SpiderWebController.SpidyWebState.SpidyWebFree, spidy.webController.State);
		Engine.Frames(100);
		Assert.False(spidy.IsOnAir());
	}

	[Fact]
	public void AnAimedShotIntoNothingFliesFreeAndFades()
	{
		SpidyController spidy = Level.Play();
		spidy.transform.position = new Vector3(-44f, 3f, 0f);
		Hold("Left", 2);
		Engine.Frames(20);
		LaserSight laser = spidy.GetComponent<LaserSight>();
		Engine.Hold("C");
		Engine.Frame();
		Engine.Hold();
		Assert.Equal(typeof(WebAim_BhvSpidy), State(spidy));
		Assert.True(LaserShown());
		Assert.False(laser.drawPointOfContact);
		Engine.Frames(30);
		Assert.Equal(typeof(Ground_BhvSpidy), State(spidy));
		Assert.False(LaserShown());
		Assert.Equal(SpiderWebController.SpidyWebState.SpidyWebFree, spidy.webController.State);
		Assert.NotNull(GameObject.Find("Thread(Clone)"));
		Engine.Frames(120);
		Assert.Null(GameObject.Find("Thread(Clone)"));
	}
}
