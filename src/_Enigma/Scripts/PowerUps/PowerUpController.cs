using UnityEngine;

// Spidy's current power-up.
public class PowerUpController : MonoBehaviour
{
	public PowerUpType GetCurrentPowerUpType()
	{
		throw new System.NotImplementedException();
	}

	public void RestoreCurrentPowerUp()
	{
		throw new System.NotImplementedException();
	}
}
