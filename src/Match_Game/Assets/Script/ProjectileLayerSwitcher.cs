using UnityEngine;
/**
 * see if any player has left our plane so we known
 * when to make projectiles obstacles
 */
public class ProjectileLayerSwitcher : MonoBehaviour
{
    void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.GetComponent<PlayerCharacter>() != null)
        {
            // Changes the parent's layer, so this script belongs on a child trigger.
            transform.parent.gameObject.layer = LayerMask.NameToLayer("Projectile");
        }
    }
}
