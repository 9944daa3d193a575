/*
 * Builds on-screen numbers and short strings out of pooled glyph objects. Start looks up 95 glyph
 * templates in the scene (five color sets of 19 glyphs), records each glyph's collider width, and
 * clones MAX_INSTANCES inactive copies of each into per-glyph pools. CreateNumberObject turns a
 * long into text with a sign, group separators and an optional '%'. CreateStringObject then maps
 * each character to a pool, lays the clones left to right under a new root object and aligns them.
 * releaseDigits deactivates a root's glyphs and moves them back under the factory so later calls
 * can reuse them. charSet, isNegative and fontScale are fields that are set on each call and read
 * by the helpers.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("- Enigma -/UI/Number factory")]
public class NumberFactory : MonoBehaviour
{
    // Fields and Properties //
    // Declarations
    public enum Alignement { Left, Right, Center }

    /// <summary>
    /// The first five values select a block of 19 glyph slots at value times numCharactersTypes.
    /// GreenRed has no block of its own: GetDigitIdx picks the Red block for negative numbers and
    /// the Green block otherwise.
    /// </summary>
    public enum CharacterSet
    {
        Cyan = 0,
        Green = 1,
        Red = 2,
        Violet = 3,
        Blue = 4,

        GreenRed = 10
    }

    // Placeholder for how we create a new number.
    // Might create multiple classes or options instead.
    public class NumberFormat
    {
        public NumberFactory.Alignement alignement;
        /// <summary>
        /// On every create call the factory's own charSet field is overwritten from this value.
        /// </summary>
        public CharacterSet characterSet = CharacterSet.Green;
        /// <summary>
        /// Multiplied by 0.6 to give the font scale applied to each glyph, so 1.0 draws glyphs at
        /// 0.6 of their template size.
        /// </summary>
        public float scale = 1.0f;
        public int layer = Layers.IgnoreCollisions;
        public bool centerVertical = true;                                  // Center vertical   
        /// <summary>
        /// Looked up on the first character's template Animation; animationClip, when set, replaces
        /// the clip found by this name.
        /// </summary>
        public string animationClipName = "GUI_ScreenNumbers";              // AnimationName Default
        public AnimationClip animationClip;
        /// <summary>
        /// Zero and negative values never get a plus sign, but when true this also makes the
        /// separator pass treat the first character as a sign.
        /// </summary>
        public bool showPlusCaracter = true;                                // display + for positive number. Default: TRUE
        /// <summary>
        /// Appends a '%' glyph after the formatted number.
        /// </summary>
        public bool isAPercent;
    }

    // Public Member Data
    public bool initialized;

    // Private Member Data
    private GameObject[] numberPrefab = null;
    /// <summary>
    /// One pool of MAX_INSTANCES clones per glyph index; the entries stay null for glyphs whose
    /// template was not found in the scene.
    /// </summary>
    private GameObject[][] numberStore = null;
    /// <summary>
    /// Per-glyph round-robin cursor into numberStore, wrapped back to 0 when it reaches
    /// MAX_INSTANCES.
    /// </summary>
    private int[] storeUsageIndex = null;
    /// <summary>
    /// Collider width of each template, indexed like numberPrefab; GetDigitSizeFromIdx multiplies
    /// it by fontScale.
    /// </summary>
    private float[] charSize = null;
    private float fontScale = 1f;
    /// <summary>
    /// 19 glyph types per set times 5 sets sizes every per-glyph array, and a glyph index is the
    /// set offset plus the type.
    /// </summary>
    private int numCharactersTypes = 19;
    private int numCharactersSets = 5;
    private CharacterSet charSet = CharacterSet.GreenRed;
    /// <summary>
    /// Set by CreateNumberObject and read by GetDigitIdx for GreenRed, so a direct
    /// CreateStringObject call keeps the sign of the last number built.
    /// </summary>
    private bool isNegative = false;
    /// <summary>
    /// Up to this many copies of one glyph can be shown at once before the pool search starts
    /// taking clones that are already active.
    /// </summary>
    private int MAX_INSTANCES = 30;
    /// <summary>
    /// Inserted before every third digit by CreateNumberObject.
    /// </summary>
    private string m_decimalSpot;

    // Methods //
    public void Start()
    {
        // Runs before the charSize check, so a repeated Start still refreshes the separator:
        // Spanish gets '.' and every other language gets ','.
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

        // Templates and pools are built only once, so the lazy call from CreateNumberObject or a
        // repeated Start returns here.
        if (charSize != null)
        {
            return;
        }

        charSize = new float[numCharactersTypes * numCharactersSets];

        // Initializing the array
        numberPrefab = new GameObject[numCharactersTypes * numCharactersSets];
        // Slot order in each set must match GetDigitIdx: digits 0-9, then + - x, slot 13 (which
        // GetDigitIdx uses for a space), then . , : % /. Each set starts 19 slots after the
        // previous one.
        numberPrefab[0] = GameObject.Find("01_GUI_0");
        numberPrefab[1] = GameObject.Find("01_GUI_1");
        numberPrefab[2] = GameObject.Find("01_GUI_2");
        numberPrefab[3] = GameObject.Find("01_GUI_3");
        numberPrefab[4] = GameObject.Find("01_GUI_4");
        numberPrefab[5] = GameObject.Find("01_GUI_5");
        numberPrefab[6] = GameObject.Find("01_GUI_6");
        numberPrefab[7] = GameObject.Find("01_GUI_7");
        numberPrefab[8] = GameObject.Find("01_GUI_8");
        numberPrefab[9] = GameObject.Find("01_GUI_9");
        numberPrefab[10] = GameObject.Find("01_GUI_+");
        numberPrefab[11] = GameObject.Find("01_GUI_-");
        numberPrefab[12] = GameObject.Find("01_GUI_x");
        numberPrefab[13] = GameObject.Find("01_GUI__");
        numberPrefab[14] = GameObject.Find("01_GUI_.");
        numberPrefab[15] = GameObject.Find("01_GUI_,");
        numberPrefab[16] = GameObject.Find("01_GUI_:");
        numberPrefab[17] = GameObject.Find("01_GUI_%");
        numberPrefab[18] = GameObject.Find("01_GUI_/");

        numberPrefab[19] = GameObject.Find("02_GUI_0");
        numberPrefab[20] = GameObject.Find("02_GUI_1");
        numberPrefab[21] = GameObject.Find("02_GUI_2");
        numberPrefab[22] = GameObject.Find("02_GUI_3");
        numberPrefab[23] = GameObject.Find("02_GUI_4");
        numberPrefab[24] = GameObject.Find("02_GUI_5");
        numberPrefab[25] = GameObject.Find("02_GUI_6");
        numberPrefab[26] = GameObject.Find("02_GUI_7");
        numberPrefab[27] = GameObject.Find("02_GUI_8");
        numberPrefab[28] = GameObject.Find("02_GUI_9");
        numberPrefab[29] = GameObject.Find("02_GUI_+");
        numberPrefab[30] = GameObject.Find("02_GUI_-");
        numberPrefab[31] = GameObject.Find("02_GUI_x");
        numberPrefab[32] = GameObject.Find("02_GUI__");
        numberPrefab[33] = GameObject.Find("02_GUI_.");
        numberPrefab[34] = GameObject.Find("02_GUI_,");
        numberPrefab[35] = GameObject.Find("02_GUI_:");
        numberPrefab[36] = GameObject.Find("02_GUI_%");
        numberPrefab[37] = GameObject.Find("02_GUI_/");

        numberPrefab[38] = GameObject.Find("03_GUI_0");
        numberPrefab[39] = GameObject.Find("03_GUI_1");
        numberPrefab[40] = GameObject.Find("03_GUI_2");
        numberPrefab[41] = GameObject.Find("03_GUI_3");
        numberPrefab[42] = GameObject.Find("03_GUI_4");
        numberPrefab[43] = GameObject.Find("03_GUI_5");
        numberPrefab[44] = GameObject.Find("03_GUI_6");
        numberPrefab[45] = GameObject.Find("03_GUI_7");
        numberPrefab[46] = GameObject.Find("03_GUI_8");
        numberPrefab[47] = GameObject.Find("03_GUI_9");
        numberPrefab[48] = GameObject.Find("03_GUI_+");
        numberPrefab[49] = GameObject.Find("03_GUI_-");
        numberPrefab[50] = GameObject.Find("03_GUI_x");
        numberPrefab[51] = GameObject.Find("03_GUI__");
        numberPrefab[52] = GameObject.Find("03_GUI_.");
        numberPrefab[53] = GameObject.Find("03_GUI_,");
        numberPrefab[54] = GameObject.Find("03_GUI_:");
        numberPrefab[55] = GameObject.Find("03_GUI_%");
        numberPrefab[56] = GameObject.Find("03_GUI_/");

        numberPrefab[57] = GameObject.Find("04_GUI_0");
        numberPrefab[58] = GameObject.Find("04_GUI_1");
        numberPrefab[59] = GameObject.Find("04_GUI_2");
        numberPrefab[60] = GameObject.Find("04_GUI_3");
        numberPrefab[61] = GameObject.Find("04_GUI_4");
        numberPrefab[62] = GameObject.Find("04_GUI_5");
        numberPrefab[63] = GameObject.Find("04_GUI_6");
        numberPrefab[64] = GameObject.Find("04_GUI_7");
        numberPrefab[65] = GameObject.Find("04_GUI_8");
        numberPrefab[66] = GameObject.Find("04_GUI_9");
        numberPrefab[67] = GameObject.Find("04_GUI_+");
        numberPrefab[68] = GameObject.Find("04_GUI_-");
        numberPrefab[69] = GameObject.Find("04_GUI_x");
        numberPrefab[70] = GameObject.Find("04_GUI__");
        numberPrefab[71] = GameObject.Find("04_GUI_.");
        numberPrefab[72] = GameObject.Find("04_GUI_,");
        numberPrefab[73] = GameObject.Find("04_GUI_:");
        numberPrefab[74] = GameObject.Find("04_GUI_%");
        numberPrefab[75] = GameObject.Find("04_GUI_/");

        numberPrefab[76] = GameObject.Find("05_GUI_0");
        numberPrefab[77] = GameObject.Find("05_GUI_1");
        numberPrefab[78] = GameObject.Find("05_GUI_2");
        numberPrefab[79] = GameObject.Find("05_GUI_3");
        numberPrefab[80] = GameObject.Find("05_GUI_4");
        numberPrefab[81] = GameObject.Find("05_GUI_5");
        numberPrefab[82] = GameObject.Find("05_GUI_6");
        numberPrefab[83] = GameObject.Find("05_GUI_7");
        numberPrefab[84] = GameObject.Find("05_GUI_8");
        numberPrefab[85] = GameObject.Find("05_GUI_9");
        numberPrefab[86] = GameObject.Find("05_GUI_+");
        numberPrefab[87] = GameObject.Find("05_GUI_-");
        numberPrefab[88] = GameObject.Find("05_GUI_x");
        numberPrefab[89] = GameObject.Find("05_GUI__");
        numberPrefab[90] = GameObject.Find("05_GUI_.");
        numberPrefab[91] = GameObject.Find("05_GUI_,");
        numberPrefab[92] = GameObject.Find("05_GUI_:");
        numberPrefab[93] = GameObject.Find("05_GUI_%");
        numberPrefab[94] = GameObject.Find("05_GUI_/");

        //Store the sizes of all the number types
        for (int i = 0; i < numberPrefab.Length; i++)
        {
            // Templates that were not found keep a width of 0 and get no pool clones.
            if ((numberPrefab[i]))
            {
                // The cast requires each template's collider to be a BoxCollider; its x size is
                // the advance width used for layout.
                BoxCollider aCollider = (BoxCollider)numberPrefab[i].collider;
                charSize[i] = aCollider.size.x;
                numberPrefab[i].collider.isTrigger = false;
            }
        }

        initialized = true;
        numberStore = new GameObject[numberPrefab.Length][];
        storeUsageIndex = new int[numberPrefab.Length];
        for (int i = 0; i < numberPrefab.Length; i++)
        {
            storeUsageIndex[i] = 0;
            // The inner array is allocated even for missing templates, which leaves MAX_INSTANCES
            // null slots there.
            numberStore[i] = new GameObject[MAX_INSTANCES];
            if (!numberPrefab[i])
            {
                continue;
            }
            for (int j = 0; j < MAX_INSTANCES; j++)
            {
                // The template's collider is disabled before cloning, so every clone starts with a
                // disabled collider too.
                numberPrefab[i].collider.enabled = false;
                numberStore[i][j] = (GameObject)Instantiate(numberPrefab[i]);
                // Clones live under the factory, the same parent releaseDigits returns them to.
                numberStore[i][j].transform.parent = transform;
                numberStore[i][j].animation.Stop();

                // Clones start inactive, and CreateStringObject's pool search treats inactive
                // clones as free.
                numberStore[i][j].active = false;

                Animation anim = (Animation)(numberStore[i][j].GetComponent(typeof(Animation)));
                if (anim != null)
                    anim.enabled = false;

            }
        }
    }

    /// <summary>
    /// Maps a character to a glyph index. Symbols get types 10-18, and any other character is taken
    /// as a digit via digit - '0'. The set's block offset is then added. For example, '5' in Red is
    /// 5 + 19*2 = 43, the 03_GUI_5 template; '-' in GreenRed with isNegative true is 11 + 38 = 49.
    /// </summary>
    private int GetDigitIdx(char digit)
    {
        int digitIdx = -1;
        if (digit == '+')
        {
            digitIdx = 10;
        }
        if (digit == '-')
        {
            digitIdx = 11;
        }
        if (digit == 'x')
        {
            digitIdx = 12;
        }
        if (digit == ' ')
        {
            digitIdx = 13;
        }
        if (digit == '.')
        {
            digitIdx = 14;
        }
        if (digit == ',')
        {
            digitIdx = 15;
        }
        if (digit == ':')
        {
            digitIdx = 16;
        }
        if (digit == '%')
        {
            digitIdx = 17;
        }
        if (digit == '/')
        {
            digitIdx = 18;
        }

        if (digitIdx == -1)
        {
            digitIdx = digit - '0';
        }

        switch (charSet)
        {
            case CharacterSet.Cyan: break;
            case CharacterSet.Green: digitIdx += numCharactersTypes * 1; break;
            case CharacterSet.Red: digitIdx += numCharactersTypes * 2; break;
            case CharacterSet.Violet: digitIdx += numCharactersTypes * 3; break;
            case CharacterSet.Blue: digitIdx += numCharactersTypes * 4; break;
            // The color follows the sign of the last number passed to CreateNumberObject, not the
            // character itself.
            case CharacterSet.GreenRed:
                if (isNegative == true)
                {
                    digitIdx += numCharactersTypes * 2;
                }
                else
                {
                    digitIdx += numCharactersTypes * 1;
                }
                break;
        }

        return digitIdx;
    }

    /// <summary>
    /// Returns 0 for negative indices; otherwise returns the stored template width scaled by the
    /// current fontScale.
    /// </summary>
    private float GetDigitSizeFromIdx(int digitIdx)
    {
        if (digitIdx < 0)
        {
            return 0.0f;
        }

        return charSize[digitIdx] * fontScale;
    }

    private GameObject GetDigitPrefab(char digit)
    {
        int idx = GetDigitIdx(digit);
        return numberPrefab[idx];
    }

    private GameObject GetPrefabFromIdx(int idx)
    {
        return numberPrefab[idx];
    }

    public void SetFontScale(float newFontScale)
    {
        if (fontScale == newFontScale)
        {
            return;
        }

        fontScale = newFontScale;
    }

    // Process the make the number GameObject
    // For now only works for long
    public GameObject CreateNumberObject(long val, NumberFormat format)
    {
        // Builds the templates and pools lazily if Start has not run yet on this component.
        if (numberPrefab == null)
        {
            Start();
        }

        float formatScale = format.scale; //Get the scale factor in the format
        charSet = format.characterSet; //Set the color set to the format value
        // For example, a format scale of 1.2 gives a font scale of 0.72.
        SetFontScale(formatScale * 0.6f);

        string str = val.ToString();
        isNegative = (val < 0);

        if(val > 0 && format.showPlusCaracter == true)
        {
            str = '+' + val.ToString();
        }

        string reorderStr = string.Empty;
        int length = str.Length;
        int iEnd = length - 1;
        // iEnd leaves the sign character out of the digit count, so no separator is placed right
        // after a leading + or -.
        if (format.showPlusCaracter == true || val < 0)
        {
            iEnd = length - 2;
        }
        int idx = length - 1;
        int cnt = 0;
        while (idx >= 0)
        {
            reorderStr = str[idx] + reorderStr;
            // A separator goes before every third digit counted from the right, but never at the
            // front. For example, 1234567 gives 1,234,567, and -123 stays -123 because cnt 2 is
            // not below iEnd 2.
            if (cnt > 0 && cnt < iEnd && (cnt + 1) % 3 == 0)
            {
                 reorderStr = m_decimalSpot + reorderStr;
            }

            idx--;
            cnt++;
        }

        if (format.isAPercent == true)
        {
            reorderStr += '%';
        }

        return CreateStringObject(reorderStr, format);
    }

    // Process the make the number GameObject
    public GameObject CreateNumberObject(int val, NumberFormat format)
    {
        return CreateNumberObject((long)val, format);
    }

    /// <summary>
    /// Unlike CreateNumberObject, this does not call Start, so the pools must already exist. The
    /// root is created at the world origin, and glyph positions are set in world space before
    /// parenting, so each glyph ends up offset from the root by its layout position.
    /// </summary>
    public GameObject CreateStringObject(string strVal, NumberFormat format)
    {
        float formatScale = format.scale; //Get the scale factor in the format
        charSet = format.characterSet; //Set the color set to the format value
        SetFontScale(formatScale * 0.6f); //For some reason we need to scale it down by this ammount
        GameObject resultObject = new GameObject();
        resultObject.layer = format.layer; //Set the instance to the correct format layer
        resultObject.transform.parent = Globals.game.instancesTransform; //Ensure proper parenting?
        GameObject newDigit = null;
        GameObject bestDigit = null;
        System.Collections.ArrayList digits = new System.Collections.ArrayList();

        int nbDigits = strVal.Length;
        int i = 0;

        //Instance position offset used to create the number indicator?
        Vector3 instancePosition = Vector3.zero;
        // The clip comes from the first character's template, so an empty string throws here.
        AnimationClip newClip = GetPrefabFromIdx(GetDigitIdx(strVal[0])).animation.GetClip( format.animationClipName); ;
        if (format.animationClip)
            newClip = format.animationClip;

        if (newClip == null)
            newClip = null;

        for (int j = 0; j < nbDigits; j++)
        {
            int idx = GetDigitIdx(strVal[j]);
            i = 0;
            // Draws round-robin from the glyph's pool until an inactive clone turns up. If all
            // clones are active, the loop stops on the 32nd draw and reuses that active clone,
            // pulling it out of whichever number showed it. A glyph whose template was missing has
            // only null slots and throws at the active check.
            do
            {
                bestDigit = numberStore[idx][storeUsageIndex[idx]++];
                if (storeUsageIndex[idx] >= MAX_INSTANCES)
                {
                    storeUsageIndex[idx] = 0;
                }

                if (i++ > MAX_INSTANCES)
                {
                    break;
                }
            } while (bestDigit.active);

            bestDigit.active = true;
            Animation anim = (Animation)(bestDigit.GetComponent(typeof(Animation)));
            // The Animation component stays disabled; only its clip is assigned below.
            if (anim != null)
                anim.enabled = false;

            bestDigit.transform.position = instancePosition;
            bestDigit.transform.parent = resultObject.transform;
            bestDigit.layer = format.layer;
            bestDigit.transform.localScale = new Vector3(fontScale, fontScale, 1f);
            bestDigit.animation.clip = newClip;


            // Advances by the clone's collider width at the same scale; for example, two glyphs 10
            // wide at font scale 0.6 end at x = 12.
            instancePosition.x += ((BoxCollider)(bestDigit.collider)).size.x * fontScale;
            instancePosition.z += 0.01f; //Numbers sit on z = 0.01 to draw correctly
            digits.Add(bestDigit);
        }

        Vector3 movingCenter = new Vector3(0.0f, 0.0f, 0.0f);
        // Center moves every glyph left by half the total width (-6 in that example). Right moves
        // it by the full width so the string ends at the root. Left leaves the string starting at
        // the root.
        if (format.alignement == Alignement.Center)
        {
            movingCenter.x = -instancePosition.x / 2.0f;
        }
        if (format.alignement == Alignement.Right)
        {
            movingCenter.x = -(instancePosition.x / 1.0f);
        }

        if (format.centerVertical == true)
        {
            // Uses the height of the last placed glyph, so every glyph drops by half of that
            // height.
            movingCenter.y = -(((BoxCollider)(bestDigit.collider)).size.y * fontScale) / 2.0f;
        }

        foreach (GameObject curDigit in digits)
        {
            curDigit.transform.Translate(movingCenter);
        }

        resultObject.gameObject.SetActiveRecursively(true);

        return resultObject;
    }

    void Update()
    {

    }

    /// <summary>
    /// Returns a root's glyphs to the pools. Each pass deactivates child 0 and reparents it to the
    /// factory, which removes it from obj so the next child becomes index 0. The count is read once
    /// before the loop, and the empty root is left for the caller to destroy.
    /// </summary>
    public void releaseDigits(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }

        int childCount = obj.transform.GetChildCount();

        if (childCount == 0)
        {
            return;
        }

        for (int i = 0; i < childCount; i++)
        {
            obj.transform.GetChild(0).gameObject.active = false;
            obj.transform.GetChild(0).parent = transform;
        }
    }
}
