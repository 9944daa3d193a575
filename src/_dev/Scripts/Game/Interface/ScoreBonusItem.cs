/*
 * Shows a floating score bonus: choosing a bonus type picks a bonus object, a sound clip and a
 * point value, and builds a number object for those points. Start raises the shared position and
 * plays the chosen clip, and Update then moves the position upward each frame, dragging both the
 * number and the bonus object with it. Choose the bonus before Start runs, or no sound plays and
 * the bonus object is not placed until the first Update. OnDestroy hands the number back to the
 * number factory and moves the bonus object under the game's transform.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/UI/Score bonus item")]
public class ScoreBonusItem : MonoBehaviour
{
    public enum BonusType
    {
        None,
        CollectioninaRow00,
        CollectioninaRow01,
        CollectioninaRow02,
        CollectioninaRow03,
        Special00,
        Special01,
        Special02,
        Special03
    }
    
    /// <summary>
    /// Shared anchor for the number and the bonus object; both are snapped to it on every frame.
    /// </summary>
    private Vector3 position;
    private int nInARowValue;
    private int points;
	
	public AudioClip CollectioninaRow00Audio;
	public AudioClip CollectioninaRow01Audio;
	public AudioClip CollectioninaRow02Audio;
	public AudioClip CollectioninaRow03Audio;
	public AudioClip Special00Audio;
	public AudioClip Special01Audio;
	public AudioClip Special02Audio;
	public AudioClip Special03Audio;
	private GameObject[] bonusPrefab;
    private GameObject objNumber;
    private GameObject objBonus;
	
	private AudioClip audioToPlay;
    private BonusType bonusType;

    // Use this for initialization
    void Start()
    {
        // Starts 10 units above the item and 20 units toward negative z, so it stays in front
        // along that axis.
        position = gameObject.transform.position;
        position.y += 5.0f;

        position.y += 5.0f;
        position.z -= 20.0f;

        // Plays only if a clip was chosen before Start, which needs both an AudioSource and an
        // assigned clip.
        if (audio != null && audioToPlay != null)
        {
            audio.clip = audioToPlay;
            audio.Play();
        }

        if (objBonus)
        {
            objBonus.transform.position = position;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Rises at 15 units per second regardless of frame rate; at 60 frames per second that is
        // 0.25 units a frame.
        position.y += Time.deltaTime * 15.0f;

        UpdateNumber();
    }

    public int SetNInARowValue(int newNInARowValue)
    {
        nInARowValue = newNInARowValue;

        // Counts other than 5, 10, 25 and 50 fall back to the first tier; for example 7 still
        // gives CollectioninaRow00 and 5000 points.
        BonusType newBonus = BonusType.CollectioninaRow00;
        switch (nInARowValue)
        {
            case 5: newBonus = BonusType.CollectioninaRow00; break;
            case 10: newBonus = BonusType.CollectioninaRow01; break;
            case 25: newBonus = BonusType.CollectioninaRow02; break;
            case 50: newBonus = BonusType.CollectioninaRow03; break;
        }

        return SetSpecialBonusValue(newBonus);
    }

    // Set the bonus  
    public int SetSpecialBonusValue(BonusType specialBonusType)
    {
        // Maps each type to a bonus object index from 0 to 7 and its clip; None leaves the
        // previous object and clip in place.
        bonusType = specialBonusType;

        nInARowValue = 0;
        GameObject bonusPrefab = null;

        points = 0;
        switch (bonusType)
        {
            case BonusType.CollectioninaRow00:
                objBonus = Globals.game.GetInstancesManager().GetBonusItemInstance(0);
				audioToPlay = CollectioninaRow00Audio;
                break;
            case BonusType.CollectioninaRow01:
                objBonus = Globals.game.GetInstancesManager().GetBonusItemInstance(1);
				audioToPlay = CollectioninaRow01Audio;
                break;
            case BonusType.CollectioninaRow02:
                objBonus = Globals.game.GetInstancesManager().GetBonusItemInstance(2);
				audioToPlay = CollectioninaRow02Audio;
                break;
            case BonusType.CollectioninaRow03:
                objBonus = Globals.game.GetInstancesManager().GetBonusItemInstance(3);
				audioToPlay = CollectioninaRow03Audio;
                break;
            case BonusType.Special00:
                objBonus = Globals.game.GetInstancesManager().GetBonusItemInstance(4);
				audioToPlay = Special00Audio;
                break;
            case BonusType.Special01:
                objBonus = Globals.game.GetInstancesManager().GetBonusItemInstance(5);
				audioToPlay = Special01Audio;
                break;
            case BonusType.Special02:
                objBonus = Globals.game.GetInstancesManager().GetBonusItemInstance(6);
				audioToPlay = Special02Audio;
                break;
            case BonusType.Special03:
                objBonus = Globals.game.GetInstancesManager().GetBonusItemInstance(7);
				audioToPlay = Special03Audio;
                break;
        }

        // None gives 0 points, yet a number object is still created for it.
        points = GetBonusPoints(bonusType);
        CreateNumber(points, 1.0f);

        return points;
    }

    public int GetBonusPoints()
    {
        return points;
    }

    public static int GetBonusPoints(BonusType specialBonusType)
    {
        // Fixed table; a type not listed, such as None, reaches the return of 0 below.
        switch (specialBonusType)
        {
            case BonusType.CollectioninaRow00: return 5000;
            case BonusType.CollectioninaRow01: return 25000;
            case BonusType.CollectioninaRow02: return 100000;
            case BonusType.CollectioninaRow03: return 1000000;
            case BonusType.Special00: return 100000;
            case BonusType.Special01: return 2000000;
            case BonusType.Special02: return 5000000;
            case BonusType.Special03: return 10000000;
        }

        return 0;
    }

    // Refresh the number object
    private void CreateNumber(int newValue, float scale)
    {
        if (Globals.game)
        {
            // The number is placed at the current position, which is still the unraised value if
            // Start has not run yet.
            objNumber = Globals.game.numberFactory.CreateNumberObject(newValue, new NumberFactory.NumberFormat() { scale = scale });
            if (objNumber != null)
            {
                objNumber.transform.position = position;
            }
        }
    }

    private void UpdateNumber()
    {
        if (objNumber != null)
        {
            objNumber.transform.position = position;
        }
        if (objBonus)
        {
            objBonus.transform.position = position;
        }
    }

    void OnDestroy()
    {
        if (objNumber)
        {
            // With no factory the digits are unlinked from the game instead of being released and
            // destroyed.
            if (Globals.game.numberFactory != null)
            {
                Globals.game.numberFactory.releaseDigits(objNumber);
                Destroy(objNumber.gameObject);
            }
            else
            {
                Globals.game.UnlinkChilds(objNumber);
            }
        }

        if (objBonus)
        {
            // The bonus object is not destroyed; it is moved under the game's transform so it
            // outlives this item.
            objBonus.transform.parent = Globals.game.transform;
        }
    }
}
