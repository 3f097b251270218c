/*
 * Runs the fishing minigame as three states: waiting for the bite, exploring (picking the catch),
 * and inspecting it. Holding Space casts the rod and starts a random countdown. After that, each
 * Space press is judged against the FishingIndicator and moves the rod between maxFishPos and 0.
 * Reaching 0 picks an item that has not been caught yet and shows it until Space is released.
 * GameManager enables and disables this component, reads itemsFished, and calls the public talk
 * and reset methods. thingsSaid is shared by every talk method, so a line already recorded is
 * never picked again.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Animations;
using UnityEngine.SceneManagement;

public class FishingController : MonoBehaviour
{
    /// <summary>
    /// Items already caught. Explore skips these, so each item appears at most once per session.
    /// </summary>
    private List<Item> fishedItems = new List<Item>();

    public List<Item> items;
    public List<Item> items1;
    public List<Item> items2;
    public List<Item> items3;

    public GameObject itemCanvas;
    public Image itemImage;
    public TextMeshProUGUI itemText;
    private Item currentItem;
    public List<Talk> fishingTalks;
    public List<Talk> fishingTalksAdditional;
    public List<Talk> movingTalks;
    public List<Talk> stoppingTalks;
    private List<Talk> thingsSaid = new List<Talk>();
    public Talk goHomeTalk;

    public AudioClip[] fishingReactionSounds;
    private AudioSource fishermanSource;

    /// <summary>
    /// The rod starts at this distance on every cast, and misses can never push it past this value.
    /// </summary>
    private int maxFishPos = 5;
    private int fishingRodPosition;
    public int itemsFished;

    public AudioSource fishingSource;
    public AudioClip splash;
    public AudioClip reel;
    public AudioClip fail;

    public Animator characterAnimator;


    private bool fishing;
    private bool explore;
    private bool inspecting;
    private float fishingTimer;
    public TextMeshProUGUI fishScoreText;


    public GameObject fishingUI;
    public GameObject fishingParent;
    public FishingIndicator indicator;
    public GameObject fishingTrigger;
    public GameObject positiveFeedback;
    public GameObject negativeFeedback;
    public Animator fishingUIAnimator;



    void Awake()
    {
        // The active pool starts as the inspector contents plus items1. CloseInspection later
        // grows it with items2 and items3.
        foreach(Item item in items1)
        {
            items.Add(item);
        }
        fishing = false;
        fishingUI.SetActive(false);
        itemCanvas.SetActive(false);
        fishermanSource = GetComponent<AudioSource>();
    }

    void Update()
    {
        // This check runs before the fishing block. So the Space release that finishes reeling,
        // which opens the inspection later in the same frame, does not close it at once; a new
        // release is needed.
        if (inspecting && Input.GetKeyUp(KeyCode.Space))
        {
            CloseInspection();
        }


        // Holding Space is enough to cast, but only when none of the three states is active.
        if (!fishing && !inspecting && !explore && Input.GetKey(KeyCode.Space))
        {
            ThrowRod();
        }





        // fishingTimer is the wait before a bite. Presses are ignored until it reaches zero and
        // the UI appears.
        if (fishing)
        {
            fishingTimer -= Time.deltaTime;

            if(fishingTimer > 0)
            { 
                print(fishingTimer);
            }

            if (fishingTimer <= 0f)
            {
                fishingUI.SetActive(true);

                if (Input.GetKeyDown(KeyCode.Space))
                {
                    print(indicator.isInBounds);
                    print(fishingRodPosition);
                    // A hit moves the rod one step closer. A miss, or a hit when the rod is
                    // already at 0, moves it one step out (capped at maxFishPos). Every press
                    // resets the indicator and the UI animation.
                    if (indicator.isInBounds)
                    {
                        if(fishingRodPosition > 0)
                        {
                            indicator.Reset();
                            fishingRodPosition--;
                            fishingUIAnimator.SetTrigger("Reset");
                            InstantiatePositiveFeedback();
                            print("Přiblížení: " + fishingRodPosition);
                            fishingSource.PlayOneShot(reel);
                        } else
                        {
                            indicator.Reset();
                            fishingUIAnimator.SetTrigger("Reset");
                            if (fishingRodPosition < maxFishPos)
                            {
                                fishingRodPosition++;
                            }
                            InstantiateNegativeFeedback();
                            fishingSource.PlayOneShot(fail);
                            print("Oddálení: " + fishingRodPosition);
                        }
                    }

                    else
                    {
                        indicator.Reset();
                        fishingUIAnimator.SetTrigger("Reset");
                        if (fishingRodPosition < maxFishPos)
                        {
                            fishingRodPosition++;
                        }
                        InstantiateNegativeFeedback();
                        fishingSource.PlayOneShot(fail);
                        print("Oddálení: " +  fishingRodPosition);
                    }
           


                }

                // The catch ends on the release after the rod reaches 0. For example, five hits in
                // a row take 5 to 0, and that release switches to explore.
                if (fishingRodPosition == 0 && Input.GetKeyUp(KeyCode.Space))
                {
                   
                    fishing = false;
                    fishingUI.SetActive(false);
                    explore = true;
                }
            }


        }

        // Explore draws up to 1000 random indices until it finds an item that is not in
        // fishedItems. When it finds one, ExploreItem clears explore and sets inspecting. If none
        // is found, explore stays true and the search repeats next frame.
        if (explore)
        {
            int tries = 0;
            while (tries++ < 1000)
            {
                int randomIndex = Random.Range(0, items.Count);
                print("Random Index: " + randomIndex);
                currentItem = items[randomIndex];
                print(currentItem.name);

                if (!fishedItems.Contains(currentItem))
                {
                    fishedItems.Add(currentItem);
                    ExploreItem();

                    // Catching the item whose ItemIndex is 4 sets the score text to "1".
                    if (currentItem.ItemIndex == 4)
                    {
                        fishScoreText.text = "1";
                    }

                    break;
                }
            }
        }


    }

    void InstantiatePositiveFeedback()
    {
        // The feedback prefab is parented without keeping its world position, so the trigger's
        // anchoredPosition is applied in fishingParent's local UI space. It is then scaled to 5,
        // and FeedbackController grows and removes it.
        Vector3 position = fishingTrigger.GetComponent<RectTransform>().anchoredPosition;
        GameObject particle = Instantiate(positiveFeedback, new Vector3(0, 0, 0), Quaternion.identity);
        particle.transform.SetParent(fishingParent.transform, false);
        particle.GetComponent<RectTransform>().anchoredPosition = position;
        particle.GetComponent<RectTransform>().localScale = new Vector3(5, 5, 5);
        print("Yes");
    }

    void InstantiateNegativeFeedback()
    {
        Vector3 position = fishingTrigger.GetComponent<RectTransform>().anchoredPosition;
        GameObject particle = Instantiate(negativeFeedback, new Vector3(0, 0, 0), Quaternion.identity);
        particle.transform.SetParent(fishingParent.transform, false);
        particle.GetComponent<RectTransform>().anchoredPosition = position;
        particle.GetComponent<RectTransform>().localScale = new Vector3(5, 5, 5);
        print("No");
    }

    /// <summary>
    /// Starts a cast: the rod goes to the maximum distance and a new bite wait is drawn.
    /// </summary>
    void ThrowRod()
    {
        fishing = true;
        characterAnimator.SetBool("Waiting", false);
        characterAnimator.SetBool("Fishing", true);
        fishingRodPosition = maxFishPos;
        ResetTimer();
        print("Udice hozena do vody");
        fishingSource.PlayOneShot(splash);
    }

    void ResetTimer()
    {
        // The integer overload gives 6 to 14 whole seconds. Waits of 10 or more also start a
        // fishing talk.
        fishingTimer = Random.Range(6, 15);

        if (fishingTimer >= 10)
        {
            SaySomething();
        }
    }

    void ExploreItem()
    {  
       // Clears explore so Update stops searching. It also switches the canvas from a talk to the
       // caught item's sprite and reaction text.
       print("Exploring Item");
       fishingUIAnimator.SetTrigger("Reset");
       fishermanSource.PlayOneShot(fishingReactionSounds[Random.Range(0, fishingReactionSounds.Length)]);
       explore = false;
       itemImage.sprite = currentItem.itemImage;
       itemText.text = currentItem.itemReaction;
       itemCanvas.SetActive(true);
       inspecting = true;
       characterAnimator.SetBool("Fishing", false);
       characterAnimator.SetBool("Waiting", true);
        
    }

    /// <summary>
    /// Tries up to 1000 random fishingTalks for one not yet in thingsSaid. If it finds one, it
    /// hides the item image, records the line, and shows it through Talking. If every line has been
    /// said, nothing is shown.
    /// </summary>
    void SaySomething()
    {
        int tries = 0;
        while (tries++ < 1000)
        {
            int randomIndex = Random.Range(0, fishingTalks.Count);
            Talk talk = fishingTalks[randomIndex];
            if (!thingsSaid.Contains(talk))
            {
                itemImage.gameObject.SetActive(false);
                thingsSaid.Add(talk);
                itemText.text = talk.talk;
                StartCoroutine(Talking());
                break;
            }

        }

    }

    /// <summary>
    /// Works the same way as SaySomething, but draws from movingTalks. GameManager calls it when
    /// the boat leaves a spot.
    /// </summary>
    public void SayMoveOn()
    {
        int tries = 0;
        while (tries++ < 1000)
        {
            int randomIndex = Random.Range(0, movingTalks.Count);
            Talk talk = movingTalks[randomIndex];
            if (!thingsSaid.Contains(talk))
            {
                itemImage.gameObject.SetActive(false);
                thingsSaid.Add(talk);
                itemText.text = talk.talk;
                StartCoroutine(Talking());
                break;
            }

        }
    }

    /// <summary>
    /// Draws from stoppingTalks. GameManager calls it on arrival at a spot, before fishing is
    /// enabled.
    /// </summary>
    public void SayStarting()
    {
        int tries = 0;
        while (tries++ < 1000)
        {
            int randomIndex = Random.Range(0, stoppingTalks.Count);
            Talk talk = stoppingTalks[randomIndex];
            print(randomIndex);
            if (!thingsSaid.Contains(talk))
            {
                itemImage.gameObject.SetActive(false);
                thingsSaid.Add(talk);
                itemText.text = talk.talk;
                StartCoroutine(Talking());
                break;
            }

        }
    }


    /// <summary>
    /// Shows goHomeTalk without the unsaid check and without hiding the item image.
    /// </summary>
    public void GoHome()
    {
        thingsSaid.Add(goHomeTalk);
        itemText.text = goHomeTalk.talk;
        StartCoroutine(Talking());
    }

    /// <summary>
    /// Shows the text canvas for 6 seconds, then hides it and turns the item image back on for the
    /// next inspection.
    /// </summary>
    IEnumerator Talking()
    {
        itemCanvas.SetActive(true);
        yield return new WaitForSeconds(6);
        itemCanvas.SetActive(false);
        itemImage.gameObject.SetActive(true);
    }

    private void CloseInspection()
    {
        print("Close Inspection");
        itemCanvas.SetActive(false);
        inspecting = false;
        // GameManager compares this count with 4, 8 and 17 to decide when to leave a spot or go
        // home.
        itemsFished++;

        // After the fourth catch, the pool gains items2 and the fishing talks gain the additional
        // lines. After the eighth, items3 is added too.
        if(itemsFished == 4)
        {
            foreach(Item item in items2)
            {
                items.Add(item);
            }

            foreach(Talk talk in fishingTalksAdditional)
            {
                fishingTalks.Add(talk);
            }
        }

        if (itemsFished == 8)
        {
            foreach (Item item in items3)
            {
                items.Add(item);
            }
        }
    }


    /// <summary>
    /// Returns every state flag and the rod to their starting values. It also draws a new timer,
    /// which may start a fishing talk when the draw is 10 or more.
    /// </summary>
    public void ResetEverything()
    {
        characterAnimator.SetBool("Fishing", false);
        characterAnimator.SetBool("Waiting", false);
        fishing = false;
        fishingUI.SetActive(false);   
        itemCanvas.SetActive(false);
        inspecting = false;
        explore = false;
        fishingRodPosition = maxFishPos;
        ResetTimer();
    }




    /// <summary>
    /// GameManager toggles enabled, so these handlers keep the character's animation in step with
    /// whether fishing is active.
    /// </summary>
    private void OnEnable()
    {
        characterAnimator.SetBool("Waiting", true);
    }

    private void OnDisable()
    {
        characterAnimator.SetBool("Fishing", false);
        characterAnimator.SetBool("Waiting", false);

    }



}
