/*
 * Reads the LT button while movement is allowed and, once cooldown seconds have passed since the
 * last push, spawns a wave prefab at the player. The spawned wave's Push component is given this
 * object as owner and the unit aim direction. The cooldown counter keeps growing between pushes.
 */
using UnityEngine;

public class PushAbility : MonoBehaviour
{
    private PlayerController playerController;

    [SerializeField]
    private float pushForce = 10;
    public float openingAngle = 45;
    public GameObject wavePrefab;

    private Vector2 targetpoint;
    protected PlayerCharacter playerChar;

    public float cooldown = 1;
    public float currentCooldown;
    public AudioPlayOneShot audioComponent;
    // Start is called before the first frame update
    void Start()
    {
        playerController = GetComponent<PlayerController>();
        currentCooldown = cooldown;
        playerChar = GetComponent<PlayerCharacter>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!ManagerBase<PlayerManager>.Get().PlayersAllowedToMove())
            return;
        targetpoint = new Vector2(transform.position.x, transform.position.y) + playerChar.getAimDir();

        if (playerController.getBtnPressedLT() && currentCooldown >= cooldown)
        {
            currentCooldown = 0;
            Push();
        }

        currentCooldown += Time.deltaTime;
    }

    public void Push()
    {
        if (audioComponent != null)
            audioComponent.play();
        // Force Direction
        float dx = targetpoint.x - transform.position.x;
        float dy = targetpoint.y - transform.position.y;
        float distance = Mathf.Sqrt(dx * dx + dy * dy);
        // A near-zero aim returns before spawning, but Update has already reset the cooldown.
        if (distance < 0.001f)
            return;
        // Atan2 of the negated vector points away from the aim, and 90 degrees are added for the
        // prefab's rotation: an aim of (1,0) gives 180+90 = 270 degrees.
        float targetAngle = Mathf.Atan2(-dy, -dx);
        GameObject wave = Instantiate(wavePrefab, transform.position, Quaternion.Euler(0, 0, targetAngle * Mathf.Rad2Deg + 90));
        wave.GetComponent<Push>().owner = gameObject;
        wave.GetComponent<Push>().dir = new Vector2(dx, dy) / distance;
    }
}
