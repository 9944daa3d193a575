using UnityEngine;
using System.Collections.Generic;

// Pool of the thread and drop objects the web threads are built from.
public class SpiderWebPool : MonoBehaviour
{
	private const int INITIAL_SIZE = 30;

	private Dictionary<GameObject, Stack<GameObject>> free = new Dictionary<GameObject, Stack<GameObject>>();

	public void Init(GameObject thread, GameObject drop)
	{
		Fill(thread);
		Fill(drop);
	}

	private void Fill(GameObject prefab)
	{
		free[prefab] = new Stack<GameObject>();
		for (int i = 0; i < INITIAL_SIZE; i++) {
			Release(prefab, (GameObject)Instantiate(prefab));
		}
	}

	// An object made from the prefab, active.
	public GameObject Take(GameObject prefab)
	{
		// The pool grows past INITIAL_SIZE when empty. The prefab must be one given to Init, or
		// the lookup throws.
		Stack<GameObject> objects = free[prefab];
		GameObject obj = objects.Count > 0 ? objects.Pop() : (GameObject)Instantiate(prefab);
		obj.SetActiveRecursively(true);
		return obj;
	}

	/// <summary>
	/// Objects must go back under the prefab they were taken for.
	/// </summary>
	public void Release(GameObject prefab, GameObject obj)
	{
		obj.SetActiveRecursively(false);
		free[prefab].Push(obj);
	}
}
