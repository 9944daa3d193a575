using UnityEngine;

// Pool of the thread and drop objects the web threads are built from.
public class SpiderWebPool : MonoBehaviour
{
	public void Init(GameObject thread, GameObject drop)
	{
		throw new System.NotImplementedException();
	}
}
