/*
 * Builds small scenes of a box zone and a sphere body, steps them with Engine.Frames and checks
 * the body's constant force, position or velocity as it enters, stays in or leaves the zone.
 */
using UnityEngine;
using Xunit;

// Wind, vortex and water zones acting on the bodies that cross them.
public class ZoneTests
{
	static T Zone<T>(Vector3 position, Vector3 size) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.transform.position = position;
		go.AddComponent<BoxCollider>().size = size;
		return go.AddComponent<T>();
	}

	static Rigidbody Body(Vector3 position)
	{
		GameObject go = new GameObject("Body");
		go.transform.position = position;
		go.AddComponent<SphereCollider>();
		Rigidbody body = go.AddComponent<Rigidbody>();
		// Gravity is off so only zone forces move the body; the water test turns it back on.
		body.useGravity = false;
		return body;
	}

	[Fact]
	public void WindPushesABodyWhileItIsInsideOnly()
	{
		Engine.Reset();
		Engine.Build(() => Zone<WindTriggered>(Vector3.zero, new Vector3(4, 4, 4)).WindMagnitude = 18f);
		// The box spans x from -2 to 2 and the default sphere radius is 0.5, so the body starts
		// just outside, drifts in, and has left entirely past x = 2.5.
		Rigidbody body = Body(new Vector3(-2.6f, 0, 0));
		body.velocity = new Vector3(10, 0, 0);
		Engine.Frames(3);
		Assert.True(body.constantForce.force == new Vector3(10, 0, 0));
		Engine.Frames(60);
		Assert.True(body.transform.position.x > 3f);
		Assert.Equal(Vector3.zero, body.constantForce.force);
	}

	[Fact]
	public void AVortexPullsTowardsItsCentreChild()
	{
		Engine.Reset();
		Engine.Build(() =>
		{
			WindVortexTriggered vortex = Zone<WindVortexTriggered>(Vector3.zero, new Vector3(10, 10, 10));
			vortex.WindMagnitude = 5f;
			GameObject centre = new GameObject("Vortex");
			centre.transform.parent = vortex.transform;
			centre.transform.localPosition = new Vector3(0, 3, 0);
		});
		Rigidbody body = Body(new Vector3(0, -2, 0));
		Engine.Frames(2);
		// The expected force points from the body at y = -2 to the child at y = 3.
		Assert.True(body.constantForce.force == new Vector3(0, 5, 0));
	}

	[Fact]
	public void AFloaterIsPushedUpUnderTheSurfaceAndFallsOutsideTheWater()
	{
		Engine.Reset();
		FloaterPhysicsRaycast floater = null;
		Engine.Build(() =>
		{
			// The water box spans y from -10 to 0, so the body at y = -3 starts submerged.
			Zone<WaterZone>(new Vector3(0, -5, 0), new Vector3(10, 10, 10));
			Rigidbody body = Body(new Vector3(0, -3, 0));
			body.useGravity = true;
			floater = body.gameObject.AddComponent<FloaterPhysicsRaycast>();
			floater.bPoints = new[] { body.transform };
		});
		Engine.Frames(10);
		Assert.True(floater.rigidbody.velocity.y > 0f);
		// At x = 20 the body lies outside the box's x range of -5 to 5.
		floater.transform.position = new Vector3(20, 5, 0);
		floater.rigidbody.velocity = Vector3.zero;
		Engine.Frames(10);
		Assert.True(floater.rigidbody.velocity.y < -1f);
	}
}
