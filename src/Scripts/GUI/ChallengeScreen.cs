/*
 * Drives the pop-up shown at the start of a level: one component class serves three window
 * objects, and Start picks the tutorial, final-level or standard role from the GameObject's name
 * and the current raw level, or marks itself inactive and stays hidden. When it applies, Start
 * reads the map's score range, pauses the game and calls ShowWindow, which activates the
 * hierarchy, fills in stars, level name, environment icon and role-specific texts through
 * UpdateAllValues, and puts the pad in UI mode. Update then waits for the intro animation to
 * finish and for no other window to be open before an OK press hides the window, resumes play and
 * asks the game to destroy the screen. The Create helpers build number or text objects through the
 * game's number factory, placed at named anchors under Elements.
 */
using System;
using System.Linq;

using UnityEngine;

[AddComponentMenu("- Enigma -/UI/Challenge screen")]
public class ChallengeScreen : MonoBehaviour
{
    /// <summary>
    /// Score range and high score for the current map, filled in by Start; NonSerialized keeps
    /// Unity from saving them with the scene or showing them in the inspector.
    /// </summary>
    [NonSerialized]
    public long MinScore = 0;
    [NonSerialized]
    public long MaxScore = 0;
    [NonSerialized]
    public long HighScore = 0;

    // Score Objects
    GameObject challengeScoreObj;

    // Parents Transforms
    Transform ElementsObj;

    /// <summary>
    /// Set by SetNumStars to the StarsCenterPosition object whose children Star01 to Star05 are the
    /// star icons.
    /// </summary>
    private GameObject star;
    private GameObject[] starsObject;
    private Transform starCenterPos;
    private float starWidth;
    private GameScoreInfo gsi;
    /// <summary>
    /// True until Start finds this window does not apply to the current level, and set back to
    /// false by HideWindow; other code reads it through IsActive.
    /// </summary>
    private bool opened = false;

    /// <summary>
    /// Role of this window, chosen in Start from the GameObject name; it decides which texts
    /// UpdateAllValues shows.
    /// </summary>
    enum EChallengeType
    {
        STANDARD,
        TUTORIAL,
        FINAL
    }
    private bool m_swActive = true;
    public bool IsActive()
    {
        return m_swActive;
    }

    /// <summary>
    /// Counts real seconds since Start; Update accepts no OK press until it reaches animLength.
    /// </summary>
    float m_currentTime = 0;
    float animLength;

    EChallengeType windowType = EChallengeType.STANDARD;

    /// <summary>
    /// False until the first Update has rescaled the child animations; that frame does nothing
    /// else.
    /// </summary>
    private bool swInit = false;

