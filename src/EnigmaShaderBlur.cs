/*
 * Before its camera renders, copies each listed object's ScreenRenderTexture image into the
 * camera's target texture through the assigned material, using a single zero-offset tap. It also
 * lets callers switch camera parallax on or off across those same objects. A hidden alpha-blend
 * material is built lazily from embedded shader source and shared by all instances.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("- Enigma -/System/Blur")]
public class EnigmaShaderBlur : MonoBehaviour
{	
    public float horizonLine;
    public Transform[] screenRenderTextures;

    private static Material m_Material;
    public Material mat = null;	
	
	/// <summary>
	/// Shader source for a transparent Lambert surface shader that multiplies the texture by _Color
	/// and blends by alpha with depth writes off, falling back to Transparent/VertexLit.
	/// </summary>
	static string blendMaterialString =
		"Shader \"BlendBlurMaterial\" {\n" +
	    "\tProperties {\n" +
	    "\t\t_Color (\"Main Color\", Color) = (1,1,1,1)\n" +
	    "\t\t_MainTex (\"Base (RGB) Trans (A)\", 2D) = \"white\" {}\n" +
	    "\t}\n" +
		"SubShader {\n" +
		"\tTags {\"Queue\"=\"Transparent\" \"IgnoreProjector\"=\"True\" \"RenderType\"=\"Transparent\"}\n" +  
		"\tLOD 200\n" +
		"\tColorMask RGBA\n" +
		"\tZWrite Off\n" +
		"\tBlend SrcAlpha OneMinusSrcAlpha\n" +
		"\n" +
		"CGPROGRAM\n" +
		"#pragma surface surf Lambert decal:blend\n" +
		"\n" +
		"sampler2D _MainTex;\n" +
		"fixed4 _Color;\n" +
		"\n" +
		"struct Input {\n" +
		"\tfloat2 uv_MainTex;\n" +
		"};\n" +
		"\n" +
		"void surf (Input IN, inout SurfaceOutput o) {\n" +
		"\tfixed4 c = tex2D(_MainTex, IN.uv_MainTex) * _Color;\n" +
		"\to.Albedo = c.rgb;\n" +
		"\to.Alpha = c.a;\n" +
		"}\n" +
		"ENDCG\n" +
		"}\n" +
		"\n" +
		"Fallback \"Transparent/VertexLit\"\n" +
		"}";

    protected static Material material
    {
        get
        {
            // Built on first access and then shared by every instance through the static field;
            // HideAndDontSave keeps the material and its shader out of the hierarchy and out of
            // saved scenes.
            if (m_Material == null)
            {
                m_Material = new Material(blendMaterialString);
                m_Material.hideFlags = HideFlags.HideAndDontSave;
                m_Material.shader.hideFlags = HideFlags.HideAndDontSave;
            }
            return m_Material;
        }
    }
	// Use this for initialization
	void Start ()
	{
	}
	// Update is called once per frame
    void Update()
    {

    }
	
    /// <summary>
    /// Assumes every entry has a ScreenRenderTexture component, unlike OnPreRender, which skips
    /// entries without one.
    /// </summary>
    public void EnableParallax(bool bEnable)
    {
        foreach (Transform screenRenderTexture in screenRenderTextures)
        {
            ScreenRenderTexture SRT = screenRenderTexture.GetComponent<ScreenRenderTexture>();
            SRT.enableCameraParallax = bEnable;
        }
    }

    void OnPreRender()
    {
        Camera cam = GetComponent<Camera>();
        // Nothing is drawn when this object has no Camera.
        if(cam)
        {
            foreach (Transform screenRenderTexture in screenRenderTextures)
            {
                ScreenRenderTexture SRT = screenRenderTexture.GetComponent<ScreenRenderTexture>();
                if(SRT != null)
                {
                    // A single tap at offset (0,0) samples each texel once without shifting, so
                    // this is a plain copy through mat rather than a spread of samples.
                    Vector2[] vDir ={ new Vector2(0, 0) };
                    Graphics.BlitMultiTap(SRT.GetRenderTexture(), cam.targetTexture, mat, vDir);
                }
            }
        }
    }
}
