/*
 * Drives a player's cat character. FixedUpdate turns PlayerController input into force-based
 * movement, aim-aid placement and animator parameters, but only while the cat is ALIVE and
 * PlayerManager allows movement. Collisions with projectiles or traps score the death, despawn the
 * cat through SpawnManager and spawn death effects. lastEnemy remembers who last hit the cat for a
 * few seconds, so a later death can be credited to them. Powerups and modifiers change speed,
 * acceleration and movementDisability through the public members.
 */
using UnityEngine;

public enum PlayerState {
    ALIVE,
    DEAD
}

/* This class is the brains for our characters */
[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(PlayerController))]
public class PlayerCharacter: MonoBehaviour {
    private Rigidbody2D body2D;
    private SpriteRenderer renderer2D;
    private PlayerController controller;
    /// <summary>
    /// The cat stays DEAD, and FixedUpdate does nothing, until Start sets it to ALIVE.
    /// </summary>
    private PlayerState state = PlayerState.DEAD;
    [SerializeField, Range(0, 150)] private float acceleration = 150;
    [SerializeField, Range(0, 150)] private float maxSpeed;
    [SerializeField, Range(0, 1)] private float friction = 0.2f;
    [SerializeField, Range(1, 10)] private float aimDistance = 1;
    /// <summary>
    /// Modifiers add to and subtract from this value, so it can leave the 0 to 1 range. Move clamps
    /// a copy of it.
    /// </summary>
    [Range(0, 1)] public float movementDisability = 0;

    private Vector2 aimDir = Vector2.zero;
    public GameObject aimAid;
    public GameObject deathAnimationPrefab;
    public GameObject deathRemainsPrefab;

    public const float LAST_ENEMY_CD = 2.0f;  // cooldown until last enemy is forgotten for the purpurpose of scoring

    /// <summary>
    /// Set by SetLastEnemy or by a projectile hit, and read by calculateScore.
    /// </summary>
    private Player lastEnemy;
    public float lastEnemyCurrentCD = LAST_ENEMY_CD;

    private Animator anim;

    // Use this for initialization (but honestly you should use Awake)
    void Start() {
        body2D = GetComponent<Rigidbody2D>();
        renderer2D = GetComponent<SpriteRenderer>();
        controller = GetComponent<PlayerController>();

        anim = GetComponent<Animator>();

        state = PlayerState.ALIVE;

        aimDir = Vector2.right * aimDistance;
    }

    // Update is called once per frame
    void Update() {
        // While an enemy is remembered, the timer counts up. Once it reaches LAST_ENEMY_CD, the
        // enemy is forgotten and the timer goes back to 0.
        if (lastEnemy != null) {
            if (lastEnemyCurrentCD >= LAST_ENEMY_CD) {
                lastEnemy = null;
                lastEnemyCurrentCD = 0;
            }
            else {
                lastEnemyCurrentCD += Time.deltaTime;
            }
        }
    }

    // This is the same as update but called a fixed amount of times per second, should be used for physics-based calculations as those are also bound to fixed framerate
    void FixedUpdate() {
        if (state != PlayerState.ALIVE) return;
        // Start pauses the game even while movement is blocked.
        if (controller.getBtnPressedStart()) {
            GameManager.Get().PauseGame(true);
        }
        if (PlayerManager.Get().PlayersAllowedToMove()) {
            Move();
            Aim();
        
            UpdateAnimationController();    
        }
    }