    void Start()
    {
        // Hide the whole hierarchy first, so every early return below leaves the window invisible;
        // ShowWindow turns it back on only once a role has been chosen.
        gameObject.SetActiveRecursively(false);
        
        //If it is the tutorial window...
        if (name.Equals("ChallengeScreenTraining"))
        {
            // Raw levels 0 to 4 are the tutorial levels, so the training window gives up on any
            // later level; without a data manager it returns without touching m_swActive.
            if (Globals.game.dManager != null)
            {
                if (Globals.game.dManager.GetCurrentRawLevel() > 4)
                {
                    m_swActive = false;
                    return;
                }
            }else
            {
                return;
            }
            
            windowType = EChallengeType.TUTORIAL;
        }else if(name.Equals("ChallengeScreenFinalLevel"))  //If it is the window for final levels...
        {
            if (Globals.game.dManager != null)
            {
                // Raw levels 24, 49 and 74 are the ones this window handles; on any other level it
                // marks itself inactive and stops.
                if (Globals.game.dManager.GetCurrentRawLevel() != 24 &&
                    Globals.game.dManager.GetCurrentRawLevel() != 49 &&
                    Globals.game.dManager.GetCurrentRawLevel() != 74)
                {
                    m_swActive = false;
                    return;
                }
            }
            else
            {
                return;
            }

            windowType = EChallengeType.FINAL;
        }
        else if (name.Equals("ChallengeScreen")) //If it is the window for the standard levels...
        {
            // The standard window covers raw level 5 and up except 24, 49 and 74, which the
            // final-level window owns. With no data manager it does not return and goes on with
            // the STANDARD role.
            if (Globals.game.dManager != null)
            {
                if (Globals.game.dManager.GetCurrentRawLevel() < 5)
                {
                    m_swActive = false;
                    return;
                }

                if (Globals.game.dManager.GetCurrentRawLevel() == 24 ||
                    Globals.game.dManager.GetCurrentRawLevel() == 49 ||
                    Globals.game.dManager.GetCurrentRawLevel() == 74)
                {
                    m_swActive = false;
                    return;
                }
            }

            windowType = EChallengeType.STANDARD;
        }

        m_currentTime = 0;
        // Length of the intro clip on the legacy Animation component; Update uses it to ignore
        // input until the window has finished animating in.
        animLength = this.animation.clip.length;

        gsi = Globals.game.gameScoreInfo;
        // Elements is the parent of every named anchor and text object looked up below, so it must
        // exist before ShowWindow runs.
        ElementsObj = transform.Find("Elements");

        MinScore = Globals.mapInfoData.minMapScore;
        MaxScore = Globals.mapInfoData.maxMapScore;
        HighScore = Globals.game.gameScoreInfo.GetHighScore();

        starCenterPos = ElementsObj.transform.Find("StarsCenterPosition");
        starsObject = new GameObject[5];

        // The window is filled and shown before the game is paused.
        ShowWindow();

        //Pause the game when windows are active...
        if (!Globals.game.IsGamePaused())
        {
            Globals.game.PauseGame();
            Globals.game.ScaleAllChildObjectsAnimationsToPauseMode(this.gameObject);
        }

    }

    /// <summary>
    /// Score needed for the given number of stars, computed by GameScoreInfo from the MinScore and
    /// MaxScore read in Start.
    /// </summary>
    long GetChallengeScoreStar(int numStar)
    {
        return gsi.GetChallengeScoreStar(MinScore, MaxScore, numStar);
    }

