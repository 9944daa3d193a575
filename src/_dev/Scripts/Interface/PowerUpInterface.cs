/*
 * Shows the given power-up text in this object's GUIText and can append the game's current total
 * score.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/UI/Power Up Interface")]
[RequireComponent(typeof(GUIText))]

public class PowerUpInterface : MonoBehaviour
{
    public bool showTotalScore = true;

    void Start()
    {
        guiText.text = string.Empty;
    }

    void Update()
    {

    }

    public void SetPowerUpText(string newText)
    {
        guiText.text = newText;

        if (showTotalScore == true && (guiText))
        {
            // The score is read at the moment the text is set, so it does not refresh until the
            // next call.
            guiText.text += "                      Score:" + Globals.game.gameScoreInfo.totalScore.ToString();
        }
    }
}
