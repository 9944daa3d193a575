using System;

// Base of the power-ups Spidy can carry: its type, whether it is active and the controller it acts on.
[Serializable]
public class PowerUpBase
{
	public PowerUpType powerUpType;
	public bool bActivated;
	public SpidyController spidyController;

	public virtual bool Activate(SpidyController spidyCont)
	{
		throw new NotImplementedException();
	}

	public virtual void Update(PowerUpInterface powerUpInterface)
	{
		throw new NotImplementedException();
	}

	public virtual void Restore()
	{
		throw new NotImplementedException();
	}

	public virtual void UpdateTextInterface(PowerUpInterface powerUpInterface)
	{
		throw new NotImplementedException();
	}

	public string GetTimeLeftString()
	{
		throw new NotImplementedException();
	}
}
