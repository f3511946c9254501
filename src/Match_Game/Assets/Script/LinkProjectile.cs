/*
 * When the trigger touches an obstacle or a player other than the owner, the projectile ends. If
 * the touched object is a PlayerCharacter, it first attaches a LinkChain to the owner that targets
 * that player, styles it from this projectile's material, texture and trail colour, and records
 * the owner as that player's last enemy.
 */
using UnityEngine;

public class LinkProjectile : MonoBehaviour
{
    public GameObject owner;
    public Material linkChainMaterial;
    public Texture linkChainTexture;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.layer != LayerMask.NameToLayer("Obstacle") && col.gameObject.layer != LayerMask.NameToLayer("Player"))
            return;
        if (owner == col.gameObject)
            return;

        if (owner != null && col.gameObject.GetComponent<PlayerCharacter>() != null)
        {
            LinkChain linkChain = owner.AddComponent<LinkChain>();
            linkChain.lineTexture = linkChainTexture;
            linkChain.lineMaterial = linkChainMaterial;
            linkChain.lineColor = GetComponent<TrailRenderer>().startColor;
            linkChain.source = owner;
            linkChain.target = col.gameObject;

            linkChain.Create();

            col.gameObject.GetComponent<PlayerCharacter>().SetLastEnemy(owner.GetComponent<PlayerCharacter>().GetPlayer());
        }

        // Both the player and the obstacle case reach this point: the delete effect spawns at half
        // scale and the projectile object is destroyed.
        GameObject animObject = GetComponent<Projectile>().deleteAnimation;
        GameObject animObj = Instantiate(animObject, transform.position, Quaternion.identity);
        animObj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

        Destroy(gameObject);
    }
}
