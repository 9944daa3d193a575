/*
 * Modal trophy popup: Start caches the text and image under "Elements" and hides everything,
 * ShowWindow picks the material and localized text for a trophy, switches the pad to UI mode and
 * pauses the game, and HideWindow reverses those steps. While shown, Update closes it on OK or
 * opens the marketplace UI.
 */
using UnityEngine;

public class TrophyDemoScreen : MonoBehaviour
{
    /// <summary>
    /// Each value's position matches its index into trophyMat, which is set in ShowWindow.
    /// </summary>
    public enum EnumTrophies
    {
        SCORE150000,
        FIRST10INROW
    }

    private GameObject m_elements;
    public Material[] trophyMat = new Material[2];

    private TextMesh m_textMesh;
    private MeshRenderer m_TrophyMeshRenderer;

    void Start()
    {
        m_elements = transform.Find("Elements").gameObject;
        GameObject trophyTextObj = m_elements.transform.Find("TrophyText").gameObject;
        m_textMesh = trophyTextObj.GetComponent<TextMesh>();
        GameObject trophyImageObj = m_elements.transform.Find("TrophyImage").gameObject;
        m_TrophyMeshRenderer = trophyImageObj.GetComponent<MeshRenderer>();
        // Starts hidden, so Update runs only while ShowWindow has it active.
        gameObject.SetActiveRecursively(false);
    }

    void Update()
    {
        if (Globals.game.GetPad().GetUIOk())
        {
            HideWindow();
        }
        // Check for marketplace.
        else if (Globals.game.GetPad().GetUIPrev() || Globals.game.GetPad().GetUIY())
        {
            Globals.game.dManager.GetComponent<DRM_Manager>().ShowMarketPlaceUI();
        }
    }

    public void ShowWindow(EnumTrophies trophyType)
    {
        Globals.game.GetPad().SetUIMode();

        switch (trophyType)
        {
            case EnumTrophies.SCORE150000:
                m_TrophyMeshRenderer.material = trophyMat[0];
                m_textMesh.text = Language.Get("DEMO_TROPHY_1");
                break;
            case EnumTrophies.FIRST10INROW:
                m_TrophyMeshRenderer.material = trophyMat[1];
                m_textMesh.text = Language.Get("DEMO_TROPHY_2");
                break;
        }

        // Turning the hierarchy on activates every child, so each PlatformDependent then reapplies
        // its own visibility.
        SetActivate(gameObject, true);
        Globals.game.PauseGame();
    }

    private void SetActivate(GameObject obj, bool activate)
    {
        obj.SetActiveRecursively(activate);
        if (activate)
        {
            if (obj.GetComponent<PlatformDependent>() != null)
            {
                obj.GetComponent<PlatformDependent>().ApplyPlatformDependentVisibility();
            }
            // GetComponentsInChildren also returns the root's own component, so the root's
            // visibility is applied again here.
            PlatformDependent[] childs = obj.GetComponentsInChildren<PlatformDependent>();
            foreach (PlatformDependent child in childs)
            {
                child.ApplyPlatformDependentVisibility();
            }
        }
    }

    public void HideWindow()
    {
        gameObject.SetActiveRecursively(false);
        Globals.game.ResumeGame();
        // Always returns the pad to game mode, whatever mode it had before ShowWindow.
        Globals.game.GetPad().SetGameMode();
    }
}
