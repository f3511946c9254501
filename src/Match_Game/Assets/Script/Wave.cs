using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class Wave : MonoBehaviour
{
    Rigidbody2D rb2d;

    public float spawnTime;
    public float lifeTime = 2.5f;

    Vector3 initialSize;
    public float pushForce;

    float maxSize = 2;
    float currentScale = 1;
    // Start is called before the first frame update
    void Start()
    {
        // Time.time is scaled, so the lifetime pauses with timeScale.
        spawnTime = Time.time;
        initialSize = transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time - spawnTime >= lifeTime)
        {
            Destroy(gameObject);
        }
    }

    void FixedUpdate()
    {
        transform.localScale = initialSize * currentScale;
        // The cap is checked before adding, so the final scale can pass maxSize by up to 0.1.
        currentScale += currentScale < maxSize ? 0.1f : 0;
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        Debug.Log("collision: " + col.gameObject.tag);
        // Shove cats out of the way !!!!!
        if (col.gameObject.tag == "player")
        {
            // A fixed push up and to the left, whatever the wave's direction.
            col.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(-5000, 5000));
        }

    }
}
