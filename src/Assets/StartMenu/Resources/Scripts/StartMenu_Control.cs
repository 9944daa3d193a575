/*
 * Plays the start screen's animation and sound. Awake caches the components found on the
 * StartScreen and StartScreenSound objects, and Start plays whichever were found.
 */
using UnityEngine;

public class StartMenu_Control : MonoBehaviour
{
    private Animation StartScreenAnimation;
    private AudioSource StartScreenSound;

    private void Awake()
    {
        StartScreenAnimation = null;
        StartScreenSound = null;

        GameObject go;
        
        go = GameObject.Find("StartScreen");
        // A missing object leaves its field null, so Start skips it.
        if (go)
            StartScreenAnimation = go.GetComponent<Animation>();
        
        go = GameObject.Find("StartScreenSound");
        if (go)
            StartScreenSound = go.GetComponent<AudioSource>();
    }

    private void Start()
    {
        if (StartScreenAnimation)
            StartScreenAnimation.Play();

        if (StartScreenSound)
            StartScreenSound.Play();
    }
}
