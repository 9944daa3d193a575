using UnityEngine;

// Spidy's current power-up: it runs while active and shows itself on the "ActivePowerUp" text.
public class PowerUpController : MonoBehaviour
{
	public PowerUpBase currentPowerUp;

	void Update()
	{
		if (currentPowerUp == null || !currentPowerUp.bActivated)
			return;
		GameObject text = Globals.game.GetActivePowerUp();
		currentPowerUp.Update(text != null ? text.GetComponent<PowerUpInterface>() : null);
	}

	public PowerUpType GetCurrentPowerUpType()
	{
		return currentPowerUp != null && currentPowerUp.bActivated ? currentPowerUp.powerUpType : PowerUpType.None;
	}

	public void RestoreCurrentPowerUp()
	{
		if (currentPowerUp != null)
			currentPowerUp.Restore();
	}
}
