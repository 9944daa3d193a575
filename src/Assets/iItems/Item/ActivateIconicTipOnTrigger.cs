/*
 * Trigger that, the first time an object tagged Player enters, shows the iconic tip window with a
 * material chosen by the last used control, then clears input state. OnRespawn re-arms it so it
 * can show again.
 */
using UnityEngine;


[AddComponentMenu("- Enigma -/Item/ActivateIconicTipOnTrigger (Trigger para activar Ventana de imágenes popup)")]
[RequireComponent (typeof(BoxCollider))]
[RequireComponent (typeof(DrawGizmoIcon))]
public class ActivateIconicTipOnTrigger : MonoBehaviour {

	private bool alreadyLaunched;
	
	public Material iconicTipMaterial;
	public Material iconicTipMaterial_PS3;
	public Material iconicTipMaterial_PC;

	private Material iconicTipMat;

    private bool swPadLastUsedControl = true;

    private void Awake()
    {
        alreadyLaunched = false;
    }
    
    // Update is called once per frame
	private void Update () {	
	
	}
	
	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player" && !alreadyLaunched) {
            //Comparativa de los materiales que aplicamos
            if (Globals.game != null && Globals.game.dManager != null)
            {
                // If the keyboard was used last, the PC material is chosen; otherwise, or when the
                // game or its manager is missing, the default material is used.
                if (Globals.game.dManager.GetPad().IsKeybLastUsedControl())
                {
                    iconicTipMat = iconicTipMaterial_PC;
                }
                else
                    iconicTipMat = iconicTipMaterial;
            }
            else
                iconicTipMat = iconicTipMaterial;           

            Globals.game.iconicTipScreen.ShowWindow(iconicTipMat);
			alreadyLaunched = true;

			// Clears input state so a press still held on entry reads as released once the window
			// is showing.
			Globals.game.GetPad().ResetInputAxes();

		}
	}
	
	
	public void OnRespawn()
	{
		alreadyLaunched = false;
	}
			
}
