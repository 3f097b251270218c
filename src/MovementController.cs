/*
 * Rows the boat with physics. Holding Space charges a stroke, releasing it applies an impulse, and
 * each stroke adds to a slowly decaying cruising push. Water friction follows the speed through a
 * curve. Trigger entries report fishing spots to GameManager, which polls inDestination and
 * disables this component while fishing.
 */
using UnityEngine;
using UnityEngine.UI;

public class MovementController : MonoBehaviour

{

    private Vector3 movementDirection = Vector3.left;
    private Rigidbody2D shipRb;
    [SerializeField] private float currentForce;
    /// <summary>
    /// The upper limit for charged stroke force. It also serves as the divisor that turns a stroke
    /// into cruising speed.
    /// </summary>
    private float vesselForce = 35;
    public PhysicsMaterial2D water;
    public AnimationCurve curve;
    public float forceMultiplier;
    public float speedAddition = 0.2f;
    public float speedDecrease = 0.07f;
    private int fishingDestination;
    public float speedMultiplier = 3f;
    private float rowTimer = 0.1f;

    public bool inDestination;

    public AudioClip[] rowSounds;
    private AudioSource rowSource;


    public Animator characterAnimator;
    public GameObject characterContainer;

    [SerializeField] private float constantSpeed;


    void Start()
    {
        characterAnimator.SetBool("Rowing", true);
        shipRb = GetComponent<Rigidbody2D>();
        rowSource = GetComponent<AudioSource>();
    }

    private void FixedUpdate()
    {
        float velocityX = Mathf.Abs(shipRb.velocity.x);
        // Friction is read from the curve at the speed divided by speedMultiplier. For example, a
        // speed of 6 with the default 3 reads the curve at 2.
        water.friction = curve.Evaluate(velocityX / speedMultiplier);



        if (Input.GetKey(KeyCode.Space))
        {
            // Charging continues while the force is at or below 35, so the last step can go
            // slightly past it. Without Space the force drains at the same rate, and a negative
            // value is clamped to 0.
            if (currentForce <= vesselForce)
            {
                currentForce += forceMultiplier * Time.deltaTime;
            }
        }
        else
        {
            if (currentForce > 0)
            {
                currentForce -= forceMultiplier * Time.deltaTime;
            }
            else if (currentForce < 0)
            {
                currentForce = 0f;
            }
        }

        // The cruising push only acts below a horizontal speed of 10, which limits how fast it
        // alone can carry the boat.
        if (velocityX < 10)
        {

            shipRb.AddRelativeForce(movementDirection * constantSpeed, ForceMode2D.Force);
 
        }

    }

    // Update is called once per frame
    void Update()
    {

        rowTimer -= Time.deltaTime;
        if (constantSpeed > 0)
        {
            // The speed loses a fixed fraction of itself each second (0.5 × speedDecrease), so it
            // fades exponentially. With the defaults that is 3.5% per second.
            float adjustConstSpeed = 0.5f * constantSpeed;
            constantSpeed -= speedDecrease * adjustConstSpeed * Time.deltaTime;
        }

        float velocityX = Mathf.Abs(shipRb.velocity.x);

        // A stroke happens on release, only below speed 5 and at most once per 0.1 seconds.
        if (Input.GetKeyUp(KeyCode.Space) && velocityX < 5 && rowTimer <= 0)
        {

            //Making sure the player can't use too much force
            if (velocityX > 2f)
            {
                // The damping factors multiply. For example, at speed 4 the first two both apply,
                // leaving 0.9 × 0.75 = 0.675 of the charge.
                currentForce *= 0.9f;
            }
            if(velocityX > 3.5)
            {
                currentForce *= 0.75f;
            }

            if (velocityX > 5f)
            {
                currentForce *= 0.5f;
            }

            if (velocityX > 6f)
            {
                currentForce *= 0.25f;
            }


            //Adding backward force
            shipRb.AddForce(movementDirection * currentForce, ForceMode2D.Impulse);
            rowSource.PlayOneShot(rowSounds[Random.Range(0, rowSounds.Length)]);

            //Resetting force and adding base speed
            if (constantSpeed <= 5)
            {
                // Cruising speed grows in proportion to the damped stroke. A full 35-force stroke
                // adds 0.2 with the defaults. No more is added once the speed is above 5.
                float adjustSpeed = (currentForce / vesselForce) * speedAddition;
                constantSpeed += adjustSpeed;
            }
            // The charge is cleared and the cooldown restarted after every stroke.
            currentForce = 0;
            rowTimer = 0.1f;
        }

    }

    public void  SwitchDirection()
    {
        movementDirection = Vector3.right;
        // Mirrors the character so it faces the new rightward direction.
        characterContainer.transform.localScale = new Vector3(-1, 1, 1);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("FishingDestination"))
        {
            characterAnimator.SetBool("Rowing", false);
            print("Arrived In Destination");
            // From the third fishing spot on, the boat turns back. The spot's trigger is then
            // deactivated so it cannot report the same arrival twice.
            fishingDestination++;
            if(fishingDestination >= 3)
            {
                SwitchDirection();
            }
            inDestination = true;
            collision.gameObject.SetActive(false);
        }

        if (collision.CompareTag("HomeDestination"))
        {
            // Reaching home hands off to GameManager, which fades out and loads the first scene.
            FindObjectOfType<GameManager>().StartEnd();
        }

    }


    private void OnEnable()
    {
        characterAnimator.SetBool("Rowing", true);
    }

    private void OnDisable()
    {
        characterAnimator.SetBool("Rowing", false);
    }


}
