/*
 * Moves a spawned wave along dir and, each frame, grows it, fades its sprite and its children's
 * sprites, and weakens its force. While they stay inside the trigger, registered objects are
 * pushed along dir. Players other than the owner also get the owner recorded as their last enemy.
 * Projectiles fired by someone else that are not link projectiles are pushed
 * projectileForceScaling times harder.
 */
using System.Collections.Generic;
using UnityEngine;
/**
 * A push/pull wave that adds relative force
 */
public class Push : MonoBehaviour
{
    public Vector2 dir; // normalized!
    private SpriteRenderer sr;
    private AreaEffector2D effector;
    public GameObject owner;
    List<GameObject> effectingObjects = new List<GameObject>();

    private float waveSpeed = 15;
    public float forceMagnitude = 5000;
    public float projectileForceScaling = 100;
    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        transform.position += new Vector3(dir.x, dir.y, 0) * Time.deltaTime * waveSpeed;
        // The factors are scaled by deltaTime*60, so a 60 fps frame grows the scale 5% and cuts
        // force and alpha 15%; a force of 5000 becomes about 4250 after one such frame and about
        // 984 after ten.
        transform.localScale *= 1.0f + 0.05f * Time.deltaTime * 60;
        forceMagnitude *= 1.0f - 0.15f * Time.deltaTime * 60;
        sr.color = new Color(sr.color.r,sr.color.g,sr.color.b,sr.color.a * (1.0f - 0.15f * Time.deltaTime * 60));
        foreach (SpriteRenderer srr in GetComponentsInChildren<SpriteRenderer>())
        {
            srr.color = sr.color;
        }

        foreach (GameObject obj in effectingObjects)
        {
            if (obj.GetComponent<PlayerCharacter>())
            {
                if (owner != null)
                {
                    obj.GetComponent<PlayerCharacter>().SetLastEnemy(owner.GetComponent<PlayerCharacter>().GetPlayer());
                }
                // Force is also multiplied by the frame time, on top of the decaying magnitude.
                obj.GetComponent<Rigidbody2D>().AddForce(dir * forceMagnitude * Time.deltaTime);
            }
            if (obj.GetComponent<Projectile>())
            {
                obj.GetComponent<Rigidbody2D>().AddForce(dir * forceMagnitude * Time.deltaTime * projectileForceScaling);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // && binds tighter than ||, so an object is registered if it is a non-owner player or a
        // qualifying projectile.
        if (col.gameObject.GetComponent<PlayerCharacter>() && col.gameObject != owner ||
            col.gameObject.GetComponent<Projectile>() && col.gameObject.GetComponent<Projectile>().GetShooter().getCharacter() != owner && col.gameObject.GetComponent<LinkProjectile>() == null)
        {
            effectingObjects.Add(col.gameObject);
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (effectingObjects.Contains(col.gameObject))
        {
            effectingObjects.Remove(col.gameObject);
        }
    }
}
