/*
 * Marks the target zone of the fishing bar. FishingController asks whether the trigger lies inside
 * it and calls Reset after every press to move and resize the zone.
 */
using UnityEngine;
using UnityEngine.UI;

public class FishingIndicator : MonoBehaviour
{

    public Collider2D collider;
    private Collider2D myCollider;
    

    /// <summary>
    /// True when the referenced collider's transform position falls inside this object's own
    /// collider.
    /// </summary>
    public bool isInBounds => myCollider.OverlapPoint(collider.transform.position);

    // Start is called before the first frame update
    void Start()
    {
        
    }

   void Awake()
    {
        myCollider = GetComponent<Collider2D>();
    }

    void Update()
    {
       
    }

    public void Reset()
    {
        print("Reset");
        RectTransform rt = GetComponent<RectTransform>();
        // The integer overload gives an x of -150 to 149; the width scale is drawn between 0.4 and
        // 1.
        float posX = Random.Range(-150, 150);
        rt.anchoredPosition = new Vector2(posX, 0);
        float scaleX = Random.Range(0.4f, 1f);
        rt.localScale = new Vector3(scaleX, 1, 1);

    }

}
