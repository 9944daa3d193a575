/*
 * Shows the player's total score as factory-built glyphs, along with a rating overlay. Start
 * collects four state children and the TotalScore anchor. Update creates a score of 0 once map
 * data exists and no score object is shown. SetNewScore returns the old glyphs to the
 * NumberFactory before building a new right-aligned number, and OnDestroy does the same release.
 * SetMaximumScoreToWin turns a score into a completion percent and shows the single matching
 * overlay.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/UI/Score Interface")]
public class ScoreInterface : MonoBehaviour
{
    // A bunch of scores objects over each other that we switch between
    // Thats how we show "score state" instead of numbers shifting all the time
    private enum ScoreStateType { Bad = 0, Regular = 1, Good = 2, Perfect = 3 };

    // Display the status
    private GameObject totalScoreObj;
    public AnimationClip animationClip;
    public Vector3 totalScoreOrigin;
    private GameObject[] scoreStateArray;
    public float percentRegular = 50f;
    public float percentGood = 70f;
    public float percentPerfect = 95f;

    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        // Children are found by fixed names; Perfect keeps whatever state the scene gave it until
        // SetScoreStateType runs.
        scoreStateArray = new GameObject[4];
        scoreStateArray[0] = transform.FindChild("01_BadState").gameObject;
        scoreStateArray[1] = transform.FindChild("02_RegularState").gameObject;
        scoreStateArray[2] = transform.FindChild("03_GoodState").gameObject;
        scoreStateArray[3] = transform.FindChild("04_PerfectState").gameObject;

        scoreStateArray[0].active = false;
        scoreStateArray[1].active = false;
        scoreStateArray[2].active = false;


        // Hides everything under ActivePowerUp, then reactivates only the root, so its children
        // stay hidden while the object itself remains active.
        GameObject powActiveObj = GameObject.Find("ActivePowerUp");
        if (powActiveObj != null)
        {
            powActiveObj.gameObject.SetActiveRecursively(false);
            powActiveObj.active = true;
        }

        totalScoreOrigin = GameObject.Find("TotalScore").transform.position;
    }

    // Activate the score type
    void SetScoreStateType(ScoreStateType sst)
    {
        // Lets this run before Unity has called Start.
        if (scoreStateArray == null)
            Start();

        // Hide all "score state"
        for (int i = 0; i < scoreStateArray.Length; i++)
        {
            scoreStateArray[i].gameObject.active = false;
        }

        // Show the specified "score state"
        scoreStateArray[(int)sst].gameObject.active = true;
    }
    
    // Update is called once per frame
    void Update()
    {
        // Runs every frame until a score object exists, so the first frame with map data shows 0.
        if (totalScoreObj == null && Globals.mapInfoData != null)
        {
            SetNewScore(0);
        }
    }

    //Clean up any instances when the score interface goes away
    void OnDestroy()
    {
        if (totalScoreObj != null && totalScoreObj)
        {
            if (Globals.game.numberFactory != null)
            {
                Globals.game.numberFactory.releaseDigits(totalScoreObj);
                Destroy(totalScoreObj);
            }
            else
            {
                Globals.game.UnlinkChilds(totalScoreObj);
            }
        }
    }

    // Call to set a new score value, score will be updated acordingly
    public void SetNewScore(int newScore)
    {
        // The old glyphs go back to the factory pools and the empty root is destroyed; without a
        // factory, the children are passed to UnlinkChilds instead.
        if (totalScoreObj != null && totalScoreObj)
        {
            if (Globals.game.numberFactory != null)
            {
                Globals.game.numberFactory.releaseDigits(totalScoreObj);
                Destroy(totalScoreObj);
            }
            else
            {
                Globals.game.UnlinkChilds(totalScoreObj);
            }
        }


        if (Globals.game.numberFactory != null)
        {
            // Right alignment puts the number's right edge at the anchor plus this offset.
            totalScoreObj = CreateNewScoreObject(newScore, totalScoreOrigin + new Vector3(75f, 18.4f, 20f), NumberFactory.CharacterSet.Cyan, false);
        }


    }

    // Set the maximum amount of score to win
    public void SetMaximumScoreToWin(int newScore)
    {
        long newScoreOlong = (long)newScore;
        float completionPercent = 0f;
        // newScore is used as the reached score. With the default thresholds, a capped percent of
        // 82 is at least 70 and below 95, so the Good overlay shows; 95 or more shows Perfect.
        float rawCompletionPercent = Globals.game.gameScoreInfo.ComputeCompletionPercent(newScoreOlong, Globals.mapInfoData.challengeMapScore, Globals.mapInfoData.maxMapScore);

        completionPercent = Mathf.Min(rawCompletionPercent, 100f);

        if (completionPercent < percentRegular)
        {
            SetScoreStateType(ScoreStateType.Bad);
        }
        else if (completionPercent < percentGood)
        {
            SetScoreStateType(ScoreStateType.Regular);
        }
        else if (completionPercent < percentPerfect)
        {
            SetScoreStateType(ScoreStateType.Good);
        }
        else
        {
            SetScoreStateType(ScoreStateType.Perfect);
        }
    }

    // Create a number object
    public GameObject CreateNewScoreObject(int newScore, Vector3 pos, NumberFactory.CharacterSet charSet, bool bIsAPercent)
    {
        NumberFactory.NumberFormat format = new NumberFactory.NumberFormat();
        // Becomes a glyph font scale of 1.2 * 0.6 = 0.72.
        format.scale = 1.2f;
        format.layer = Layers.GameInterface;
        format.characterSet = charSet;
        format.animationClipName = string.Empty;
        format.animationClipName = "GUI_ScreenNumbers_NULL"; //Needed?
        format.showPlusCaracter = false;
        format.alignement = NumberFactory.Alignement.Right;
        format.isAPercent = bIsAPercent;

        GameObject resultObject = Globals.game.numberFactory.CreateNumberObject(newScore, format);
        // The position is set in world space before parenting to this transform, and parenting
        // keeps that world position.
        resultObject.transform.position = pos;

        resultObject.transform.parent = transform;

        return resultObject;
    }
}
