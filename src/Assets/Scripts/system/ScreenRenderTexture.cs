using UnityEngine;

// attach this script to the camera that has to render in a texture.
[AddComponentMenu("- Enigma -/System/Screen Render Texture")]
public class ScreenRenderTexture : MonoBehaviour
{
    public enum ParallaxMode
    {
        DontApplyParallax = 0,
        ApplyParallax = 1,
        FollowMainCamera = 2
    }

    private RenderTexture renderTex;

    public ParallaxMode parallaxMode = ParallaxMode.DontApplyParallax;

    [HideInInspector]
    public bool enableCameraParallax = true;

    private Camera mainCamera;
    private Vector3 initialMainCameraPosition;
    private Vector3 initialCameraPosition;

    public float xSpeedMultiplier = -0.7f;
    public float ySpeedMultiplier = -0.4f;


    private Vector3 lastMainCameraPosition; // used to compute delta camera speed.
    private Vector3 mainCamDeltaPosition; // used to compute delta camera speed.

    void Awake()
    {
    }

    void Start()
    {
        // create render texture
        renderTex = new RenderTexture(Screen.width, Screen.height, 0, RenderTextureFormat.ARGB32);
        renderTex.Create();

        // what camera you want to render to texture.
        camera.targetTexture = renderTex;

        // get references
        mainCamera = Camera.main;
    }

    void Update()
    {
    }

    /// <summary>
    /// Must run before rendering; until then the initial position is the zero vector, so the delta
    /// equals the main camera's absolute position.
    /// </summary>
    public void InitStartUpData()
    {
        lastMainCameraPosition = Camera.main.transform.position;

        // keep track of the initial position of the main and cube camera to compute parallax later
        initialMainCameraPosition = Camera.main.transform.position;
        if (parallaxMode == ParallaxMode.DontApplyParallax)
        {
            initialCameraPosition = camera.transform.position;
        }
        else
        {
            // Outside DontApplyParallax this camera is moved to the origin, and that origin
            // becomes its stored start.
            initialCameraPosition = camera.transform.position = new Vector3(0, 0, 0);
        }
    }

    public RenderTexture GetRenderTexture()
    {
        return renderTex;
    }

    // OnPreRender gets called before the camera starts rendering the scene.
    void OnPreRender()
    {
        // if it has created the render texture ...
        if (renderTex)
        {
            camera.targetTexture = renderTex;

            // we don't want the mini cube update if the parallax is disabled.
            if (!enableCameraParallax)
                return;

            // calculate parallax
            // compute delta cammera position
            mainCamDeltaPosition = mainCamera.transform.position - initialMainCameraPosition;

            if (ApplyParallax())
            {
                // apply parallax or not depending on parallaxMode variable
                Vector3 tmpVector = camera.transform.position;

                // Scales the main camera's total travel: with -0.7, moving it 10 units right puts
                // this camera at x 3; y keeps 0.6 of the travel.
                tmpVector.x = mainCamDeltaPosition.x * (1 + xSpeedMultiplier);
                tmpVector.y = mainCamDeltaPosition.y * (1 + ySpeedMultiplier);

                camera.transform.position = tmpVector;
            }

            // foor speculars/bump reflection
            if (IsInFollowMainCameraMode())
            {
                // Follow mode puts this camera back at its stored start every frame.
                camera.transform.position = initialCameraPosition;
            }

            // keep track of the position of the main camera
            lastMainCameraPosition = Camera.main.transform.position;
        }
    }


    private bool ApplyParallax()
    {
        return (parallaxMode == ParallaxMode.ApplyParallax);
    }

    private bool IsInFollowMainCameraMode()
    {
        return (parallaxMode == ParallaxMode.FollowMainCamera);
    }

    void OnDestroy()
    {
        if (renderTex != null)
        {
            renderTex.Release();
            // Release frees the GPU surface; Destroy removes the texture object itself.
            Destroy(renderTex);
        }
    }
}
