/*
 * Component whose cut method only writes a fixed message to the Unity console.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/NPC/Thread cutter")]
public class ThreadCutter : MonoBehaviour
{
	private bool cutActivated;
	
	public ThreadCutter()
	{
		
	}
	
	
	public void CutThread()
	{
		Debug.Log("Hilo cortado");
	}
}
