using System;
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public abstract class Powerup : MonoBehaviour {
    // powerupUIPrefab needs to have the icon, text, etc. assigned already
    public GameObject UIPrefab;
    // reference to instantiated UI panel (so we can destroy it later)
    private GameObject UIinstance;
    /// <summary>
    /// Remaining time; it only counts down while active.
    /// </summary>
    [SerializeField, Range(1, 120)] protected float duration = 30f;
    private bool active = false;
    public PowerupType type;
    public GameObject icon;
    protected Player player;
    private PowerupSpawner parentSpawner;

    // this should be overridden in child classes to apply the effect
    protected abstract void ApplyEffect();
    // this should be overridden in child classes to unapply the effect
    protected abstract void UnapplyEffect();

	// Use this for initialization
	void Start () {
    }

    // Update is called once per frame
	void Update () {
        if (active) {
            if (duration <= 0) {
                // destroy powerup
                Deactivate();
            } else {
                duration -= Time.deltaTime;
            }
        }
	}
    
    /// <summary>
    /// Must be called before pickup, since Activate notifies this spawner.
    /// </summary>
    public void Init(PowerupSpawner parentSpawner) {
        this.parentSpawner = parentSpawner;
    }

    private void Activate() {
        // The spawner is freed first, so it can spawn again while this effect runs.
        parentSpawner.OnPowerupActivated(this);

        UIinstance = ManagerBase<GUIManager>.Get().getPlayerUI(player.GetPlayerNumber()).GetComponent<PlayerUI>().addPowerUp(UIPrefab);

        // attach to cat so it will follow it
        this.gameObject.transform.SetParent(player.getCharacter().transform);
        // move it far away so it won't show
        this.gameObject.transform.position = new Vector2(100000, 100000);

        // apply the effect
        ApplyEffect();

        active = true;
    }

    private void Deactivate() {
        UnapplyEffect();
        active = false;    

        Destroy(this.gameObject);
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        Debug.Log("Entered trigger with powerup");
        
        if (collision.tag == "player") {
            Debug.Log("Player triggered powerup");
            // Prevents a second pickup. If addPowerup refuses, player is cleared so OnDestroy
            // removes nothing.
            if (!active) {
                player = collision.GetComponent<PlayerCharacter>().GetPlayer();

                if (player.addPowerup(type)) {
                    Activate();
                } else {
                    player = null;
                }
            }
        }
    }

    /// <summary>
    /// Runs on expiry and on any other destruction; the type is removed only if this powerup was
    /// picked up.
    /// </summary>
    private void OnDestroy() {
        Destroy(UIinstance);
        
        if (player != null) {
            player.removePowerup(type);
        }
    }
}
