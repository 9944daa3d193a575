using UnityEngine;

// How Spidy died; SpidyAnimation plays the death that goes with it.
public enum DeathTypes
{
	FALL,
	IMPACT_GENERIC,
	IMPACTD,
	IMPACTI,
	IMPACTDOWN,
	IMPACTUP,
	TOXIC,
	UNDERWATER,
	WATERCONTACT
}

// The jump Spidy is doing: a plain jump, or one of the power-up jumps.
public enum JumpTypes
{
	NONE,
	SJUMP,
	AJUMP,
	JETPACK,
	BUBBLE
}

// Which way Spidy faces; his animations have a left ("I") and a right ("D") version.
public enum EMoveDirection
{
	LEFT,
	RIGHT
}

// A hit Spidy takes on contact: whether it kills at once, how much energy it takes, who did it and from where.
public class DamageInfo
{
	public bool instantKill;
	public int damagePoints;
	public GameObject damageSource;
	public Vector3 normal;

	public DamageInfo(bool instantKill, int damagePoints, GameObject damageSource, Vector3 normal)
	{
		this.instantKill = instantKill;
		this.damagePoints = damagePoints;
		this.damageSource = damageSource;
		this.normal = normal;
	}
}
