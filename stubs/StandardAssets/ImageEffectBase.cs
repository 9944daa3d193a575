// Stand-in for Unity's Standard Assets ImageEffectBase: the base of a camera image effect with its shader's material.
using UnityEngine;

[RequireComponent(typeof(Camera))]
[AddComponentMenu("")]
public class ImageEffectBase : MonoBehaviour
{
	public Shader shader;
	private Material m_Material;

	protected virtual void Start()
	{
		if (!shader)
			enabled = false;
	}

	protected Material material
	{
		get
		{
			if (m_Material == null)
				m_Material = new Material(shader);
			return m_Material;
		}
	}

	protected virtual void OnDisable()
	{
		if (m_Material)
			DestroyImmediate(m_Material);
	}
}
