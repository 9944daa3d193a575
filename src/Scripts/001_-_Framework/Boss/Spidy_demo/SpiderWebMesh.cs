using UnityEngine;

// One thread of web shot by Spidy: a chain of ThreadNodes from the launch point to the hit point.
public class SpiderWebMesh
{
	public delegate void OnLaunchedDelegate(SpiderWebMesh thread);

	public event OnLaunchedDelegate OnLaunched;

	public RaycastHit HitInfo;
	public Rigidbody HitRigidbody;
	public GameObject DummyDraged;
	public bool IsSplited;

	public void SetThreadPrefab(GameObject thread, GameObject drop)
	{
		throw new System.NotImplementedException();
	}

	public void LaunchThread(SpiderWebPool pool, Material headGlowMaterial, Material threadMaterial, Material threadGlowMaterial, Material dropMaterial, Material dropGlowMaterial, Material couplingMaterial, Vector3 launchPos, Vector3 endPos)
	{
		throw new System.NotImplementedException();
	}

	public void AddChild(GameObject child)
	{
		throw new System.NotImplementedException();
	}

	public void Update(Transform spidy)
	{
		throw new System.NotImplementedException();
	}

	public GameObject GetNode(int nNode)
	{
		throw new System.NotImplementedException();
	}

	public Vector3 GetFirstNodePosition()
	{
		throw new System.NotImplementedException();
	}

	public float GetAngleLastNode()
	{
		throw new System.NotImplementedException();
	}

	public void LinkLastNode(GameObject dummy)
	{
		throw new System.NotImplementedException();
	}

	public void SplitThread(int nNode)
	{
		throw new System.NotImplementedException();
	}

	public float GetLength()
	{
		throw new System.NotImplementedException();
	}

	public void ChangeLength(float offset)
	{
		throw new System.NotImplementedException();
	}

	public Vector3 GetVelocity()
	{
		throw new System.NotImplementedException();
	}

	public void SetVelocity(Vector3 velocity)
	{
		throw new System.NotImplementedException();
	}

	public void AddForce(Vector3 force)
	{
		throw new System.NotImplementedException();
	}

	public void StartFade()
	{
		throw new System.NotImplementedException();
	}

	public bool FadeMaterials()
	{
		throw new System.NotImplementedException();
	}

	public void Delete()
	{
		throw new System.NotImplementedException();
	}
}
