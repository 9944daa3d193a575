/*
 * Turns off web thread splitting while this power-up is active, keeping the earlier setting and
 * putting it back on restore; the interface text shows the time left only while active.
 */
using System;

[Serializable]
public class PowerUpUnbreakableSpiderWeb : PowerUpBase {

	/// <summary>
	/// Holds disableSplitThread as it was before activation, so Restore brings back that value
	/// instead of forcing false.
	/// </summary>
	private bool lastUnbreakableSpiderWebState;

	public PowerUpUnbreakableSpiderWeb() : base() {
		powerUpType = PowerUpType.UnbreakableSpiderWeb;
	}
	
	public override void Update(PowerUpInterface powerUpInterface) {
		base.Update(powerUpInterface);
	}
	
	public override bool Activate(SpidyController spidyCont){
		if (!base.Activate(spidyCont)) return false; // Some common checks first
		// Stops a repeated Activate from overwriting the saved value with true.
		if (!bActivated){
			bActivated = true;
			lastUnbreakableSpiderWebState = spidyCont.webController.disableSplitThread;
			spidyCont.webController.disableSplitThread = true;
		}
		return true;
	}
	
	public override void Restore (){
		base.Restore ();
		if (bActivated){
			spidyController.webController.disableSplitThread = lastUnbreakableSpiderWebState;
			bActivated = false;
		}
	}
	
	public override void UpdateTextInterface(PowerUpInterface powerUpInterface){
		
		// While inactive, the empty string clears the power-up text.
		string text = string.Empty;
		if (bActivated){
			text = "Power up UnbreakableSpiderWeb\n";
			text += GetTimeLeftString();
		}
		
		powerUpInterface.SetPowerUpText(text);
	}
}
