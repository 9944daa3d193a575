using UnityEngine;

// An object shown only on the platforms listed (on every one when the list is empty).
public class PlatformDependent : MonoBehaviour
{
	public RuntimePlatform[] platforms = new RuntimePlatform[0];

	// The scene or resource that stands for name on this platform: the PC build uses the plain names.
	public static string GetSpecificResourceName(string name)
	{
		return name;
	}

	public void ApplyPlatformDependentVisibility()
	{
		gameObject.SetActiveRecursively(platforms.Length == 0 || System.Array.IndexOf(platforms, Application.platform) >= 0);
	}
}
