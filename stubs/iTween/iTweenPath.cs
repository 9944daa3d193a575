// Stand-in for iTween's iTweenPath (Visual Path Editor): the path's nodes as set in the inspector; nodeCount always agrees with them.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public List<Vector3> nodes = new List<Vector3>() { Vector3.zero, Vector3.zero };

	public int nodeCount
	{
		get { return nodes.Count; }
	}
}
