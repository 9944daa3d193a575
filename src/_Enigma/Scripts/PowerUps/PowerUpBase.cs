using System;
using UnityEngine;

// Base of the power-ups Spidy can carry: its type, whether it is active, its time left and the controller it acts on.
[Serializable]
public class PowerUpBase
{
	public PowerUpType powerUpType;
	public bool bActivated;
	public SpidyController spidyController;
	public float duration = 10f;
	public float timeLeft;

	// The common checks: there is a Spidy to act on; the time starts running.
	public virtual bool Activate(SpidyController spidyCont)
	{
		if (spidyCont == null)
			return false;
		spidyController = spidyCont;
		timeLeft = duration;
		return true;
	}

	// Counts the time down, restores the power-up when it runs out and shows what is left.
	public virtual void Update(PowerUpInterface powerUpInterface)
	{
		if (!bActivated)
			return;
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0)
			Restore();
		if (powerUpInterface != null)
			UpdateTextInterface(powerUpInterface);
	}

	public virtual void Restore()
	{
		timeLeft = 0;
	}

	public virtual void UpdateTextInterface(PowerUpInterface powerUpInterface)
	{
		powerUpInterface.SetPowerUpText(string.Empty);
	}

	public string GetTimeLeftString()
	{
		return Mathf.CeilToInt(timeLeft).ToString() + " s";
	}
}
