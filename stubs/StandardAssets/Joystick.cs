// Stand-in for the Standard Assets touch Joystick: there is no touch screen here, so it stays at rest.
using UnityEngine;

public class Joystick : MonoBehaviour
{
	public Vector2 position;
	public int tapCount;
}
