/*
 * Keeps the ordered list of child SpawnPoints and the index of the current one, and resets scene
 * objects when the player respawns. Awake collects the spawn points, including inactive ones, and
 * caches arrays of resettable scene components. Start then totals the map points and sets the
 * maximum score to win. Triggers change the current spawn point through SetCurrent or
 * SetCurrentNearestToPoint, and completion counters read it through GetCurrent. In the editor,
 * OnDrawGizmos reorders child spawn points according to each one's arrangeAction.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/Scenary/Spawn points/Spawn point manager")]
public class SpawnPointManager : MonoBehaviour
{
    // all created SpawnPoints that belong to this SpawnPointManager
    private SpawnPoint[] spawnPoints;
    /// <summary>
    /// Index into spawnPoints. It defaults to 0, so the first child is current until something
    /// changes it.
    /// </summary>
    private int currentSpawnPoint;

    /// <summary>
    /// Sum of every spawn point's maximum map points, filled in Start.
    /// </summary>
    public int totalMapPoints = 0;

    private RestorableTransform[] restTranformsArray;

    private CameraScrolling[] camScrollingsArray;
    private RespawnSource[] respawnSrcArray;
    private RestorableTransformRespawn[] restTransfRespawnArray;

    private ActivatePathsOnTrigger[] apt;
    private ActivateAnimationOnTrigger[] aat;
    private BigAlienFishShootOnTrigger[] bafs;
    private FlyBugsAttackOnTrigger[] fba;
    private KinematicItemsListOnTrigger[] kil;
    private TriggeredLift[] tla;
    private ActivateIconicTipOnTrigger[] ait;
    private GravityTriggered[] gt;

    // Use this for initialization
    public void Awake()
    {
        // Ordered as the children appear in the hierarchy. That order defines which spawn points
        // count as still ahead.
        spawnPoints = GetComponentsInChildren<SpawnPoint>(true);
        ArrangeChildSpawnPoints();

        // Searches the whole scene once. Objects created later are not in these arrays, apart from
        // restorable transforms, which are looked up again when they are restored.
        restTranformsArray = FindObjectsOfType(typeof(RestorableTransform)) as RestorableTransform[];

        camScrollingsArray = FindObjectsOfType(typeof(CameraScrolling)) as CameraScrolling[];
        respawnSrcArray = FindObjectsOfType(typeof(RespawnSource)) as RespawnSource[];
        restTransfRespawnArray = FindObjectsOfType(typeof(RestorableTransformRespawn)) as RestorableTransformRespawn[];

        apt = FindObjectsOfType(typeof(ActivatePathsOnTrigger)) as ActivatePathsOnTrigger[];
        aat = FindObjectsOfType(typeof(ActivateAnimationOnTrigger)) as ActivateAnimationOnTrigger[];
        bafs = FindObjectsOfType(typeof(BigAlienFishShootOnTrigger)) as BigAlienFishShootOnTrigger[];
        fba = FindObjectsOfType(typeof(FlyBugsAttackOnTrigger)) as FlyBugsAttackOnTrigger[];
        kil = FindObjectsOfType(typeof(KinematicItemsListOnTrigger)) as KinematicItemsListOnTrigger[];
        tla = FindObjectsOfType(typeof(TriggeredLift)) as TriggeredLift[];
        ait = FindObjectsOfType(typeof(ActivateIconicTipOnTrigger)) as ActivateIconicTipOnTrigger[];
        gt = FindObjectsOfType(typeof(GravityTriggered)) as GravityTriggered[];
    }

    public void Start()
    {
        // The flag is raised only while the initial score totals are computed, and lowered
        // afterwards.
        Globals.game.SpawnPointManagerOnInitializing = true;
        Globals.game.gameScoreInfo.ComputeChallengeScore();

        totalMapPoints = 0;
        foreach (SpawnPoint sp in spawnPoints)
        {
            totalMapPoints += sp.ComputeMaximumSpawnPointMapPoints();
        }

        long maxPoints = ComputeMaximumPointsToWin();

        Globals.game.gameScoreInfo.SetMaximumScoreToWin(maxPoints);

        Globals.game.SpawnPointManagerOnInitializing = false;
    }

    public void OnDrawGizmos()
    {
        ArrangeChildSpawnPoints();
    }

    public long ComputeMaximumPointsToWin()
    {
        long maxPoints = 0;
        // Adds the maxima of the current spawn point and every later one, then the score already
        // earned. With maxima 100, 200 and 300, current index 1 and score 50, the result is 200 +
        // 300 + 50 = 550.
        for (int i = currentSpawnPoint; i < spawnPoints.Length; i++)
        {
            maxPoints += spawnPoints[i].GetMaximumSpawnPointMapPoints();
        }
        return maxPoints + Globals.game.gameScoreInfo.GetScore();
    }

    // methods for get/set current spawnpoint
    public SpawnPoint GetCurrent()
    {
        return (spawnPoints[currentSpawnPoint]);
    }

    public int GetCurrentSpawnPointIndex()
    {
        return currentSpawnPoint;
    }

    public void SetCurrent(SpawnPoint spawnPoint)
    {
        for (int i = 0; i < spawnPoints.Length; i++)
            if (spawnPoints[i] == spawnPoint)
            {
                // Selecting the spawn point that is already current does nothing. A spawn point
                // not in the list is ignored.
                if (currentSpawnPoint != i)
                {
                    // The items collected at the old current spawn point are cleared, and the
                    // maximum score to win is computed while currentSpawnPoint still holds the old
                    // index.
                    GetCurrent().CleanAllItemsCollected();

                    long maxPoints = ComputeMaximumPointsToWin();
                    Globals.game.gameScoreInfo.SetMaximumScoreToWin(maxPoints);

                    currentSpawnPoint = i;
                }
                break;
            }
    }

    public void SetNext()
    {
        // Advances the index and wraps to 0 after the last spawn point.
        if (currentSpawnPoint + 1 < spawnPoints.Length)
        {
            currentSpawnPoint++;
        }
        else
        {
            currentSpawnPoint = 0;
        }
    }

    public SpawnPoint SetCurrentNearestToPoint(Vector3 pos)
    {
        // Linear search for the closest spawn point by straight-line distance. On ties, the
        // earlier one in the list wins because the comparison is strict.
        float minDistance = int.MaxValue;
        for (int i = 0; i < spawnPoints.Length; i++)
        {
            float distance = Vector3.Distance(pos, spawnPoints[i].transform.position);
            if (distance < minDistance)
            {
                minDistance = distance;
                currentSpawnPoint = i;
            }
        }
        return (spawnPoints[currentSpawnPoint]);
    }

    // Debug
    private void DEBUG_CheckArraySize<T>(T[] array)
    {
        if (!Application.isEditor)
            return;
        int actualSize = array.Length;
        T[] auxArrray =
        FindObjectsOfType(typeof(T)) as T[];
    }

    // restore moving objects
    // to save callbacks or GameObject.find, we keep an array of all
    // RestorableTransform objects in the scene
    public void RestoreAllTransforms()
    {
        // Queried again on each call, so restorable transforms created after Awake are included.
        restTranformsArray = FindObjectsOfType(typeof(RestorableTransform)) as RestorableTransform[];
        foreach (RestorableTransform trans in restTranformsArray)
        {
            // Entries may be destroyed scene objects. Unity's null comparison skips them.
            if (trans != null)
            {
                trans.RestoreTransform();
            }
        }
    }

    // restore camera scrollings
    public void RestoreAllCameraScrollings()
    {
        DEBUG_CheckArraySize(camScrollingsArray);
        foreach (CameraScrolling camscroll in camScrollingsArray)
        {
            if (camscroll != null)
            {
                camscroll.ResetCameraScrolling();
            }
        }
    }

    // reset moving objects
    public void ResetAllRespawnSources()
    {
        DEBUG_CheckArraySize(respawnSrcArray);
        foreach (RespawnSource src in respawnSrcArray)
        {
            if (src != null) src.StartRespawn();
        }
    }

    // restore objects w. restorable transform and respawn source components
    public void ResetAllRestorableTransformRespawn()
    {
        DEBUG_CheckArraySize(restTransfRespawnArray);
        foreach (RestorableTransformRespawn resp in restTransfRespawnArray)
        {
            if (resp != null) resp.StartRespawn();
        }
    }

    // restore triggers
    public void ResetAllTriggers()
    {
        // enable all paths
        DEBUG_CheckArraySize(apt);
        foreach (ActivatePathsOnTrigger trig in apt)
        {
            if (trig != null) trig.OnRespawn();
        }

        // reset all event animations
        DEBUG_CheckArraySize(aat);
        foreach (ActivateAnimationOnTrigger anim in aat)
        {
            if (anim != null) anim.OnRespawn();
        }

        // reset all fish groups
        DEBUG_CheckArraySize(bafs);
        foreach (BigAlienFishShootOnTrigger fish in bafs)
        {
            if (fish != null) fish.OnRespawn();
        }

        // reset all fly bugs
        DEBUG_CheckArraySize(fba);
        foreach (FlyBugsAttackOnTrigger bug in fba)
        {
            if (bug != null) bug.OnRespawn();
        }

        // reset kinematic item lists
        DEBUG_CheckArraySize(kil);
        foreach (KinematicItemsListOnTrigger list in kil)
        {
            if (list != null) list.OnRespawn();
        }

        // reset lifts (has to be before triggers resetting)
        DEBUG_CheckArraySize(tla);
        foreach (TriggeredLift tl in tla)
        {
            if (tl != null) tl.StartRespawn();
        }

        // restore iconic tips
        DEBUG_CheckArraySize(ait);
        foreach (ActivateIconicTipOnTrigger tip in ait)
        {
            if (tip != null) tip.OnRespawn();
        }

        // reset all gravity triggers
        DEBUG_CheckArraySize(gt);
        foreach (GravityTriggered gravi in gt)
        {
            if (gravi != null) gravi.OnRespawn();
        }
    }

    /// <summary>
    /// Swaps a child spawn point with its neighbour by reparenting. Reparenting in Unity appends
    /// the child last among its siblings. For children A, B, C, D with B set to GoDown: C is marked
    /// GoUp. When C is reached, B is detached, and C and D are detached as well. They are then
    /// reattached as C, B, D, which gives the order A, C, B, D.
    /// </summary>
    void ArrangeChildSpawnPoints()
    {
        int aux_currentSpawnPoint = -1;
        spawnPoints = GetComponentsInChildren<SpawnPoint>(true);
        int i = 0;
        foreach (SpawnPoint sp in spawnPoints)
        {
            if (sp.arrangeAction == SpawnPoint.ArrangeAction.GoDown)
            {
                sp.arrangeAction = SpawnPoint.ArrangeAction.None;
                // A GoDown on the last spawn point is simply cleared, because nothing follows it.
                if (i < spawnPoints.Length - 1)
                    spawnPoints[i + 1].arrangeAction = SpawnPoint.ArrangeAction.GoUp;
            }
            if (sp.arrangeAction == SpawnPoint.ArrangeAction.GoUp)
            {
                sp.arrangeAction = SpawnPoint.ArrangeAction.None;
                // A GoUp on the first spawn point is cleared without moving anything.
                if (i > 0)
                {
                    spawnPoints[i - 1].transform.parent = null;
                    aux_currentSpawnPoint = i;
                }
            }
            // From the swap point on, every later spawn point is detached, so that reattaching
            // them rebuilds their order.
            if (aux_currentSpawnPoint != -1)
                sp.transform.parent = null;
            i++;
        }

        // rearrange spawnpoints
        if (aux_currentSpawnPoint != -1)
        {
            // sort spawnpoints
            i = aux_currentSpawnPoint;
            for (; i < spawnPoints.Length; i++)
            {
                spawnPoints[i].transform.parent = transform;
                if (i == aux_currentSpawnPoint)
                {
                    // The spawn point that moves down is reattached right after the one that moves
                    // up.
                    spawnPoints[i - 1].transform.parent = transform;
                }
            }
        }
        // The list is read again so it matches the new sibling order.
        spawnPoints = GetComponentsInChildren<SpawnPoint>(true);
    }
}
