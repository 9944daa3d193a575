using UnityEngine;

/// <summary>
/// A script representing game interface logic.
/// </summary>
[AddComponentMenu("- Halcyon Works -/UI/Game Interface")]
public class GameInterface : MonoBehaviour {
	
	/// <summary>
	/// Use this for initialization.
	/// </summary>
	void Start () 
	{

	}
	
	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	void Update () 
	{	
		
	}
}