    /// <summary>
    /// Accelerates in the normalized input direction, clamps each velocity axis to maxSpeed and
    /// applies friction. Both acceleration and friction are scaled down by the clamped disability,
    /// and a disability of 1 removes both.
    /// </summary>
    private void Move() {
        // Clamp our disability between 0 and 1
        float disability = movementDisability;
        if (disability > 1) {
            disability = 1;
        }
        if (disability < 0) {
            disability = 0;
        }

        // zero our required acceleration 
        Vector2 requiredAcceleration = Vector2.zero;
        
        // if we are accelerating
        if (controller.GetMovement().magnitude > 0) {
            // Compute our acceleration based on the acceleration multiplied by the x and y control directions
            requiredAcceleration.x = controller.GetMovement().x;
            requiredAcceleration.y = controller.GetMovement().y;

            // normalize and apply the acceleration strength value
            requiredAcceleration.Normalize();
            // Normalizing first gives diagonal input the same force as straight input.
            requiredAcceleration *= acceleration;
        }

        // Apply our acceleration as a force and taking care of our disability stat
        body2D.AddForce(requiredAcceleration * (1 - disability));

        // Ensure our velocity stays below our max speed (which means we actually need to check every axis)
        if (Mathf.Abs(body2D.velocity.x) > maxSpeed) {
            // Keeps the sign of the x velocity but limits its size. For example, with maxSpeed 8,
            // an x velocity of -12 becomes -8.
            body2D.velocity = new Vector2(body2D.velocity.x / Mathf.Abs(body2D.velocity.x) * maxSpeed, body2D.velocity.y);
        }

        // The y axis is clamped on its own, so a diagonal speed can reach maxSpeed times the
        // square root of 2.
        if (Mathf.Abs(body2D.velocity.y) > maxSpeed) {
            body2D.velocity = new Vector2(body2D.velocity.x, body2D.velocity.y / Mathf.Abs(body2D.velocity.y) * maxSpeed);
        }

        // dampen using our friction variable
        body2D.velocity *= 1 - (friction * (1 - disability));

        // flip our sprite accordingly
        renderer2D.flipX = body2D.velocity.x > 0;
    }

    /// <summary>
    /// Sets the velocity directly from input times 50 and clamps each axis to plus or minus 10. For
    /// example, an input of (0.5, 0) gives 25, which is clamped to 10.
    /// </summary>
    public void moveAlternative() {
        // --- movement ---
        // Velocity multiplier
        const float VELOCITY_MULTIPLIER = 50;

        // Velocity maximum
        const float VELOCITY_MAX = 10;

        // Calculate our movement velocity based on our movement axis and the movement speed
        Vector2 moveVector = new Vector2(controller.GetMovement().x, controller.GetMovement().y);
        body2D.velocity = moveVector * VELOCITY_MULTIPLIER;

        // Ensure our velocity is within -VELOCITY_MAX and VELOCITY_MAX
        float x = Mathf.Max(Mathf.Min(body2D.velocity.x, VELOCITY_MAX), -VELOCITY_MAX);
        float y = Mathf.Max(Mathf.Min(body2D.velocity.y, VELOCITY_MAX), -VELOCITY_MAX);
        body2D.velocity = new Vector2(x, y);
    }

    private void Aim() {
        // Zero aim input keeps the last aim direction, so the aim aid stays where it was.
        if (controller.GetAimDirection().magnitude > 0) {
            aimDir = controller.GetAimDirection();
            aimDir *= aimDistance;
        }
        // The aim aid is placed in local space, aimDistance units away from the cat.
        aimAid.transform.localPosition = new Vector3(aimDir.x, aimDir.y, 0);
    }

    public void SetState(PlayerState state) {
        this.state = state;
    }

    public PlayerState GetState() {
        return state;
    }

    private void InstantiateDeathAnimation() {
        float rotation = Random.Range(0, Mathf.PI * 2);

        var color = GetComponent<SpriteRenderer>().color;

        if (deathAnimationPrefab != null) {
            var deathAnim = Instantiate(deathAnimationPrefab, transform.position, Quaternion.identity);
            deathAnim.GetComponent<SpriteRenderer>().color = color;
        }

        // Spawns five remains objects, tinted with the cat's sprite color.
        if (deathRemainsPrefab != null) {
            for (int i = 0; i < 5; i++) {
                var remains = Instantiate(deathRemainsPrefab, transform.position, Quaternion.identity);
                remains.GetComponent<SpriteRenderer>().color = color;
            }
        }
        
        // Assumes the current camera carries a CameraController.
        GameManager.Get().currentCamera.GetComponent<CameraController>().Shake(0.5f);
    }

