using UnityEngine;

// A collider taken off an object that follows a spline; owner is that object.
public class SplineDetachedCollider : MonoBehaviour
{
	public GameObject owner;
}