    /// <summary>
    /// Only ever hides stars: each child Star01 to Star05 whose index is above numStars is
    /// deactivated, and none is reactivated. For example numStars 3 hides Star04 and Star05, and 0
    /// hides all five. A missing StarNN child makes the Find result null and the gameObject access
    /// throws.
    /// </summary>
    public void SetNumStars(int numStars)
    {
        Transform starTransform = ElementsObj.transform.Find("StarsCenterPosition");

        if (starTransform)
        {
            star = starTransform.gameObject;

            if (star != null)
            {
                GameObject auxStar;
                string nameStar;
                for (int i = 1; i <= 5; i++)
                {
                    nameStar = "Star0" + i.ToString();
                    auxStar = star.transform.Find(nameStar).gameObject;
                    if (numStars == 0 || i > numStars)
                    {
                        auxStar.SetActiveRecursively(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Activation must come before UpdateAllValues, because the recursive activation would
    /// otherwise turn back on the texts and icons that UpdateAllValues hides.
    /// </summary>
    public void ShowWindow()
    {
        //Show the challenge screens...
        SetActivate(this.gameObject, true);

        UpdateAllValues();

        // Switches the pad to UI input; HideWindow restores game mode.
        Globals.game.GetPad().SetUIMode();
    }

    /// <summary>
    /// Recursive activation turns on every child, including platform-specific ones, so after
    /// activating, every PlatformDependent on the object and its children reapplies its own
    /// visibility rule.
    /// </summary>
    private void SetActivate(GameObject obj, bool activate)
    {
        obj.SetActiveRecursively(activate);
        if (activate)
        {
            //Apply Platform Visibility...
            if (obj.GetComponent<PlatformDependent>())
            {
                obj.GetComponent<PlatformDependent>().ApplyPlatformDependentVisibility();
            }
            PlatformDependent[] dependents = obj.GetComponentsInChildren<PlatformDependent>();
            foreach (PlatformDependent platformDependent in dependents)
            {
                platformDependent.ApplyPlatformDependentVisibility();
            }
        }
    }

    /// <summary>
    /// Reverses what Start and ShowWindow did: hides the hierarchy, resumes the game, clears held
    /// input, re-enables the player's first respawn and control, and returns the pad to game mode.
    /// </summary>
    public void HideWindow()
    {
        this.gameObject.SetActiveRecursively(false);
        Globals.game.ResumeGame();
        Globals.game.GetPad().ResetInputAxes();
        Globals.game.GetSpidyController().bEnableFirstRespawn = true;
        Globals.game.GetSpidyController().SetCanControl(true);
        Globals.game.GetPad().SetGameMode();
        m_swActive = false;
    }

    void Update()
    {
        // The first Update repeats the animation scaling after the activation done in Start and
        // returns, so input is never read on that frame.
        if (!swInit)
        {
            Globals.game.ScaleAllChildObjectsAnimationsToPauseMode(this.gameObject);
            swInit = true;
            return;
        }

        //If the score dialog is enabled, don't try to close the challenge screen...
        if (Globals.game.dManager != null && Globals.game.dManager.GetWindowManager().IsWindowEnabled())
        {
            return;
        }

        // Dividing by Time.timeScale turns the scaled frame time back into real seconds, so the
        // wait matches the clip length whatever time scale the pause sets, as long as that scale
        // is above zero.
        m_currentTime += Time.deltaTime / Time.timeScale;
        if (m_currentTime < animLength)
        {
            return;
        }

        // Order matters: the window is hidden and the game resumed before the game destroys the
        // screen, and only then may the statistics screen start its friends search.
        if (Globals.game.GetPad().GetUIOk())
        {
            Globals.game.GetInGameScreen().PlayAcceptSound();

            HideWindow();
            Globals.game.DestroyChallengeScreen();

            StatisticsScreen ss = null;
            ss = Globals.game.GetStatisticsScreen();
            if (ss != null && ss.DoIHaveToSearchFriends())
            {
                ss.QueryFriendsDataSearch();
            }
            return;
        }
    }

    /// <summary>
    /// Fills the window once per ShowWindow: star count, challenge score, environment icon, level
    /// name and the role-specific texts.
    /// </summary>
    void UpdateAllValues()
    {
        // Star count is the data manager's star number plus one, capped at 5 and never below 2.
        // Traced: 0 keeps the default 2, 1 gives 2, 3 gives 4, 4 or more gives 5.
        int numStars = 2;
        if (Globals.game.GetDataManagerStarsNumber() != 0)
        {
            numStars = Globals.game.GetDataManagerStarsNumber();
            numStars++;
            numStars = Mathf.Min(numStars, 5);
        }



        numStars = Mathf.Max(numStars, 2);

        SetNumStars(numStars);

        long highscore = 0;
        if (Globals.game.dManager != null)
        {
            highscore = Globals.game.dManager.GetInGameHighScore();
        }

        // The score shown is the larger of the score needed for numStars stars and the current
        // in-game high score; with no data manager the high score counts as 0.
        long score = Math.Max(GetChallengeScoreStar(numStars), highscore);

        // Shared number format; CreateNumberObject sets layer, clip name and plus flag again and
        // adds scale and character set.
        NumberFactory.NumberFormat format = new NumberFactory.NumberFormat();
        format.layer = Layers.GameInterface;
        format.animationClipName = "GUI_ScreenNumbers_IN01";
        format.showPlusCaracter = false;
        format.alignement = NumberFactory.Alignement.Center;

        if (Globals.game.dManager != null)
        {
            DataManager.ENVIRONMENT currentEnv = Globals.game.dManager.GetCurrentEnv();

            GameObject IconForest = ElementsObj.transform.Find("LevelNameIcoForest").gameObject;
            GameObject IconPonds = ElementsObj.transform.Find("LevelNameIcoPonds").gameObject;
            GameObject IconCaves = ElementsObj.transform.Find("LevelNameIcoCaves").gameObject;
            GameObject forestText;
            GameObject pondsText;
            GameObject cavesText;

            // Exactly one environment icon is shown, and on the final-level window the matching
            // final-level text too; an environment outside these three cases leaves the icons as
            // they were.
            switch (currentEnv)
            {
                case DataManager.ENVIRONMENT.FOREST:
                    IconForest.SetActiveRecursively(true);
                    IconPonds.SetActiveRecursively(false);
                    IconCaves.SetActiveRecursively(false);

                    if (windowType == EChallengeType.FINAL)
                    {
                        forestText = ElementsObj.transform.Find("FinalLevelForestTXT").gameObject;
                        forestText.SetActiveRecursively(true);
                        pondsText = ElementsObj.transform.Find("FinalLevelPondTXT").gameObject;
                        pondsText.SetActiveRecursively(false);
                        cavesText = ElementsObj.transform.Find("FinalLevelCavesTXT").gameObject;
                        cavesText.SetActiveRecursively(false);
                    }

                    break;
                case DataManager.ENVIRONMENT.POND:
                    IconForest.SetActiveRecursively(false);
                    IconPonds.SetActiveRecursively(true);
                    IconCaves.SetActiveRecursively(false);

                    if (windowType == EChallengeType.FINAL)
                    {
                        forestText = ElementsObj.transform.Find("FinalLevelForestTXT").gameObject;
                        forestText.SetActiveRecursively(false);
                        pondsText = ElementsObj.transform.Find("FinalLevelPondTXT").gameObject;
                        pondsText.SetActiveRecursively(true);
                        cavesText = ElementsObj.transform.Find("FinalLevelCavesTXT").gameObject;
                        cavesText.SetActiveRecursively(false);
                    }

                    break;
                case DataManager.ENVIRONMENT.CAVES:
                    IconForest.SetActiveRecursively(false);
                    IconPonds.SetActiveRecursively(false);
                    IconCaves.SetActiveRecursively(true);

                    if (windowType == EChallengeType.FINAL)
                    {
                        forestText = ElementsObj.transform.Find("FinalLevelForestTXT").gameObject;
                        forestText.SetActiveRecursively(false);
                        pondsText = ElementsObj.transform.Find("FinalLevelPondTXT").gameObject;
                        pondsText.SetActiveRecursively(false);
                        cavesText = ElementsObj.transform.Find("FinalLevelCavesTXT").gameObject;
                        cavesText.SetActiveRecursively(true);
                    }

                    break;
            }

            Transform LevelName = ElementsObj.transform.Find("LevelNameTXT");

            // Localization keys are one-based: raw level 24 uses the key LEVELNAME25.
            string name = "LEVELNAME" + (Globals.game.dManager.GetCurrentRawLevel()+1).ToString();

            LevelName.GetComponentInChildren<MenuText>().AssignLocalizedText(name);
            switch (windowType)
            {
                case EChallengeType.STANDARD:

                    //Show/Hide the unlock message in special levels...
                    if (Globals.game.dManager != null)
                    {
                        // The special-level check takes the one-based level number, so raw level 9
                        // is checked as level 10; ToUnlockTXT is shown only on special levels.
                        int currentLevel = Globals.game.dManager.GetCurrentRawLevel();
                        currentLevel++;
                        bool isSpecialLevel = Globals.game.dManager.fixedData.IsAnSpecialLevel(currentLevel);
                        if (isSpecialLevel)
                        {
                            ElementsObj.transform.Find("ToUnlockTXT").gameObject.SetActiveRecursively(true);
                        }
                        else
                        {
                            ElementsObj.transform.Find("ToUnlockTXT").gameObject.SetActiveRecursively(false);
                        }
                    }

                    //*********************************************
                    // CHALLENGE SCORE
                    //*********************************************

                    if (challengeScoreObj != null)
                    {
                        return;
                    }

                    NumberFactory.CharacterSet cSet = NumberFactory.CharacterSet.Blue;

                    // Stores the shown score and star count in the shared map info.
                    Globals.mapInfoData.challengeMapScore = score;
                    Globals.mapInfoData.challengeNumStars = numStars;
                    // Built in blue at scale 2.5 at the ChallengeScore anchor, then moved under
                    // that anchor so it is shown and hidden with it.
                    challengeScoreObj = CreateMetaScoreObject("ChallengeScore", score, cSet, 2.5f, format);
                    challengeScoreObj.transform.parent = ElementsObj.Find("ChallengeScore").transform;
                    break;
                case EChallengeType.FINAL:
                    //*********************************************
                    // Nothing to do here .... 
                    //*********************************************
                    break;
                case EChallengeType.TUTORIAL:
                    // Each tutorial level 0 to 4 shows exactly one of five help texts and a title
                    // ending in its one-based number; the texts are left as they are on any other
                    // level.
                    switch (Globals.game.dManager.GetCurrentRawLevel())
                    {
                        case 0:
                            ElementsObj.transform.Find("BasicActionsTXT").gameObject.SetActiveRecursively(true);
                            ElementsObj.transform.Find("ScoreItemsTXT").gameObject.SetActiveRecursively(false);
                            ElementsObj.transform.Find("Power-UpsTXT").gameObject.SetActiveRecursively(false);
                            ElementsObj.transform.Find("EnemiesTXT").gameObject.SetActiveRecursively(false);
                            ElementsObj.transform.Find("ScoringSystemTXT").gameObject.SetActiveRecursively(false);
                            ElementsObj.transform.Find("LevelTitleTXT").Find("LevelTitleVALUE").GetComponent<MenuText>().AssignText(Language.Get("CH_TUTORIALLEVELTITLE") + " 1");
                            break;
                        case 1:
                            ElementsObj.transform.Find("BasicActionsTXT").gameObject.SetActiveRecursively(false);
                            ElementsObj.transform.Find("ScoreItemsTXT").gameObject.SetActiveRecursively(true);
                            ElementsObj.transform.Find("Power-UpsTXT").gameObject.SetActiveRecursively(false);
                            ElementsObj.transform.Find("EnemiesTXT").gameObject.SetActiveRecursively(false);
                            ElementsObj.transform.Find("ScoringSystemTXT").gameObject.SetActiveRecursively(false);
                            ElementsObj.transform.Find("LevelTitleTXT").Find("LevelTitleVALUE").GetComponent<MenuText>().AssignText(Language.Get("CH_TUTORIALLEVELTITLE") + " 2");
                            break;
                        case 2:
                            ElementsObj.transform.Find("BasicActionsTXT").gameObject.SetActiveRecursively(false);
                            ElementsObj.transform.Find("ScoreItemsTXT").gameObject.SetActiveRecursively(false);
                            ElementsObj.transform.Find("Power-UpsTXT").gameObject.SetActiveRecursively(true);
                            ElementsObj.transform.Find("EnemiesTXT").gameObject.SetActiveRecursively(false);
                            ElementsObj.transform.Find("ScoringSystemTXT").gameObject.SetActiveRecursively(false);
                            ElementsObj.transform.Find("LevelTitleTXT").Find("LevelTitleVALUE").GetComponent<MenuText>().AssignText(Language.Get("CH_TUTORIALLEVELTITLE") + " 3");
                            break;
                        case 3:
                            ElementsObj.transform.Find("BasicActionsTXT").gameObject.SetActiveRecursively(false);
                            ElementsObj.transform.Find("ScoreItemsTXT").gameObject.SetActiveRecursively(false);
                            ElementsObj.transform.Find("Power-UpsTXT").gameObject.SetActiveRecursively(false);
                            ElementsObj.transform.Find("EnemiesTXT").gameObject.SetActiveRecursively(true);
                            ElementsObj.transform.Find("ScoringSystemTXT").gameObject.SetActiveRecursively(false);
                            ElementsObj.transform.Find("LevelTitleTXT").Find("LevelTitleVALUE").GetComponent<MenuText>().AssignText(Language.Get("CH_TUTORIALLEVELTITLE") + " 4");
                            break;
                        case 4:
                            ElementsObj.transform.Find("BasicActionsTXT").gameObject.SetActiveRecursively(false);
                            ElementsObj.transform.Find("ScoreItemsTXT").gameObject.SetActiveRecursively(false);
                            ElementsObj.transform.Find("Power-UpsTXT").gameObject.SetActiveRecursively(false);
                            ElementsObj.transform.Find("EnemiesTXT").gameObject.SetActiveRecursively(false);
                            ElementsObj.transform.Find("ScoringSystemTXT").gameObject.SetActiveRecursively(true);
                            ElementsObj.transform.Find("LevelTitleTXT").Find("LevelTitleVALUE").GetComponent<MenuText>().AssignText(Language.Get("CH_TUTORIALLEVELTITLE") + " 5");
                            break;
                        
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Places the value at the world position of the Elements child named strName, gives the object
    /// that name and parents it to this window; the int, long and string overloads differ only in
    /// which factory helper builds it.
    /// </summary>
    public GameObject CreateMetaScoreObject(string strName, int _value, NumberFactory.CharacterSet charSet, float scale,
                                            NumberFactory.NumberFormat format)
    {
        // A missing anchor makes point null and the next line throws.
        Transform point = ElementsObj.Find(strName);
        GameObject obj = CreateNumberObject(_value, point.transform.position, charSet, scale, format);
        obj.name = strName;
        obj.transform.parent = transform;

        return obj;
    }

    public GameObject CreateMetaScoreObject(string strName, long _value, NumberFactory.CharacterSet charSet, float scale,
                                            NumberFactory.NumberFormat format)
    {
        Transform point = ElementsObj.Find(strName);
        GameObject obj = CreateNumberObject(_value, point.transform.position, charSet, scale, format);
        obj.name = strName;
        obj.transform.parent = transform;

        return obj;
    }

    /// <summary>
    /// Same placement as the numeric overloads, but the text goes through CreateStringObject.
    /// </summary>
    public GameObject CreateMetaScoreObject(string strName, string strValue, NumberFactory.CharacterSet charSet, float scale,
                                            NumberFactory.NumberFormat format)
    {
        Transform point = ElementsObj.Find(strName);
        GameObject obj = CreateStringObject(strValue, point.transform.position, charSet, scale, format);
        obj.name = strName;
        obj.transform.parent = transform;

        return obj;
    }

    /// <summary>
    /// Overwrites the caller's scale, layer, character set, intro clip and plus flag before asking
    /// the game's number factory for the object, so those fields of the passed format never reach
    /// the factory unchanged.
    /// </summary>
    public GameObject CreateNumberObject(long newScore, Vector3 pos, NumberFactory.CharacterSet charSet, float scale,
                                         NumberFactory.NumberFormat format)
    {
        format.scale = scale;
        format.layer = Layers.GameInterface;
        format.characterSet = charSet;
        format.animationClipName = "GUI_ScreenNumbers_IN01";

        format.showPlusCaracter = false;

        GameObject scoreObj = Globals.game.numberFactory.CreateNumberObject(newScore, format);

        // The position is set after creation, in world space.
        scoreObj.transform.position = pos;
        return scoreObj;
    }

    /// <summary>
    /// Int overload, the same steps as the long version above.
    /// </summary>
    public GameObject CreateNumberObject(int newScore, Vector3 pos, NumberFactory.CharacterSet charSet, float scale,
                                         NumberFactory.NumberFormat format)
    {
        format.scale = scale;
        format.layer = Layers.GameInterface;
        format.characterSet = charSet;
        format.animationClipName = "GUI_ScreenNumbers_IN01";

        format.showPlusCaracter = false;

        GameObject scoreObj = Globals.game.numberFactory.CreateNumberObject(newScore, format);

        scoreObj.transform.position = pos;
        return scoreObj;
    }

    //------------------------------------
    // Create SPLIT/FLIGHT METASCORE STRING
    //------------------------------------

    public GameObject CreateStringObject(string str, Vector3 pos, NumberFactory.CharacterSet charSet, float scale,
                                         NumberFactory.NumberFormat format)
    {
        // Applies the same format overrides as the number helpers, but builds the object from a
        // string through the factory's CreateStringObject.
        format.scale = scale;
        format.layer = Layers.GameInterface;
        format.characterSet = charSet;
        format.animationClipName = "GUI_ScreenNumbers_IN01";

        format.showPlusCaracter = false;

        GameObject scoreObj = Globals.game.numberFactory.CreateStringObject(str, format);

        scoreObj.transform.position = pos;
        return scoreObj;
    }
}
