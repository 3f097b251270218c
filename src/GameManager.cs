/*
 * Sequences the journey by switching control between MovementController and FishingController. It
 * polls the arrival flag and the catch count every frame. Arrivals start fishing at up to three
 * spots. Four and eight catches send the boat onward. The time limit or seventeen catches turn it
 * homeward, and the home trigger ends the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    private MovementController movement;
    private FishingController fishingController;
    [SerializeField] private float gameTime = 0;
    public float timeLimit = 700;
    public ParticleSystem[] mists;

    public Animator fadeInOut;

    private bool firstSpotReached = false;
    private bool secondSpotReached = false;
    private bool thirdSpotReached = false;
    private bool leftFirstSpot = false;
    private bool leftSecondSpot = false;
    private bool goingHome = false;


    void Start()
    {
        // Both controllers are found once here, and play begins in rowing mode.
        movement = FindObjectOfType<MovementController>();
        fishingController = FindObjectOfType<FishingController>();
        movement.enabled = true;
        fishingController.enabled = false;

        
    }

    // Update is called once per frame
    void Update()
    {
        // Counts from scene start, including rowing time, and is compared with timeLimit below.
        gameTime += Time.deltaTime;

        // Each spot flag lets a single arrival per spot start fishing. The second arrival also
        // stops the mist.
        if (movement.inDestination && !firstSpotReached)
        {

            StartCoroutine(ChangeToFishing());
            firstSpotReached = true;
          
        }

        else if(movement.inDestination && firstSpotReached && !secondSpotReached)
        {   
            StartCoroutine(ChangeToFishing());
            secondSpotReached = true;
            foreach (ParticleSystem mist in mists)
            {
                mist.Stop();
            }
        }

        else if (movement.inDestination && firstSpotReached && secondSpotReached && !thirdSpotReached)
        {

            StartCoroutine(ChangeToFishing());
            thirdSpotReached = true;

        }

        // Left spots are latched, so a count that stays at 4 or 8 across frames triggers only one
        // departure.
        if (firstSpotReached && fishingController.itemsFished == 4 && !leftFirstSpot)
        {

            print("Time to go further.");
            leftFirstSpot = true;
            StartCoroutine(ChangeToMovement());

        }

       else if (secondSpotReached && fishingController.itemsFished == 8 && !leftSecondSpot)
        {
            leftSecondSpot = true;
            print("Time to go further.");
            StartCoroutine(ChangeToMovement());

        }

        // The && operators bind tighter than ||, so goingHome guards both the time limit and the
        // 17-catch condition.
        if ((gameTime >= timeLimit && !goingHome)|| fishingController.itemsFished == 17 && !goingHome)
        {
            goingHome = true;
            print("Time to go home");
            foreach (ParticleSystem mist in mists)
            {
                mist.gameObject.SetActive(false);
            }
            StartCoroutine(GoHome());
        }



        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }



    }

    IEnumerator ChangeToFishing()
    {
        // Clearing inDestination first keeps Update from handling the same arrival again. Fishing
        // only becomes possible after the 5.5-second starting talk.
        movement.inDestination = false;
        movement.enabled = false;
        fishingController.SayStarting();
        yield return new WaitForSeconds(5.5f);
        fishingController.enabled = true;
        print("Teď můžu začít lovit");
    }

    IEnumerator ChangeToMovement()
    {
        // Fishing is reset and disabled right away, and rowing is enabled again 3 seconds later.
        fishingController.ResetEverything();
        fishingController.SayMoveOn();
        fishingController.enabled = false;
        yield return new WaitForSeconds(3);
        print("Now I can go");
        movement.enabled = true;

    }

    IEnumerator GoHome()
    {
        fishingController.ResetEverything();
        fishingController.GoHome();
        fishingController.enabled = false;
        yield return new WaitForSeconds(3);
        print("Now I can go");
        movement.enabled = true;
        // After the same reset-and-wait as a departure, the boat is turned around so rowing heads
        // back toward the home trigger.
        movement.SwitchDirection();


    }

    /// <summary>
    /// Called by MovementController when the boat enters the home trigger.
    /// </summary>
    public void StartEnd()
    {
        StartCoroutine(EndGame());
    }

    /// <summary>
    /// Waits 4 seconds after starting the fade before loading build scene 0.
    /// </summary>
    IEnumerator EndGame()
    {
        fadeInOut.SetTrigger("FadeOut");
        yield return new WaitForSeconds(4);
        SceneManager.LoadScene(0);
    }


}
