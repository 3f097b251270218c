/*
 * Enlarges a UI feedback element on every physics step by a factor of about 1.62, and destroys it
 * once about 0.19 seconds have passed.
 */
using UnityEngine;

public class FeedbackController : MonoBehaviour
{
    private RectTransform rt;
    private Vector3 scale = new Vector3(1, 1, 1);
    private float speed = 1.6f;
    private float timer = 0f;



    private void Awake()
    {
        rt = GetComponent<RectTransform>();
    }

    void FixedUpdate()
    {
        scale = scale * (speed + Time.deltaTime);
        rt.localScale = scale;
        timer += Time.deltaTime;
        if(timer >= 0.19f)
        {
            Destroy(gameObject);
        }
    }
}
