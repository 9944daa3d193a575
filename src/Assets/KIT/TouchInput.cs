/*
 * Component that, in Start, looks up the Joystick component on three assigned transforms (two
 * sticks and a jump button) and exposes the results as public fields for other code. It only logs
 * a warning when a transform is unassigned or lacks a Joystick, and leaves the fields unset in
 * that case; Update does nothing.
 */
using UnityEngine;

public class TouchInput : MonoBehaviour {
	
	// Transformations
	public Transform leftAnalogTransform;
	public Transform rightAnalogTransform;
    public Transform jumpButtonTransform;
	
	// Joysticks (touch controls)
	[HideInInspector] public Joystick leftAnalog;
	[HideInInspector] public Joystick rightAnalog;
    [HideInInspector] public Joystick jumpButton;

	//--------------------------------------------------

	void Start () {
		
		// All three transforms must be set, otherwise no lookup is done at all.
		if(leftAnalogTransform != null && rightAnalogTransform != null && jumpButtonTransform != null) {
			
            leftAnalog = leftAnalogTransform.GetComponent<Joystick>();
            rightAnalog = rightAnalogTransform.GetComponent<Joystick>();
            jumpButton = jumpButtonTransform.GetComponent<Joystick>();

            if (leftAnalog == null || rightAnalog == null || jumpButton == null)
                Debug.LogWarning("Analog transforms must have a joystick behaviour attached!");
            else { 
			
                }
		}
		else {
			
			Debug.LogWarning("Analog transforms must be not null!",gameObject);
		}
		
		
		
	}
	
	//--------------------------------------------------

	void Update () {

	}
}
