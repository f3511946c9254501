/*
 * Controls a fired projectile's lifetime. After timeBeforeSlowdown its linear and angular velocity
 * are scaled down every frame, and after lifeTime the component, collider, sprite and body are
 * removed while the GameObject and any trail remain. The shooter stored through SetShooter is
 * returned by GetShooter, and any collision plays the optional sound.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
[RequireComponent(typeof(Rigidbody2D))]
public class Projectile : MonoBehaviour
{
    public GameObject deleteAnimation;

    Rigidbody2D rb2d;
    Player shooter;
    [HideInInspector]
    public float time;
    // This is the texture for the trail
    public Texture trailTexture;
    public AudioPlayOneShot audioComponent;

    public float timeBeforeSlowdown = 1.5f;
    public float lifeTime = 2.5f;
    float slowingFactor = 0.8f;

    void Start()
    {
        TrailRenderer tr = GetComponent<TrailRenderer>();
        if (tr != null)
        {
            tr.sortingLayerName = "Projectile";
            tr.material.mainTexture = trailTexture;
            Color color = GetComponent<SpriteRenderer>().color;
            color.a = 0.5f; // Alpha value here
            tr.material.color = color;
        }

        rb2d = GetComponent<Rigidbody2D>();
    }

    // Destroy the bullets after a few seconds
    void Update()
    {
        time += Time.deltaTime;
        if (time > timeBeforeSlowdown)
        {
            // The scaling is applied per frame rather than per second: at 0.8, ten frames leave
            // about 11% of the speed.
            rb2d.velocity = new Vector2(rb2d.velocity.x * slowingFactor, rb2d.velocity.y * slowingFactor);
            rb2d.angularVelocity = rb2d.angularVelocity * slowingFactor;
        }
        if (time > lifeTime)
        {
            // Removing this component stops later Update calls, so the teardown and delete effect
            // happen once; the trail moves to the Default sorting layer.
            Destroy(this);
            Destroy(GetComponent<Collider2D>());
            Destroy(GetComponent<SpriteRenderer>());
            Destroy(GetComponent<Rigidbody2D>());
            if (GetComponent<TrailRenderer>() != null)
                GetComponent<TrailRenderer>().sortingLayerName = "Default";
            if (deleteAnimation != null)
            {
                GameObject animObj = Instantiate(deleteAnimation, transform.position, Quaternion.identity);
                animObj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            }
        }
    }

    public Player GetShooter()
    {
        return shooter;
    }

    public void SetShooter(Player player)
    {
        shooter = player;
    }


    void OnCollisionEnter2D(Collision2D col)
    {
        if (audioComponent != null)
            audioComponent.play();

        if (col.gameObject.GetComponent<PlayerCharacter>())
        {
            // With lifeTime at 0, the next Update takes the teardown branch, because time is
            // already above 0.
            lifeTime = 0;
        }
    }
}
