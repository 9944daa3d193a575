/*
 * Tracks how well the player did at one spawn point and shows the matching score-state marker when
 * the player enters this trigger. The completion percentage is built from the game's current
 * checkpoint score and the parent SpawnPoint's minimum and maximum points. That percentage picks
 * one of four child marker objects (bad, regular, good, perfect). Start must run first, because it
 * finds the parent SpawnPoint and the four markers that the trigger and state methods rely on.
 * Leaving the trigger while this spawn point is current drains the player's energy.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/Scenary/Spawn points/Spawn point Completion Counter")]
[RequireComponent(typeof(Collider))]
public class SpawnPointCompletionCounter : MonoBehaviour
{
    /// <summary>
    /// Read from the parent transform in Start, so this object must sit under a SpawnPoint.
    /// OnDrawGizmos refreshes it in the editor.
    /// </summary>
    private SpawnPoint parentSpawnPoint;
    private GameObject objNumber;
    public int completionPercentage = 0;
    public int currentCheckPointScore = 0;
    public int maxCurrentCheckPointScore = 0;
    public int minCurrentCheckPointScore = 0;

    /// <summary>
    /// Holds one child object per ScoreStateType from Bad to Perfect, indexed by the enum value.
    /// Unused has no slot.
    /// </summary>
    private GameObject[] scoreStateArray;

    public enum ScoreStateType
    {
        Bad = 0,
        Regular,
        Good,
        Perfect,
        Unused
    }

    private Color sceneViewDisplayColor = new Color(1, 0.27f, 1, 0.5f);

    public bool showPercentageAlways = true;

    /// <summary>
    /// Percentage thresholds for the tiers, checked in ShowPercentageNumber. A value below
    /// percentRegular stays Bad.
    /// </summary>
    public float percentRegular = 50;
    public float percentGood = 70;
    public float percentPerfect = 95;

    /// <summary>
    /// Highest total score seen at a counted entry. It starts at -1, so the first entry with any
    /// score of zero or more is counted.
    /// </summary>
    long minScoreForEnable = -1;

    // Use this for initialization
    void Start()
    {

        // Flattens the trigger onto the z = 0 plane, the same plane the gizmo rectangle is drawn
        // in.
        transform.position = new Vector3(transform.position.x,
                                         transform.position.y, 0);

        Collider collider = GetComponent<Collider>();
        // RequireComponent normally supplies a collider. If none is found, a 20 x 40 x 10 box is
        // added so the trigger still works.
        if (collider == null)
        {
            var box = gameObject.AddComponent<BoxCollider>();
            box.size = new Vector3(20, 40, 10);
            collider = box;
        }
        collider.isTrigger = true;

        gameObject.layer = Layers.ZoneTrigger;

        // Throws if the object has no parent, since transform.parent is used without a check.
        parentSpawnPoint = transform.parent.GetComponent<SpawnPoint>();

        if (!Application.isEditor)
            showPercentageAlways = false;

        scoreStateArray = new GameObject[4];

        // The four markers are found by exact child name. A missing child makes FindChild return
        // null, and the .gameObject access then throws.
        scoreStateArray[(int)ScoreStateType.Bad] = transform.FindChild("01_BadState").gameObject;
        scoreStateArray[(int)ScoreStateType.Regular] = transform.FindChild("02_RegularState").gameObject;
        scoreStateArray[(int)ScoreStateType.Good] = transform.FindChild("03_GoodState").gameObject;
        scoreStateArray[(int)ScoreStateType.Perfect] = transform.FindChild("04_PerfectState").gameObject;

        for (int i = 0; i < 4; i++)
        {
            // set layer as default.
            scoreStateArray[i].layer = 0;
        }

        // Starts with every marker hidden and the retrigger guard reset.
        SetScoreStateType(ScoreStateType.Unused);
        minScoreForEnable = -1;
    }

    int ComputeCompletionPercentage()
    {
        // The percentage is computed by gameScoreInfo from the current checkpoint score and the
        // parent's min and max. It is also stored in the public fields so it can be seen.
        currentCheckPointScore = Globals.game.gameScoreInfo.GetCurrentCheckPointScore();
        maxCurrentCheckPointScore = parentSpawnPoint.maximumSpawnPointPoints;
        minCurrentCheckPointScore = parentSpawnPoint.minimumSpawnPointPoints;

        completionPercentage = (int) 
            Globals.game.gameScoreInfo.ComputeCompletionPercent( currentCheckPointScore, 
                                                                 minCurrentCheckPointScore,
                                                                 maxCurrentCheckPointScore);

        return completionPercentage;
    }

    /// <summary>
    /// Returns true only when the player named "Player Spidy" enters while the parent is the
    /// current spawn point and the score has risen since the last counted entry.
    /// </summary>
    public bool OnSpawnCompletionTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "Player Spidy")
        {
            if (Globals.game.spawnPointManager.GetCurrent() == parentSpawnPoint)
            {
                // The minScoreForEnable variable avoids the SpawnCompletionTriggerEnter retriggerings.
                long currentScore = Globals.game.gameScoreInfo.GetScore();
                // The comparison is strict. Re-entering without scoring any points returns false
                // and keeps the marker that is already shown.
                if (currentScore > minScoreForEnable)
                {
                    minScoreForEnable = currentScore;

                    ComputeCompletionPercentage();

                    ShowPercentageNumber(completionPercentage);
                    return true;
                }
            }   
        }
        return false;
    }

    public void OnSpawnCompletionTriggerExit(Collider other)
    {
        if (other.gameObject.name == "Player Spidy")
        {
            if (Globals.game.spawnPointManager.GetCurrent() == parentSpawnPoint)
            {
                // Remove all current energy.
                int currentEnergy = Globals.game.energyBar.GetCurrentEnergy();
                // Adding the negative of the current energy brings the bar to zero.
                Globals.game.energyBar.AddEnergy(-currentEnergy);
            }
        }
    }

    void ShowPercentageNumber(int percentValue)
    {
        #region Create_Destroy_Number_Animation
        // Destroy the last number
        if (objNumber)
        {
            Destroy(objNumber.gameObject);
        }

        bool enableONscreenPercentNumbers = false;

        if (enableONscreenPercentNumbers)
        {
            NumberFactory.NumberFormat numberFormat = new NumberFactory.NumberFormat();
            numberFormat.scale = 1f;
            numberFormat.characterSet = NumberFactory.CharacterSet.Violet;
            numberFormat.animationClipName = "GUI_ScreenNumbers_NULL";
            numberFormat.alignement = NumberFactory.Alignement.Center;
            numberFormat.isAPercent = true;

            objNumber = Globals.game.numberFactory.CreateNumberObject(percentValue, numberFormat);

            objNumber.transform.position =
                transform.position + new Vector3(0, 5, 0);
        }
        #endregion

        // The rule is to get tiers between the regular and perfect area.
        
        ScoreStateType sst = ScoreStateType.Bad;

        // The checks run in ascending order and the last one that passes wins. With the defaults,
        // 75 passes 50 and 70 but not 95, so the tier is Good. 95 or more gives Perfect.
        if (percentValue >= percentRegular)
        {
            sst = ScoreStateType.Regular;
        }
        if (percentValue >= percentGood)
        {
            sst = ScoreStateType.Good;
        }
        if (percentValue >= percentPerfect)
        {
            sst = ScoreStateType.Perfect;
        }

        SetScoreStateType(sst);

        // After a new result, the maximum score to win is recomputed from the manager's remaining
        // spawn points plus the current score.
        long maxPoints = Globals.game.spawnPointManager.ComputeMaximumPointsToWin();
        Globals.game.gameScoreInfo.SetMaximumScoreToWin(maxPoints);
    }

    void Update()
    {

    }

    /// <summary>
    /// Draws the editor icon, a line to the parent spawn point and the collider's XY outline.
    /// </summary>
    public void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "WingsRed.png");

        Gizmos.color = sceneViewDisplayColor;

        // keep parentSpawnPoint updated
        if (transform.parent)
        {
            // Start does not run in edit mode, so the parent is looked up again on each gizmo
            // pass.
            parentSpawnPoint = transform.parent.GetComponent<SpawnPoint>();
        }

        if (parentSpawnPoint != null)
            Gizmos.DrawLine(transform.position, parentSpawnPoint.transform.position);

        Vector3 center = collider.bounds.center;
        Vector3 size = collider.bounds.size;

        // calc points
        float minx = center.x - size.x / 2;
        float maxx = center.x + size.x / 2;
        float miny = center.y - size.y / 2;
        float maxy = center.y + size.y / 2;

        // Corners are top-left, bottom-left, top-right and bottom-right, joined in that cycle to
        // form the rectangle.
        Vector3 p1 = new Vector3(minx, maxy, 0);
        Vector3 p2 = new Vector3(minx, miny, 0);
        Vector3 p3 = new Vector3(maxx, maxy, 0);
        Vector3 p4 = new Vector3(maxx, miny, 0);

        Gizmos.DrawLine(p1, p2);
        Gizmos.DrawLine(p2, p4);
        Gizmos.DrawLine(p4, p3);
        Gizmos.DrawLine(p3, p1);
    }

    void OnDestroy()
    {
        // If a number object exists, its digits are given back to the number factory when one
        // exists. Otherwise the object is unlinked through Globals.game.
        if (objNumber)
        {
            // when destroy the game object made floating text should be relased.
            if (Globals.game.numberFactory != null)
            {
                Globals.game.numberFactory.releaseDigits(objNumber);
                Destroy(objNumber.gameObject); // destroy floating text instance
            }
            else
            {
                Globals.game.UnlinkChilds(objNumber);
            }
        }
    }

    public void SetScoreStateType(ScoreStateType sst)
    {
        // Calls made before Start has built the array do nothing.
        if (scoreStateArray == null)
        {
            return;
        }

        // Unused resets the guard, so the next entry is counted again whatever the score.
        if (sst == ScoreStateType.Unused)
        {
            minScoreForEnable = -1;
        }

        for (int i = 0; i < scoreStateArray.Length; i++)
        {
            scoreStateArray[i].gameObject.active = false;
        }

        // Unused would index past the four slots, so it only hides the markers and clears any
        // number object.
        if (sst != ScoreStateType.Unused)
        {
            scoreStateArray[(int)sst].gameObject.active = true;
        }
        else
        {
            // Destroy number animation
            if (objNumber)
            {
                // when destroy the game object made floating text should be relased.
                if (Globals.game.numberFactory != null)
                {
                    Globals.game.numberFactory.releaseDigits(objNumber);
                    Destroy(objNumber.gameObject); // destroy floating text instance
                }
                else
                {
                    Globals.game.UnlinkChilds(objNumber);
                }
            }
        }

    }
}
