using UnityEngine;

// The PC game's licence and sign-in, which are Steam's: DataManager asks Steam once, at start, and its answer stands.
public class DRM_Manager : MonoBehaviour
{
	private DataManager dManager;

	void Awake()
	{
		dManager = GetComponent<DataManager>();
	}

	// Online is signed in to Steam with the licence this build needs.
	public bool IsCurrentUserOnline()
	{
		return dManager.swSteamInitialized;
	}

	// Tells the player that this needs Steam; whoever asked hears OnSignedInAfterClosingSignInDialog if he is signed in by then.
	public void EvaluateSignOutEvent()
	{
		dManager.saveDataManager.OpenMessageDialog(SaveDataManager.ReturnCode.YouHaveNoSignedInLeaderboards, false, OnSignInDialogClosed);
	}

	void OnSignInDialogClosed()
	{
		if (!IsCurrentUserOnline())
			return;
		foreach (GameObject obj in FindObjectsOfType(typeof(GameObject)))
			if (obj.transform.parent == null)
				obj.BroadcastMessage("OnSignedInAfterClosingSignInDialog", SendMessageOptions.DontRequireReceiver);
	}

	// The game is sold on Steam's own store: nothing is offered or bought in the game.
	public void ShowMarketPlaceUI()
	{
	}

	// The licence Steam refused is not passed: its error is shown again, and its OK quits.
	public void CheckTrialFullLicense()
	{
		if (!IsCurrentUserOnline())
			dManager.SteamInicializationErrorProcessing();
	}

	// The title screen's version is the licence Steam answered with; showErrors tells the player when Steam refused it.
	public void CheckGameTitleVersion(bool showErrors)
	{
		if (showErrors && !IsCurrentUserOnline())
			dManager.SteamInicializationErrorProcessing();
	}
}
