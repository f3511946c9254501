/*
 * Fires projectiles when RT is pressed and the cooldown has elapsed, aiming at a point one aim
 * vector from the player. shoot normalises the offset to the target, spawns the prefab at the
 * player plus projectileSpawnOffset, and gives it the Player looked up by controller number. It
 * then applies a force multiplied by the projectile's mass, so the speed change does not depend on
 * mass. LinkAbility reuses shoot and the shared targetpoint and cooldown fields.
 */
using UnityEngine;

public class ShootAbility : MonoBehaviour
{
    public GameObject projectilePrefab;

    public float shootSpeed = 750;
    [SerializeField]
    protected Vector2 projectileSpawnOffset;

    [HideInInspector]
    public Vector2 targetpoint;

    [HideInInspector]
    public float currentCooldown;
    public float cooldown = 1;

    protected Camera mainCam;

    protected PlayerController playerController;

    protected PlayerCharacter playerChar;
    public AudioPlayOneShot audioComponent;

    private void Start()
    {
        mainCam = GameObject.Find("Main Camera").GetComponent<Camera>();
        playerController = GetComponent<PlayerController>();
        playerChar = GetComponent<PlayerCharacter>();
        // Starting at cooldown lets the first shot fire at once.
        currentCooldown = cooldown;
    }

    private void Update()
    {
        if (!ManagerBase<PlayerManager>.Get().PlayersAllowedToMove())
            return;
        targetpoint = new Vector2(transform.position.x, transform.position.y) + playerChar.getAimDir();

        if (playerController.getBtnPressedRT() && currentCooldown >= cooldown)
        {
            currentCooldown = 0;
            shoot();
        }
        else if (currentCooldown < cooldown)
        {
            // The counter only grows while below cooldown, so it stops at cooldown plus at most
            // one frame's time.
            currentCooldown += Time.deltaTime;
        }
    }

    public void shoot(float worldX, float worldY)
    {
        // This overload overwrites targetpoint, but the next Update that allows movement
        // recomputes it from the aim.
        targetpoint.x = worldX;
        targetpoint.y = worldY;
        shoot();
    }

    public GameObject shoot()
    {
        if (audioComponent != null)
            audioComponent.play();
        float dx = targetpoint.x - transform.position.x;
        float dy = targetpoint.y - transform.position.y;
        float distance = Mathf.Sqrt(dx * dx + dy * dy);

        // A target within 0.001 of the player returns null without spawning; LinkAbility checks
        // for that null.
        if (Mathf.Abs(distance) < 0.001f)
            return null;

        dx /= distance;
        dy /= distance;

        GameObject projectile = Instantiate(projectilePrefab, transform.position + new Vector3(projectileSpawnOffset.x, projectileSpawnOffset.y, 0), Quaternion.identity);
        projectile.GetComponent<Projectile>().SetShooter(ManagerBase<PlayerManager>.Get().GetPlayer(playerController.ctrlNum).GetComponent<Player>());
        Rigidbody2D projectilesRb2d = projectile.GetComponent<Rigidbody2D>();
        // Example: shootSpeed 750, direction (0.6, 0.8) and mass 2 give a force of (900, 1200).
        projectilesRb2d.AddForce(new Vector2(dx * shootSpeed * projectilesRb2d.mass, dy * shootSpeed * projectilesRb2d.mass));
        // Make trail color same as projectile color
        projectile.GetComponent<SpriteRenderer>().color = GetComponent<SpriteRenderer>().color;

        return projectile;
    }
}