    private void UpdateAnimationController() {
        Vector2 velocity = body2D.velocity;

        anim.SetFloat("MovementSpeed", velocity.magnitude);
        // MovementDir is 0 when horizontal movement dominates, 1 when moving up and 2 otherwise,
        // including when standing still.
        if (Mathf.Abs(velocity.x) > Mathf.Abs(velocity.y)) {
            anim.SetInteger("MovementDir", 0);
        } else if (velocity.y > 0) {
            anim.SetInteger("MovementDir", 1);
        } else {
            anim.SetInteger("MovementDir", 2);
        }
    }

    private void OnCollisionEnter2D(Collision2D col) {
        if (col.gameObject.tag == "projectile") {
            // The shooter is recorded before scoring, so the kill goes to them.
            lastEnemy = col.gameObject.GetComponent<Projectile>().GetShooter();
            calculateScore();
            SpawnManager.Get().DespawnCat(controller.ctrlNum);
            InstantiateDeathAnimation();
        }
        else if (col.gameObject.tag == "trap") {
            calculateScore();
            SpawnManager.Get().DespawnCat(controller.ctrlNum);
            InstantiateDeathAnimation();
        }
    }

    private void OnTriggerEnter2D(Collider2D col) {
        if (col.gameObject.tag == "trap") {
            calculateScore();
            SpawnManager.Get().DespawnCat(controller.ctrlNum);
            InstantiateDeathAnimation();
        }
    }

    void OnCollisionExit2D(Collision2D col) {
    }

    /// <summary>
    /// With no remembered enemy, this cat's own player loses a kill. If the remembered enemy uses
    /// the same controller number, that player loses a kill. Otherwise the enemy gains a kill.
    /// </summary>
    public void calculateScore() {
        if (lastEnemy == null) {
            GetPlayer().DecreaseKills();
        }
        else if (controller.ctrlNum == lastEnemy.GetPlayerNumber()) {
            lastEnemy.DecreaseKills();
        }
        else {
            lastEnemy.IncreaseKills();
        }
    }

    /// <summary>
    /// Also restarts the timer, so the enemy is remembered for a full LAST_ENEMY_CD.
    /// </summary>
    public void SetLastEnemy(Player enemy) {
        this.lastEnemy = enemy;
        this.lastEnemyCurrentCD = 0;
    }

    public Player GetPlayer() {
        // Looks the player up by this cat's controller number.
        return PlayerManager.Get().GetPlayer(controller.ctrlNum).GetComponent<Player>();
    }

    public float GetMaxSpeed() {
        return maxSpeed;
    }

    public void SetMaxSpeed(float speed) {
        maxSpeed = speed;
    }

    public float GetAcceleration() {
        return acceleration;
    }

    public void SetAcceleration(float acceleration) {
        this.acceleration = acceleration;
    }
    
    public void DisplayInput() {
        if( controller.getBtnPressedA() ) {
            Debug.Log("Pressed A");
        }
        
        if( controller.getBtnPressedB() ) {
            Debug.Log("Pressed B");
        }
        
        if( controller.getBtnPressedX() ) {
            Debug.Log("Pressed X");
        }
        
        if( controller.getBtnPressedY() ) {
            Debug.Log("Pressed Y");
        }

        if( controller.getBtnPressedLT() ) {
            Debug.Log("Pressed LT");
        }
        
        if( controller.getBtnPressedRT() ) {
            Debug.Log("Pressed RT");
        }

        if( controller.getBtnPressedLB() ) {
            Debug.Log("Pressed LB");
        }
        
        if( controller.getBtnPressedRB() ) {
            Debug.Log("Pressed RB");
        }

        if( controller.getBtnPressedBack() ) {
            Debug.Log("Pressed Back");
        }
        
        if( controller.getBtnPressedStart() ) {
            Debug.Log("Pressed Start");
        }
    }

    public Vector2 getAimDir() {
        return aimDir;
    }
    
    private void OnDestroy() {
        Debug.Log("Dying");
    }
}
