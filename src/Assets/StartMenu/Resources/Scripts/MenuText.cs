using UnityEngine;

/// <summary>
/// Label-driven text with an optional drop shadow. Expects a child named "TextMain"; a child named
/// "TextShadow" is optional, and every shadow access is guarded for its absence.
/// </summary>
public class MenuText : MonoBehaviour {

    public string Label;  //Just set the file asociated to hook to the text

    private Material materialTextDefault, materialTextDefaultShadow;
    private Material materialTextSelected, materialTextSelectedShadow;
	private Material materialTextDisabled, materialTextDisabledShadow;
    private MeshRenderer mainTextMR, shadowTextMR;
    private TextMesh mainTextTM, shadowTextTM;
    public Vector3 shadowDisplacement;
    public TextAlignment Alignment;
    public TextAnchor Anchor;   
    /// <summary>
    /// Thousands separator used by Formatting, not a decimal mark. Awake chooses it once from the
    /// system language.
    /// </summary>
    private string m_decimalSpot;

#region PUBLIC_FUNCTIONS
    
    //-------- Material
    /// Change the associated materials to the default state
    public void AssignDefaultMaterials(Material mat, Material mat_sh)
    {        
        materialTextDefault = mat;
        materialTextDefaultShadow = mat_sh;
    }
    /// Change the associated materials to the selected state
    public void AssignSelectedMaterials(Material mat, Material mat_sh)
    {        
        materialTextSelected = mat;
        materialTextSelectedShadow = mat_sh;
    }
    /// Change the associated materials to the disabled state
    public void AssignDisabledMaterials(Material mat, Material mat_sh)
    {        
        materialTextDisabled = mat;
        materialTextDisabledShadow = mat_sh;
    }

    
    //-------- Text 
    /// Query the Language singleton to change the text in the label
    public void AssignLocalizedText(string label)
    {
		// The same key is looked up for both meshes, so the main text and the shadow always show
		// identical text.
		if (mainTextTM != null) { mainTextTM.text = Language.Get(label); } 
        if (shadowTextTM != null) { shadowTextTM.text = Language.Get(label); }
    }    
    /// Change the text in the label normally
    public void AssignText(string text)
    {
        if (mainTextTM != null) { mainTextTM.text = (text); } 
        if (shadowTextTM != null) { shadowTextTM.text = (text); }
    }        
    /// Change the text in the label normally and formatting it with a separator each 3 digits
    public void AssignValue(long val)
    {
        string text = Formatting(val);
        if (mainTextTM != null) { mainTextTM.text = text; } 
        if (shadowTextTM != null) { shadowTextTM.text = text; }
    }

    //-------- Misc
    public void UpdateCustomInspectorData()
    {
        // Editor-side refresh of the child meshes from the inspector fields. Throws if there is no
        // "TextMain" child.
        GameObject obj = transform.Find("TextMain").gameObject;
        TextMesh tmm = obj.GetComponent<TextMesh>();
        Vector3 init = obj.transform.localPosition;
        TextMesh tms = null;

        Transform t = transform.Find("TextShadow");
        if (t)
        {
            obj = t.gameObject;
            tms = obj.GetComponent<TextMesh>();
            // The offset is added to the main text's position, not to the shadow's own, so
            // repeated calls don't accumulate.
            obj.transform.localPosition = init + new Vector3(shadowDisplacement.x, shadowDisplacement.y, shadowDisplacement.z);
            
        }
            
        if (tmm != null) { tmm.text = Language.Get(Label); tmm.alignment = Alignment; tmm.anchor = Anchor; }
        if (tms != null) { tms.text = Language.Get(Label); tms.alignment = Alignment; tms.anchor = Anchor; }        
    }

    /// Change the materials to the default state    
    public void SetDefault()
    {
        if (mainTextMR != null) { mainTextMR.material = materialTextDefault; }
        if (shadowTextMR != null) { shadowTextMR.material = materialTextDefaultShadow; }
    }
    /// Change the materials to the selected state    
    public void SetSelected()
    {
        if (mainTextMR != null) { mainTextMR.material = materialTextSelected; }
        if (shadowTextMR != null) { shadowTextMR.material = materialTextSelectedShadow; }
    }
    /// Change the materials to the disabled state    
    public void SetDisabled()
    {
        if (mainTextMR != null) { mainTextMR.material = materialTextDisabled; }
        if (shadowTextMR != null) { shadowTextMR.material = materialTextDisabledShadow; }
    }
    /// Get the width of the text in units
    public float GetWidth()
    {
        // Width of the main text's renderer bounds in world units. The shadow is not included.
        return mainTextTM.GetComponent<Renderer>().bounds.size.x; 
    }
#endregion

#region PRIVATE_FUNCTIONS
    /// Mandatory function to setup component's members
    private void Awake()
    {
        // Spanish groups thousands with "."; every other language, listed or not, uses ",".
        switch (Application.systemLanguage)
	  {
	    case SystemLanguage.Spanish:
	      m_decimalSpot = ".";
	      break;
	    case SystemLanguage.English:
	    case SystemLanguage.French:
	    case SystemLanguage.German:
	    case SystemLanguage.Italian:
	    default:
	      m_decimalSpot = ",";
	      break;
	  }
        //-- Get components
        GameObject obj = transform.Find("TextMain").gameObject;
        mainTextMR = obj.GetComponent<MeshRenderer>();
        mainTextTM = obj.GetComponent<TextMesh>();
        mainTextTM.text = Language.Get(Label);

        Vector3 init = obj.transform.localPosition;

        Transform t = transform.Find("TextShadow");
        if (t)
        {
            obj = t.gameObject;
        }

        // The shadow references stay null when there is no TextShadow child, which the guarded
        // setters rely on.
        if (t)
        {
            shadowTextMR = obj.GetComponent<MeshRenderer>();
            shadowTextTM = obj.GetComponent<TextMesh>();
            obj.transform.localPosition = init + new Vector3(shadowDisplacement.x, shadowDisplacement.y, shadowDisplacement.z);

            shadowTextTM.text = Language.Get(Label);
        }
    }

    /// Change the alignment of the text
    public void SetAlignment(TextAlignment al)
    {
        Alignment = al;
        // The main text has no null check here, so this must only run after Awake has found
        // TextMain.
        mainTextTM.alignment = al;
        if (shadowTextTM != null) { shadowTextTM.alignment = al; }
    }
    /// Change the anchor of the text
    public void SetAnchor(TextAnchor an)
    {
        Anchor = an;
        mainTextTM.anchor = an;
        if (shadowTextTM != null) { shadowTextTM.anchor = an; }
    }

    /// Format a long numer with a separator each 3 digits
    string Formatting(long val)
    {
        string source = val.ToString();
        string newWord = string.Empty;
        
        int size = source.Length;
        // Position of the most significant digit counted from the right, skipping a minus sign.
        // This keeps a separator from going before the first digit or between it and the sign.
        int lastDigit = val < 0 ? size - 2 : size - 1;
        int n = 0;
        for (int i = size - 1; i >= 0; i--, n++)
        {
            newWord = source[i] + newWord;
            // n counts the digits already placed from the right, and a separator goes in front
            // after every third one (n = 2, 5, 8). Example: 123 stays "123" because n = 2 equals
            // lastDigit.
            if (n > 0 && n < lastDigit && (n + 1) % 3 == 0)
                newWord = m_decimalSpot + newWord;
        }
        return newWord;
    }
#endregion
}
