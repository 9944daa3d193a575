using UnityEngine;

// The PC game's licence and sign-in, which are Steam's.
public class DRM_Manager : MonoBehaviour
{
	public bool IsCurrentUserOnline()
	{
		throw new System.NotImplementedException();
	}

	public void EvaluateSignOutEvent()
	{
		throw new System.NotImplementedException();
	}

	public void ShowMarketPlaceUI()
	{
		throw new System.NotImplementedException();
	}

	public void CheckTrialFullLicense()
	{
		throw new System.NotImplementedException();
	}

	public void CheckGameTitleVersion(bool value)
	{
		throw new System.NotImplementedException();
	}
}
