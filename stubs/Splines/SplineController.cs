// Stand-in for the spline package's SplineController (Enigma's copy, with OnRespawn): moves its object along the nodes under SplineRoot, straight from node to node.
using System.Collections.Generic;
using UnityEngine;

public class SplineController : MonoBehaviour
{
	public GameObject SplineRoot;
	public float Duration = 10;
	public int WrapMode;	// an eWrapMode as Unity stores it (ONCE 0, LOOP 1); src's Enum.cs declares it, out of this assembly's reach
	public bool AutoStart = true;

	Transform[] nodes;
	float time;
	bool running;

	void Start()
	{
		if (AutoStart)
			FollowSpline();
	}

	void Update()
	{
		if (!running)
			return;
		time += Time.deltaTime;
		if (time >= Duration)
		{
			if (WrapMode == 1 && Duration > 0f)
				time %= Duration;
			else
			{
				time = Duration;
				running = false;
			}
		}
		Place();
	}

	// Starts from the first node; a path already running goes on (callers repeat the call every frame).
	public void FollowSpline()
	{
		if (running || Nodes().Length == 0)
			return;
		time = 0f;
		running = true;
		Place();
	}

	// Back to the first node, stopped; a self-starting path starts again.
	public void OnRespawn()
	{
		running = false;
		time = 0f;
		Place();
		if (AutoStart)
			FollowSpline();
	}

	void Place()
	{
		Transform[] n = Nodes();
		if (n.Length == 0)
			return;
		if (n.Length == 1)
		{
			transform.position = n[0].position;
			return;
		}
		float f = Duration > 0f ? Mathf.Clamp01(time / Duration) * (n.Length - 1) : n.Length - 1;
		int i = Mathf.Min((int)f, n.Length - 2);
		transform.position = Vector3.Lerp(n[i].position, n[i + 1].position, f - i);
	}

	// The root's descendants in name order, as the package collects them.
	Transform[] Nodes()
	{
		if (nodes == null)
		{
			List<Transform> list = new List<Transform>();
			if (SplineRoot != null)
			{
				list.AddRange(SplineRoot.GetComponentsInChildren<Transform>(true));
				list.Remove(SplineRoot.transform);
			}
			list.Sort((a, b) => a.name.CompareTo(b.name));
			nodes = list.ToArray();
		}
		return nodes;
	}
}
